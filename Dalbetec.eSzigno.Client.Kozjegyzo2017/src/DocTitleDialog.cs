using System;
using System.Drawing;
using Dalbetec.eSzigno.Client.Shared;

namespace Dalbetec.eSzigno.Client.Kozjegyzo2017
{
    /// <summary>
    /// Címválasztó ablak egy leírásokkal ellátott felsorolás értékei közül: az akta típusa
    /// (KozjegyzoType) vagy a típushoz tartozó dokumentum címe (pl. NemperesEljarasForm).
    /// </summary>
    public class DocTitleDialog<TEnum> : EnumTitleDialog<TEnum> where TEnum : struct, Enum
    {
        /// <summary>
        /// Set by the view before showing: the dialog names a document title instead of a dossier
        /// type.
        /// </summary>
        public bool mRenaming;

        public DocTitleDialog()
            : base(new Size(560, 290), new Size(584, 347))
        {
            this.Name = "DocTitleDialog";
        }

        /// <summary>
        /// The chosen value; OK stays disabled until one is chosen.
        /// </summary>
        public TEnum SelectedKozjegyzoType
        {
            get { return SelectedValue; }
        }

        protected override void OnLoad(EventArgs e)
        {
            this.Text = mRenaming ? "Dokumentum nevének megadása" : "Közjegyzői akta típusának megadása";
            base.OnLoad(e);
        }
    }
}
