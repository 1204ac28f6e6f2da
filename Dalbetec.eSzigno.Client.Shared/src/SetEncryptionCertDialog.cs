/*
 * A Yes/No/Cancel prompt about a missing encryption certificate, in which each button closes the
 * dialog with its own result. Only No records the answer, through the DontAskAgain control.
 */
using System;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
  using Dalbetec.eSzigno.Client.Shared.Properties;

  public class SetEncryptionCertDialog : Form
  {
    private System.ComponentModel.IContainer components;
    private LocalizedString mLoc = LocalizedString.Instance;
    private Button btnYes;
    private Button btnNo;
    private Button btnCancel;
    private Dalbetec.eSzigno.Client.Settings.DontAskAgain dontAskAgain1;
    private Label lbWarningTxt;

    public SetEncryptionCertDialog()
    {
      this.InitializeComponent();
      this.Text = mLoc.missing_enc_cert;
      // Set after InitializeComponent, because that call sets OwnerName to null.
      dontAskAgain1.OwnerName = this.Name;

      this.Icon = Resources.eszigno3;
    }

    private void btnNo_Click(object sender, EventArgs e)
    {
      // DialogResult already holds No here, because a button gives its result to the form before
      // it raises Click.
      dontAskAgain1.SetInRegistry(DialogResult);
    }

    protected override void Dispose(bool disposing) 
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetEncryptionCertDialog));
      this.btnYes = new System.Windows.Forms.Button();
      this.btnNo = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.lbWarningTxt = new System.Windows.Forms.Label();
      this.dontAskAgain1 = new Dalbetec.eSzigno.Client.Settings.DontAskAgain();
      this.SuspendLayout();
      // 
      // btnYes
      // 
      resources.ApplyResources(this.btnYes, "btnYes");
      this.btnYes.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnYes.Name = "btnYes";
      this.btnYes.UseVisualStyleBackColor = true;
      // 
      // btnNo
      // 
      resources.ApplyResources(this.btnNo, "btnNo");
      this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
      this.btnNo.Name = "btnNo";
      this.btnNo.UseVisualStyleBackColor = true;
      this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // lbWarningTxt
      // 
      resources.ApplyResources(this.lbWarningTxt, "lbWarningTxt");
      this.lbWarningTxt.Name = "lbWarningTxt";
      // 
      // dontAskAgain1
      // 
      resources.ApplyResources(this.dontAskAgain1, "dontAskAgain1");
      this.dontAskAgain1.Name = "dontAskAgain1";
      this.dontAskAgain1.OwnerName = null;
      // 
      // SetEncryptionCertDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.lbWarningTxt);
      this.Controls.Add(this.dontAskAgain1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnNo);
      this.Controls.Add(this.btnYes);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SetEncryptionCertDialog";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
