namespace Dalbetec.eSzigno.Client.Kozjegyzo2017 {
    partial class KozjegyzoView {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.eFileView1 = new Dalbetec.eSzigno.Client.Shared.EFile.EFileView();
            this.SuspendLayout();
            // 
            // eFileView1
            // 
            this.eFileView1.AllowedDocumentExtensions = null;
            this.eFileView1.AllowedDocumentFileFilters = "Minden fájl (*.*)|*.*|Szöveges fájlok (.txt)|*.txt|XML fájlok (.xml)|*.xml|PDF fájlok" +
    " (.pdf)|*.pdf|e-Szignó akták (.es3)|*.es3";
            this.eFileView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eFileView1.ES3Dossier = null;
            this.eFileView1.FileIconCache16x16 = null;
            this.eFileView1.FileIconCache32x32 = null;
            this.eFileView1.IsMultiSelectFiles = true;
            this.eFileView1.Location = new System.Drawing.Point(0, 0);
            this.eFileView1.MailReceiverForCegeljaras = null;
            this.eFileView1.MailSubjectForCegeljaras = null;
            this.eFileView1.Name = "eFileView1";
            this.eFileView1.SchemaName = "Alapértelmezett séma";
            this.eFileView1.Session = null;
            this.eFileView1.Size = new System.Drawing.Size(548, 426);
            this.eFileView1.TabIndex = 0;
            // 
            // KozjegyzoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.eFileView1);
            this.Name = "KozjegyzoView";
            this.Size = new System.Drawing.Size(548, 426);
            this.ResumeLayout(false);

        }

        #endregion

        private Dalbetec.eSzigno.Client.Shared.EFile.EFileView eFileView1;
    }
}
