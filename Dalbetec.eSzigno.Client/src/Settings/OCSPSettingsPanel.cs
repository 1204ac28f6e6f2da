/*
 * Provides the OCSP page of a settings dialog: the user edits a list of OCSP URLs and a checkbox,
 * both backed by OCSPSettings. LoadSettings reads both values into the controls, and SaveSettings
 * writes them back. Each opens its own OCSPSettings instance, passing false on load and true on
 * save, and disposes it at the end of the call. ListEditorItem pairs a color with a message
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using log4net;
using System.Drawing;
using Dalbetec.eSzigno.Client.Shared.Settings;

namespace Dalbetec.eSzigno.Client.Settings
{
    /// <summary>
    /// Both values are set in the constructor and stay writable afterwards.
    /// </summary>
    class ListEditorItem
    {
        public ListEditorItem(Color c, string m)
        {
            ItemColor = c;
            Message = m;
        }

        public Color ItemColor
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// Windows Forms list controls display an item's ToString text, so this returns Message.
        /// </summary>
        public override string ToString()
        {
            return Message;
        }
    }

    public class OCSPSettingsPanel : UserControl, Dalbetec.Windows.Forms.Settings.ISettingsPanel
    {
        private LocalizedString mLoc;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ListEditor listEditor1;
        private CheckBox chbDontUseAIA;
        
        public OCSPSettingsPanel(IWin32Window parent)
        {
            // InitializeComponent must run first because it creates listEditor1. Setting
            // MyParentForm before it would dereference null.
            InitializeComponent();
            mLoc = LocalizedString.Instance;
            listEditor1.MyParentForm = parent;
        }

        #region ISettingsPanel Members

        public int ImageIndex
        {
            // A constant, so every instance reports the same image index.
            get { return 7; }
        }

        public void LoadSettings()
        {
            using (OCSPSettings settings = new OCSPSettings(false))
            {                
                listEditor1.Items = settings.OCSPURLs;
                chbDontUseAIA.Checked = settings.DontUseAIA;
            }
        }

        public Control SaveSettings(ref bool cancel)
        {
            // Both values are assigned before the using block ends and disposes the settings
            // object; assigning after the block would touch a disposed object.
            using (OCSPSettings settings = new OCSPSettings(true))
            {
                // ToArray copies the editor's items at save time, so later edits in the list do
                // not change the stored array.
                settings.OCSPURLs = listEditor1.Items.ToArray();
                settings.DontUseAIA = chbDontUseAIA.Checked;
            }
            // cancel is never assigned, and the return value is always null.
            return null;
        }

        public Control ThisControl
        {
            get { return this; }
        }

        public string Title
        {
            get { return mLoc.ocsp_services; }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each control's properties come from resources looked up by its name. The list's initial
        /// items also come from resources until LoadSettings replaces them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OCSPSettingsPanel));
            this.label1 = new Label();
            this.listEditor1 = new ListEditor();
            this.chbDontUseAIA = new CheckBox();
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
            this.listEditor1.Items = (IEnumerable<string>)resources.GetObject("listEditor1.Items");
            this.listEditor1.Name = "listEditor1";
            // 
            // chbDontUseAIA
            // 
            resources.ApplyResources(this.chbDontUseAIA, "chbDontUseAIA");
            this.chbDontUseAIA.Name = "chbDontUseAIA";
            this.chbDontUseAIA.UseVisualStyleBackColor = true;
            // 
            // OCSPSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chbDontUseAIA);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listEditor1);
            this.Name = "OCSPSettingsPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    } // end of class
}
