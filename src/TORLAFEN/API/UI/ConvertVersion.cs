namespace TORLAFEN.API.UI
{
    public class ConvertVersion : IConvertVersion
    {
        public string Convert(string version)
        {
            if (string.IsNullOrEmpty(version) || version.Contains(".") || version.Length < 7)
            {
                return version;
            }

            var ver = version.PadLeft(8, '0');

            return string.Format("{0}.{1}.{2}.{3}",
                                 ExtractVersionPart(ver, 0),
                                 ExtractVersionPart(ver, 2),
                                 ExtractVersionPart(ver, 4),
                                 ExtractVersionPart(ver, 6));
        }


        static string ExtractVersionPart(string s, int p)
        {
            // PadLeft brings back a single 0 when both digits were zeros, so "00" gives "0".
            return s.Substring(p, 2).TrimStart('0').PadLeft(1, '0');
        }
    }
}
