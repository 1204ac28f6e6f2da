/*
 * Shows the save question beside the system question icon; its texts come from the form's
 * resources, and the pressed button is returned as the dialog result.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client
{
    /// <summary>
    /// Asks whether the changes of a document are saved before it closes: Yes saves, No drops the
    /// changes, Cancel keeps the document open.
    /// </summary>
    public class SaveDialog : Form
    {
        private PictureBox pictureBox1;
        private Label lblQuestion;
        private Button btnYes;
        private Button btnNo;
        private Button btnCancel;

        public SaveDialog()
        {
            InitializeComponent();
            // Set at run time, so the icon is the system's own.
            pictureBox1.Image = System.Drawing.SystemIcons.Question.ToBitmap();
        }

        /// <summary>
        /// Enter answers Yes and Escape answers Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SaveDialog));
            this.pictureBox1 = new PictureBox();
            this.lblQuestion = new Label();
            this.btnYes = new Button();
            this.btnNo = new Button();
            this.btnCancel = new Button();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            this.pictureBox1.Location = new System.Drawing.Point(16, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.lblQuestion.Location = new System.Drawing.Point(60, 16);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(300, 48);
            resources.ApplyResources(this.lblQuestion, "lblQuestion");
            this.btnYes.DialogResult = DialogResult.Yes;
            this.btnYes.Location = new System.Drawing.Point(78, 76);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(90, 25);
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnNo.DialogResult = DialogResult.No;
            this.btnNo.Location = new System.Drawing.Point(174, 76);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(90, 25);
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(270, 76);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.AcceptButton = this.btnYes;
            this.CancelButton = this.btnCancel;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(376, 113);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblQuestion);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            resources.ApplyResources(this, "$this");
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
        }
    }
}
