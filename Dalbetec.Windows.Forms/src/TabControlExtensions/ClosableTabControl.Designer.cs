namespace Dalbetec.Windows.Forms.TabControlExtensions
{
    partial class ClosableTabControl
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
            this.tabStrip1 = new Dalbetec.Windows.Forms.TabControlExtensions.TabStrip();
            this.tabControlContent1 = new Dalbetec.Windows.Forms.TabControlExtensions.TabControlContent();
            this.SuspendLayout();
            // 
            // tabStrip1
            // 
            this.tabStrip1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabStrip1.Location = new System.Drawing.Point(0, 0);
            this.tabStrip1.Name = "tabStrip1";
            this.tabStrip1.SelectedTab = null;
            this.tabStrip1.Size = new System.Drawing.Size(351, 23);
            this.tabStrip1.TabIndex = 0;
            this.tabStrip1.Text = "tabStrip1";
            this.tabStrip1.TabClosed += new System.EventHandler<Dalbetec.Windows.Forms.TabControlExtensions.TabClosedEventArgs>(this.tabStrip1_TabClosed);
            this.tabStrip1.SelectedIndexChanged += new System.EventHandler(this.tabStrip1_SelectedIndexChanged);
            // 
            // tabControlContent1
            // 
            this.tabControlContent1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlContent1.Location = new System.Drawing.Point(0, 23);
            this.tabControlContent1.Name = "tabControlContent1";
            this.tabControlContent1.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlContent1.Size = new System.Drawing.Size(351, 259);
            this.tabControlContent1.TabIndex = 1;
            // 
            // ClosableTabControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlContent1);
            this.Controls.Add(this.tabStrip1);
            this.Name = "ClosableTabControl";
            this.Size = new System.Drawing.Size(351, 282);
            this.ResumeLayout(false);

        }

        #endregion

        private TabStrip tabStrip1;
        private TabControlContent tabControlContent1;
    }
}
