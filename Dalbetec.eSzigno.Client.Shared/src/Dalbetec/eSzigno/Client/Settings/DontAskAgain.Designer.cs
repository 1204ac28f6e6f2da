namespace Dalbetec.eSzigno.Client.Settings
{
    partial class DontAskAgain
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DontAskAgain));
            this.cbDontAsk = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cbDontAsk
            // 
            resources.ApplyResources(this.cbDontAsk, "cbDontAsk");
            this.cbDontAsk.Name = "cbDontAsk";
            this.cbDontAsk.UseVisualStyleBackColor = true;
            // 
            // DontAskAgain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbDontAsk);
            this.Name = "DontAskAgain";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.CheckBox cbDontAsk;
    }
}
