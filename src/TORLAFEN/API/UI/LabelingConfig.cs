/*
 * Extends the base labeling settings with brand and client-type ids (-1 by default), link strings
 * and a quick-start window size.
 */
namespace TORLAFEN.API.UI
{
    public class LabelingConfig: TORLAFEN.UI.LabelingConfig
    {
        public int BrandID = -1, ClientTypeID = -1;
        public string ChangePasswordLink, ChartsActivate, ContactUsUrl, NewFeaturesUrl, QuickStartUrl, QuickStartUrlDemo, ReleaseNotesUrl, SupportEmail;
        public int QuickStartWidth = 373, QuickStartHeight = 328;
    }
}
