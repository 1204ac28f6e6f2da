using Dalbetec.Localization;

namespace PDFSigSettings
{
    /// <summary>
    /// The visible signature of a PDF as the settings page edits it: whether it shows, where,
    /// how large, with which image and caption. Distances and sizes are percentages of the page.
    /// </summary>
    public class Settings
    {
        public Settings()
        {
            VisibleSig = true;
            SignImgAutoposDefault = true;
            SigCapMode = SigCapMode.defaultvisible;
            SignImgWidth = 20;
            SignImgHeight = 10;
            SignImgTitle = "";
            ImgFilePath = "";
        }

        public Language Language { get; set; }
        public bool VisibleSig { get; set; }
        public bool SignImgAutoposDefault { get; set; }
        public SigImgSource SigImgSource { get; set; }
        public SigCapMode SigCapMode { get; set; }
        public SigImgPageNum SignImgPageNum { get; set; }
        public SignImgAlign ImgAlign { get; set; }
        public uint SignImgDistanceX { get; set; }
        public uint SignImgDistanceY { get; set; }
        public SignImgSizeMode ImgSizeMode { get; set; }
        public uint SignImgWidth { get; set; }
        public uint SignImgHeight { get; set; }
        public string SignImgTitle { get; set; }
        public string ImgFilePath { get; set; }
    }
}
