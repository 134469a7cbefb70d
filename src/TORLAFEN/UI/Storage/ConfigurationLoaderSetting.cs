namespace TORLAFEN.UI.Storage
{
  /// <summary>
  /// Plain public fields holding a storage object and three configuration strings.
  /// </summary>
  public class ConfigurationLoaderSetting
  {
    public XmlStorage Storage;
    public string DefaultXml;
    public string VersionedConfigFile;
    public string VersionedConfigFolder;
  }
}
