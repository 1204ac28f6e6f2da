/*
 * A modal dialog that asks for a sender address in a free text box and a recipient from a fixed
 * list of addresses. OK copies both values into EmailFrom and EmailTo and closes the dialog with
 * OK. Cancel closes it without copying, which leaves both properties unset.
 */
using System;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
  using Dalbetec.eSzigno.Client.Shared.Properties;

  public class SendToEKapu : Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox emailFrom;
    private System.Windows.Forms.ComboBox emailTo;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnCancel;

    public String EmailFrom { get; set; }

    public String EmailTo { get; set; }

    public SendToEKapu()
    {
      this.InitializeComponent();

      // Removes anything the form resources may have put in the list before the fixed recipients
      // are added. The DropDownList style stops the user from typing any other address.
      this.emailTo.Items.Clear();
      this.emailTo.Items.Add("bacs@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("baranya@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("bekes@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("borsod@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("csongrad@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("fejer@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("fovaros@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("gyor@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("hajdu@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("heves@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("komarom@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("nograd@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("pest@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("somogy@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("szabolcs@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("szolnok@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("tolna@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("vas@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("veszprem@iroda.e-cegjegyzek.hu");
      this.emailTo.Items.Add("zala@iroda.e-cegjegyzek.hu");

      this.Icon = Resources.eszigno3;
    }

    /// <summary>
    /// Setting DialogResult closes the modal dialog, so callers should read EmailFrom and EmailTo
    /// only after an OK result. The sender text is copied as typed, with no check.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
      this.EmailFrom = emailFrom.Text;
      this.EmailTo = emailTo.Text;

      this.DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// OK becomes usable only after the user commits a recipient choice; its starting state comes
    /// from the form resources.
    /// </summary>
    private void emailTo_SelectionChangeCommitted(object sender, EventArgs e)
    {
      this.btnOk.Enabled = true;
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendToEKapu));
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.emailFrom = new System.Windows.Forms.TextBox();
      this.emailTo = new System.Windows.Forms.ComboBox();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // emailFrom
      // 
      resources.ApplyResources(this.emailFrom, "emailFrom");
      this.emailFrom.Name = "emailFrom";
      // 
      // emailTo
      // 
      resources.ApplyResources(this.emailTo, "emailTo");
      this.emailTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.emailTo.FormattingEnabled = true;
      this.emailTo.Name = "emailTo";
      this.emailTo.SelectionChangeCommitted += new System.EventHandler(this.emailTo_SelectionChangeCommitted);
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
      // SendToEKapu
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.emailTo);
      this.Controls.Add(this.emailFrom);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SendToEKapu";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
