namespace Dalbetec.eSzigno.Client.Settings
{
    partial class CRLSettingsPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CRLSettingsPanel));
            this.label1 = new System.Windows.Forms.Label();
            this.listEditor1 = new ListEditor();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // listEditor1
            // 
            resources.ApplyResources(this.listEditor1, "listEditor1");
            this.listEditor1.EnabledItems = null;
            this.listEditor1.Items = ((System.Collections.Generic.IEnumerable<string>)(resources.GetObject("listEditor1.Items")));
            this.listEditor1.Name = "listEditor1";
            // 
            // CRLSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listEditor1);
            this.Name = "CRLSettingsPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private ListEditor listEditor1;
    }
}
