using System.Drawing;

using Dalbetec.eSzigno.Client.Shared;

namespace Dalbetec.eSzigno.Client.Cegtorvenyesseg
{
    /// <summary>
    /// Cégtörvényességi akta dokumentumának címválasztó ablaka: a CegtorvenyessegDocumentType
    /// értékei közül választ, a listában azok leírásával.
    /// </summary>
    public class CegtorvenyessegDocTitle : EnumTitleDialog<CegtorvenyessegDocumentType>
    {
        public CegtorvenyessegDocTitle()
            : base(new Size(410, 199), new Size(434, 257))
        {
            this.Name = "CegtorvenyessegDocTitle";
            this.Text = "Dokumentum nevének megadása";
        }

        /// <summary>
        /// The chosen title; OK stays disabled until one is chosen.
        /// </summary>
        public CegtorvenyessegDocumentType SelectedCegtorvDocTitle
        {
            get { return SelectedValue; }
        }
    }
}
