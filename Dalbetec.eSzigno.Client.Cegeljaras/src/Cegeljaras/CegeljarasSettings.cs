using Dalbetec.eSzigno.Client.Shared.Settings;

namespace Dalbetec.eSzigno.Client.Cegeljaras
{
    /// <summary>
    /// The e-Cégeljárás comment texts last used when signing, kept per user beside the other
    /// signature comment texts (SignPropertySettings). A missing value reads as an empty string,
    /// for which the sign properties dialog offers the default text. Also the address of the
    /// company information service (CeginfoDownloader), when it is not the default one.
    /// </summary>
    public class CegeljarasSettings : RegistryConfiguration
    {
        public const string REG_KEY_COMMENTTEXT_HITELESITESI_ZARADEK = @"CommentHitelesitesiZaradek";
        public const string REG_KEY_COMMENTTEXT_NEM_BEJEGYZETT_IRAT = @"CommentNemBejegyzettIrat";
        /// <summary>The company information service's address, ending where the register number goes.</summary>
        public const string REG_KEY_CEGINFO_URL = @"CeginfoURL";

        public CegeljarasSettings(bool writeable) : base(writeable) { }

        public string CommentHitelesitesiZaradek
        {
            get { return GetStringValue(REG_KEY_COMMENTTEXT_HITELESITESI_ZARADEK, null); }
            set { SetStringValue(value, REG_KEY_COMMENTTEXT_HITELESITESI_ZARADEK); }
        }

        public string CommentNemBejegyzettIrat
        {
            get { return GetStringValue(REG_KEY_COMMENTTEXT_NEM_BEJEGYZETT_IRAT, null); }
            set { SetStringValue(value, REG_KEY_COMMENTTEXT_NEM_BEJEGYZETT_IRAT); }
        }
    }
}
