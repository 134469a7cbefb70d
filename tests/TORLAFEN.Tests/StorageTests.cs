using System.IO;
using TORLAFEN.UI.Storage;
using Xunit;

namespace TORLAFEN.Tests
{
	[XmlSerializable]
	public class StoredSettings
	{
		public int Port;
		public string Host;
	}

	public class StorageTests
	{
		[Fact]
		public void RegisteredSettingsSaveToXmlAndLoadBackEqual()
		{
			var saved = new StoredSettings { Port = 7001, Host = "127.0.0.1" };
			var storage = new XmlStorage();
			storage.Register(new StorageImpl<StoredSettings>(saved));
			var writer = new StringWriter();
			storage.Save(writer);

			var loaded = new StoredSettings();
			var other = new XmlStorage();
			other.Register(new StorageImpl<StoredSettings>(loaded));
			other.Load(writer.ToString());

			Assert.Equal(saved.Port, loaded.Port);
			Assert.Equal(saved.Host, loaded.Host);
		}
	}
}
