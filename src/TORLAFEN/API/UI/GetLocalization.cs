/*
 * Forwards English text and its format arguments to the application's resource localizer.
 */
using TORLAFEN;

namespace TORLAFEN.API.UI
{
    public class GetLocalization : IGetLocalization
    {
        public string Get(string englishText, params object[] args)
        {
            return TORLAFEN.UI.Resources.Localize(englishText, args);
        }
    }
}
