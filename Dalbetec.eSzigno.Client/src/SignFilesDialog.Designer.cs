namespace Dalbetec.eSzigno.Client
{
    partial class SignFilesDialog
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
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignFilesDialog));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.SigFilesDialogDataGrid = new System.Windows.Forms.DataGridView();
            this.certInfo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.trash = new System.Windows.Forms.DataGridViewImageColumn();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.workdirBox = new System.Windows.Forms.TextBox();
            this.lblWorkdir = new System.Windows.Forms.Label();
            this.btnWorkdir = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.SigFilesDialogDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // SigFilesDialogDataGrid
            // 
            this.SigFilesDialogDataGrid.AllowUserToAddRows = false;
            this.SigFilesDialogDataGrid.AllowUserToDeleteRows = false;
            this.SigFilesDialogDataGrid.AllowUserToResizeColumns = false;
            this.SigFilesDialogDataGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.SigFilesDialogDataGrid, "SigFilesDialogDataGrid");
            this.SigFilesDialogDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.SigFilesDialogDataGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.SigFilesDialogDataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.SigFilesDialogDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SigFilesDialogDataGrid.ColumnHeadersVisible = false;
            this.SigFilesDialogDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.certInfo,
            this.trash});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.SigFilesDialogDataGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.SigFilesDialogDataGrid.GridColor = System.Drawing.Color.Black;
            this.SigFilesDialogDataGrid.MultiSelect = false;
            this.SigFilesDialogDataGrid.Name = "SigFilesDialogDataGrid";
            this.SigFilesDialogDataGrid.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.SigFilesDialogDataGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.SigFilesDialogDataGrid.RowHeadersVisible = false;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.White;
            this.SigFilesDialogDataGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.SigFilesDialogDataGrid.RowTemplate.Height = 34;
            this.SigFilesDialogDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SigFilesDialogDataGrid.ShowCellToolTips = false;
            this.SigFilesDialogDataGrid.ShowEditingIcon = false;
            this.SigFilesDialogDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.SigFilesDialogDataGrid_CellValueChanged);
            this.SigFilesDialogDataGrid.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.SignFiles_cellContentClick);
            this.SigFilesDialogDataGrid.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            // 
            // certInfo
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.certInfo.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.certInfo, "certInfo");
            this.certInfo.Name = "certInfo";
            this.certInfo.ReadOnly = true;
            // 
            // trash
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle6.NullValue = resources.GetObject("dataGridViewCellStyle3.NullValue");
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.Transparent;
            this.trash.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.trash, "trash");
            this.trash.Name = "trash";
            this.trash.ReadOnly = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // workdirBox
            // 
            resources.ApplyResources(this.workdirBox, "workdirBox");
            this.workdirBox.Name = "workdirBox";
            this.workdirBox.ReadOnly = true;
            // 
            // lblWorkdir
            // 
            resources.ApplyResources(this.lblWorkdir, "lblWorkdir");
            this.lblWorkdir.Name = "lblWorkdir";
            // 
            // btnWorkdir
            // 
            resources.ApplyResources(this.btnWorkdir, "btnWorkdir");
            this.btnWorkdir.Name = "btnWorkdir";
            this.btnWorkdir.UseVisualStyleBackColor = true;
            this.btnWorkdir.Click += new System.EventHandler(this.btnWorkdir_Click);
            // 
            // SignFilesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnWorkdir);
            this.Controls.Add(this.lblWorkdir);
            this.Controls.Add(this.workdirBox);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.SigFilesDialogDataGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignFilesDialog";
            this.ShowIcon = false;
            this.Shown += new System.EventHandler(this.SignFilesDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.SigFilesDialogDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView SigFilesDialogDataGrid;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn certInfo;
        private System.Windows.Forms.DataGridViewImageColumn trash;
        private System.Windows.Forms.TextBox workdirBox;
        private System.Windows.Forms.Label lblWorkdir;
        private System.Windows.Forms.Button btnWorkdir;
    }
}
