namespace Dalbetec.eSzigno.Client.Settings {
    partial class ListEditor {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ListEditor ) );
            this.BtnTest = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.lbValues = new System.Windows.Forms.ListBox();
            System.Windows.Forms.Panel panel1;
            panel1 = new System.Windows.Forms.Panel();
            panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add( this.BtnTest );
            panel1.Controls.Add( this.btnDown );
            panel1.Controls.Add( this.btnUp );
            panel1.Controls.Add( this.btnDelete );
            panel1.Controls.Add( this.btnAdd );
            panel1.Controls.Add( this.btnEdit );
            resources.ApplyResources( panel1, "panel1" );
            panel1.Name = "panel1";
            // 
            // BtnTest
            // 
            resources.ApplyResources( this.BtnTest, "BtnTest" );
            this.BtnTest.Name = "BtnTest";
            this.BtnTest.UseVisualStyleBackColor = true;
            this.BtnTest.Click += new System.EventHandler( this.BtnTest_Click );
            // 
            // btnDown
            // 
            resources.ApplyResources( this.btnDown, "btnDown" );
            this.btnDown.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.down_16x16;
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler( this.btnDown_Click );
            // 
            // btnUp
            // 
            resources.ApplyResources( this.btnUp, "btnUp" );
            this.btnUp.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.up_16x16;
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler( this.btnUp_Click );
            // 
            // btnDelete
            // 
            resources.ApplyResources( this.btnDelete, "btnDelete" );
            this.btnDelete.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.Delete_16x16;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler( this.btnDelete_Click );
            // 
            // btnAdd
            // 
            resources.ApplyResources( this.btnAdd, "btnAdd" );
            this.btnAdd.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.Add_16x16;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler( this.btnAdd_Click );
            // 
            // btnEdit
            // 
            resources.ApplyResources( this.btnEdit, "btnEdit" );
            this.btnEdit.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.edit;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler( this.btnEdit_Click );
            // 
            // lbValues
            // 
            resources.ApplyResources( this.lbValues, "lbValues" );
            this.lbValues.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbValues.FormattingEnabled = true;
            this.lbValues.Name = "lbValues";
            this.lbValues.DrawItem += new System.Windows.Forms.DrawItemEventHandler( this.lbValues_DrawItem );
            // 
            // ListEditor
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.lbValues );
            this.Controls.Add( panel1 );
            this.Name = "ListEditor";
            panel1.ResumeLayout( false );
            this.ResumeLayout( false );

        }
        #endregion

        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.ListBox lbValues;
        private System.Windows.Forms.Button BtnTest;

    }
}
