namespace Dalbetec.eSzigno.Client.Shared
{
    partial class PropertiesView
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesView));
            this.lvNodeDetails = new System.Windows.Forms.ListView();
            this.colField = new System.Windows.Forms.ColumnHeader();
            this.colContent = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lvNodeDetails
            // 
            resources.ApplyResources(this.lvNodeDetails, "lvNodeDetails");
            this.lvNodeDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colField,
            this.colContent});
            this.lvNodeDetails.Name = "lvNodeDetails";
            this.lvNodeDetails.UseCompatibleStateImageBehavior = false;
            this.lvNodeDetails.View = System.Windows.Forms.View.Details;
            // 
            // colField
            // 
            resources.ApplyResources(this.colField, "colField");
            // 
            // colContent
            // 
            resources.ApplyResources(this.colContent, "colContent");
            // 
            // PropertiesView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvNodeDetails);
            this.Name = "PropertiesView";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView lvNodeDetails;
        private System.Windows.Forms.ColumnHeader colField;
        private System.Windows.Forms.ColumnHeader colContent;
    }
}
