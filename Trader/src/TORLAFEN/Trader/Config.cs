/*
 * Holds the trader's settings as an XML-serializable object shared through one lazily created
 * instance, and works out the file paths where those settings can be kept.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Configuration;
using System.Collections.Generic;
using System.Reflection;
using TORLAFEN.API.UI;
using TORLAFEN.UI;

namespace TORLAFEN.Trader
{
	[XmlSerializable]
	public class Config
	{
		public InvAccountFilter AccountFilter = new InvAccountFilter();
		public List<DomOptions> DOMs = new List<DomOptions>();
		public MailSettings MailSettings = new MailSettings();
		public RapidSettings RapidSettings = new RapidSettings();
		public List<TurboOrder> TurboOrders = new List<TurboOrder>();

		static Config _instance;

		[XmlIgnore]
		public TraderLabeling Labeling
		{
			get
			{
				return TraderLabeling.Instance;
			}
		}

		[XmlIgnore]
		public string StorageFilename
		{
			get
			{
				return DefaultStorageFilename;
			}
		}

		[XmlIgnore]
		public string AlternativeStorageFilename
		{
			get
			{
				// Same folder and name as the executable, with the extension swapped, e.g.
				// Trader.exe becomes Trader.xml.
				return Path.ChangeExtension(Application.ExecutablePath, ".xml");
			}
		}

		[XmlIgnore]
		public string VersionedConfigFolder
		{
			get
			{
				// For a storage file at C:\X\Trader.xml this yields C:\X\Configuration.
				return Path.GetDirectoryName(StorageFilename) + @"\Configuration";
			}
		}
		
		[XmlIgnore]
		public string VersionedConfigFile
		{
			get
			{
				return VersionedConfigFolder + @"\Trader." + Assembly.GetEntryAssembly().GetName().Version + ".xml";
			}
		}

		static string DefaultStorageFilename
		{
			get
			{
				// The name is appended with no separator, so AppDataFolder must end in one.
				return FolderInfo.AppDataFolder + Path.GetFileName(Path.ChangeExtension(Application.ExecutablePath, ".xml"));
			}
		} // DefaultStorageFilename


		public static Config Instance
		{
			get
			{
				// The first read creates an empty Config and later reads return that same object.
				return _instance ?? (_instance = new Config());
			}
		} // Instance
		
		
		public string PriceHost
		{
			get
			{
				// Read on each call, and null when the key is absent.
				return ConfigurationManager.AppSettings["priceHost"];
			}
		} // PriceHost
		
		public void AfterLoad()
		{
		} // AfterLoad
	} // Config
} // TORLAFEN.Trader
