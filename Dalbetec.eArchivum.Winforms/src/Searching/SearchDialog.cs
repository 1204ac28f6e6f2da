/*
 * Shows a modal form that copies a SearchParameters object into its controls, lets the user edit
 * it, and writes the values back only when the form closes with OK. The constructor builds the
 * controls and leaves every interval selector with both bounds cleared. ShowDialog stores the
 * caller's object in mSearchParameters and fills the controls through RefreshView. It then runs
 * the modal loop and, on OK, calls SaveData, which copies the controls back into the same object
 * and logs each value at debug level. RefreshView and SaveData both read mSearchParameters, so
 * they must run only after ShowDialog has set it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;

namespace Dalbetec.eArchivum.Winforms.Searching
{
	/// <summary>
	/// Dialog for editing detailed search parameters.
	/// </summary>
	public class SearchDialog : Form
	{
		#region variables

		/// <summary>
		/// Log4net variable
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(SearchDialog));
		/// <summary>
		/// Container handle of components.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Parameters for searching.
		/// </summary>
		private Dalbetec.eArchivum.Searching.SearchParameters mSearchParameters;

		#endregion
		#region control variables
        /// <summary>
        /// The text boxes map one to one onto the string fields of the parameters: tbFileName to
        /// FileName, tbTitle to DCTitle, tbType to DCType, tbIdentifier to DCIdentifier and
        /// tbWordInMetadata to Words.
        /// </summary>
        private TextBox tbIdentifier;
        private TextBox tbType;
        private TextBox tbTitle;
        private TextBox tbFileName;
        /// <summary>
        /// Each interval selector edits one date range through a FromDate and ToDate pair. Either
        /// bound can be null, which leaves that side of the range open.
        /// </summary>
        private IntervalSelectorControl intSelCreationDate;
        private IntervalSelectorControl intSelConfirmDate;
        private IntervalSelectorControl intSelSendDate;
        private TextBox tbWordInMetadata;
        /// <summary>
        /// Whatever the names suggest, intSelPreservationToDate edits the PreservationEndDate range
        /// and intSelPreservationFromDate edits the PreservationStartDate range, each with both of
        /// its bounds.
        /// </summary>
        private IntervalSelectorControl intSelPreservationToDate;
        private IntervalSelectorControl intSelPreservationFromDate;
        private ComboBox cbOperator;
        private Button btnOK;
        private Button bntCancel;

		#endregion
		#region constructor and destructor

		/// <summary>
		/// constructor.
		/// </summary>
		public SearchDialog()
		{
			// This must run first, because it creates the selectors and the combo box that the
			// lines below set.
			InitializeComponent();
			// Init
			intSelCreationDate.FromDate = DateTime.Now;
			intSelCreationDate.ToDate = DateTime.Now;
			intSelSendDate.FromDate = DateTime.Now;
			intSelSendDate.ToDate = DateTime.Now;
			intSelConfirmDate.FromDate = DateTime.Now;
			intSelConfirmDate.ToDate = DateTime.Now;
			intSelPreservationFromDate.FromDate = DateTime.Now;
			intSelPreservationFromDate.ToDate = DateTime.Now;
			intSelPreservationToDate.FromDate = DateTime.Now;
			intSelPreservationToDate.ToDate = DateTime.Now;
			// Each bound was set above and is cleared here, so every checkbox goes from checked to
			// unchecked and CheckedChanged fires, disabling the picker. Setting false on an
			// already unchecked box fires nothing and would leave the pickers enabled. The pickers
			// keep showing the current time.
			intSelCreationDate.FromDate = null;
			intSelCreationDate.ToDate = null;
			intSelSendDate.FromDate = null;
			intSelSendDate.ToDate = null;
			intSelConfirmDate.FromDate = null;
			intSelConfirmDate.ToDate = null;
			intSelPreservationFromDate.FromDate = null;
			intSelPreservationFromDate.ToDate = null;
			intSelPreservationToDate.FromDate = null;
			intSelPreservationToDate.ToDate = null;
			// Index 0 maps to SearchOption.OneOf and index 1 to AllOf in RefreshView and SaveData. The
			// item order of cbOperator must keep to that.
			cbOperator.SelectedIndex = 0;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// base.Dispose runs on both paths, so the form and its child controls are released
			// even when components is null.
			base.Dispose(disposing);
		}
		#endregion
		#region public & internal methods

		/// <summary>
		/// Show dialog and visible.
		/// </summary>
		/// <param name="owner">dialog owner</param>
		/// <param name="searchParameters">search parameters</param>
		/// <returns>dialog result</returns>
		public DialogResult ShowDialog(IWin32Window owner, Dalbetec.eArchivum.Searching.SearchParameters searchParameters)
		{
			// The caller's object is edited in place by SaveData. A null here makes RefreshView
			// throw before the form opens.
			mSearchParameters = searchParameters;
			// Init view
			RefreshView();
			// SHow dialog
			DialogResult dialogResult = base.ShowDialog(owner);
			// Save changed parameters
			if (dialogResult == DialogResult.OK)
				SaveData();
			// Any result other than OK leaves the parameters as they were.
			return dialogResult;
		}
		#endregion
		#region private methods

		/// <summary>
		/// Refresh dialog view. Checked control paremeter values.
		/// </summary>
		private void RefreshView()
		{
			// Search parameters inited? Yes-show, No-Exception
			if (mSearchParameters == null)
				throw new NullReferenceException("Search parameters was not set.");
			// File data
			intSelCreationDate.FromDate = mSearchParameters.CreationDate.Start;
			// RefreshView and SaveData pair each selector with the same range, From with Start and
			// To with End. If one mapping changes, the other must change the same way, or edits
			// are saved into the wrong range.
			intSelCreationDate.ToDate = mSearchParameters.CreationDate.End;
			intSelSendDate.FromDate = mSearchParameters.SendDate.Start;
			intSelSendDate.ToDate = mSearchParameters.SendDate.End;
			intSelConfirmDate.FromDate = mSearchParameters.ConfirmDate.Start;
			intSelConfirmDate.ToDate = mSearchParameters.ConfirmDate.End;
			intSelPreservationFromDate.FromDate = mSearchParameters.PreservationStartDate.Start;
			intSelPreservationFromDate.ToDate = mSearchParameters.PreservationStartDate.End;
			intSelPreservationToDate.FromDate = mSearchParameters.PreservationEndDate.Start;
			intSelPreservationToDate.ToDate = mSearchParameters.PreservationEndDate.End;
			// Setting a TextBox's Text to null shows an empty box, so a null field here comes back
			// from SaveData as an empty string.
			tbFileName.Text = mSearchParameters.FileName;
			// Metadata
			tbTitle.Text = mSearchParameters.DCTitle;
			tbType.Text = mSearchParameters.DCType;
			tbIdentifier.Text = mSearchParameters.DCIdentifier;
			// AND - OR
			switch (mSearchParameters.SearchOption)
			{
				// An unrecognised option falls through to default and is shown as ANY.
				case Dalbetec.eArchivum.Searching.SearchOption.AllOf:
					// For example, AllOf selects the second item, and SaveData turns index 1 back
					// into AllOf, so closing with OK without changes keeps the option.
					cbOperator.SelectedIndex = 1;
					break;
				case Dalbetec.eArchivum.Searching.SearchOption.OneOf:
				default:
					cbOperator.SelectedIndex = 0;
					break;
			}

			tbWordInMetadata.Text = mSearchParameters.Words;
		}

		/// <summary>
		/// Save data from controls.
		/// </summary>
		private void SaveData()
		{
			// A null Start or End means that side of the range has no limit. Both sides are taken
			// from the checkboxes independently.
			mSearchParameters.CreationDate.Start = intSelCreationDate.FromDate;
			mSearchParameters.CreationDate.End = intSelCreationDate.ToDate;
			mSearchParameters.SendDate.Start = intSelSendDate.FromDate;
			mSearchParameters.SendDate.End = intSelSendDate.ToDate;
			mSearchParameters.ConfirmDate.Start = intSelConfirmDate.FromDate;
			mSearchParameters.ConfirmDate.End = intSelConfirmDate.ToDate;
			mSearchParameters.PreservationStartDate.Start = intSelPreservationFromDate.FromDate;
			mSearchParameters.PreservationStartDate.End = intSelPreservationFromDate.ToDate;
			mSearchParameters.PreservationEndDate.Start = intSelPreservationToDate.FromDate;
			mSearchParameters.PreservationEndDate.End = intSelPreservationToDate.ToDate;
			mSearchParameters.FileName = tbFileName.Text;
			// Metadata
			mSearchParameters.DCTitle = tbTitle.Text;
			mSearchParameters.DCType = tbType.Text;
			mSearchParameters.DCIdentifier = tbIdentifier.Text;
			// AND - OR
			switch (cbOperator.SelectedIndex)
			{
				// Any index other than 1, including -1 for no selection, is saved as ANY.
				case 1:
					mSearchParameters.SearchOption = Dalbetec.eArchivum.Searching.SearchOption.AllOf;
					break;
				case 0:
				default:
					mSearchParameters.SearchOption = Dalbetec.eArchivum.Searching.SearchOption.OneOf;
					break;
			}

			mSearchParameters.Words = tbWordInMetadata.Text;
			// Log view
			log.DebugFormat("Search parameter: CreationDate.Start={0}", mSearchParameters.CreationDate.Start);
			log.DebugFormat("Search parameter: CreationDate.End={0}", mSearchParameters.CreationDate.End);
			log.DebugFormat("Search parameter: SendDate.Start={0}", mSearchParameters.SendDate.Start);
			log.DebugFormat("Search parameter: SendDate.End={0}", mSearchParameters.SendDate.End);
			log.DebugFormat("Search parameter: ConfirmDate.Start={0}", mSearchParameters.ConfirmDate.Start);
			log.DebugFormat("Search parameter: ConfirmDate.End={0}", mSearchParameters.ConfirmDate.End);
			log.DebugFormat("Search parameter: PreservationStartDate.Start={0}", mSearchParameters.PreservationStartDate.Start);
			log.DebugFormat("Search parameter: PreservationStartDate.End={0}", mSearchParameters.PreservationStartDate.End);
			log.DebugFormat("Search parameter: PreservationEndDate.Start={0}", mSearchParameters.PreservationEndDate.Start);
			log.DebugFormat("Search parameter: PreservationEndDate.End={0}", mSearchParameters.PreservationEndDate.End);
			log.DebugFormat("Search parameter: FileName={0}", mSearchParameters.FileName);
			log.DebugFormat("Search parameter: DCTitle={0}", mSearchParameters.DCTitle);
			log.DebugFormat("Search parameter: DCType={0}", mSearchParameters.DCType);
			log.DebugFormat("Search parameter: DCIdentifier={0}", mSearchParameters.DCIdentifier);
			log.DebugFormat("Search parameter: SearchOption={0}", mSearchParameters.SearchOption);
			log.DebugFormat("Search parameter: Words={0}", mSearchParameters.Words);
		}
		#endregion
		#region code generated by designer

		/// <summary>
		/// btnOK and bntCancel carry DialogResult OK and Cancel and are set as AcceptButton and
		/// CancelButton. Enter and Esc therefore close the dialog with the results that ShowDialog
		/// checks.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.GroupBox meta;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label8;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.GroupBox preservation;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.GroupBox fileInfo;
            System.Windows.Forms.Label label25;
            System.Windows.Forms.Label label22;
            System.Windows.Forms.Label label17;
            System.Windows.Forms.Label label16;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchDialog));
            this.cbOperator = new System.Windows.Forms.ComboBox();
            this.tbWordInMetadata = new System.Windows.Forms.TextBox();
            this.tbIdentifier = new System.Windows.Forms.TextBox();
            this.tbType = new System.Windows.Forms.TextBox();
            this.tbTitle = new System.Windows.Forms.TextBox();
            this.tbFileName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.bntCancel = new System.Windows.Forms.Button();
            meta = new System.Windows.Forms.GroupBox();
            label5 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            preservation = new System.Windows.Forms.GroupBox();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            fileInfo = new System.Windows.Forms.GroupBox();
            label25 = new System.Windows.Forms.Label();
            label22 = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            // The date intervals: created, sent and confirmed beside their labels, the
            // preservation start and end under theirs.
            this.intSelCreationDate = new IntervalSelectorControl { Name = "intSelCreationDate", Location = new System.Drawing.Point(114, 45), Size = new System.Drawing.Size(440, 22) };
            this.intSelSendDate = new IntervalSelectorControl { Name = "intSelSendDate", Location = new System.Drawing.Point(114, 74), Size = new System.Drawing.Size(440, 22) };
            this.intSelConfirmDate = new IntervalSelectorControl { Name = "intSelConfirmDate", Location = new System.Drawing.Point(114, 100), Size = new System.Drawing.Size(440, 22) };
            this.intSelPreservationFromDate = new IntervalSelectorControl { Name = "intSelPreservationFromDate", Location = new System.Drawing.Point(9, 40), Size = new System.Drawing.Size(440, 22) };
            this.intSelPreservationToDate = new IntervalSelectorControl { Name = "intSelPreservationToDate", Location = new System.Drawing.Point(9, 92), Size = new System.Drawing.Size(440, 22) };
            fileInfo.Controls.AddRange(new Control[] { this.intSelCreationDate, this.intSelSendDate, this.intSelConfirmDate });
            preservation.Controls.AddRange(new Control[] { this.intSelPreservationFromDate, this.intSelPreservationToDate });
            meta.SuspendLayout();
            preservation.SuspendLayout();
            fileInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // meta
            // 
            meta.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            meta.Controls.Add(label5);
            meta.Controls.Add(this.cbOperator);
            meta.Controls.Add(this.tbWordInMetadata);
            meta.Controls.Add(label2);
            meta.Controls.Add(this.tbIdentifier);
            meta.Controls.Add(label8);
            meta.Controls.Add(this.tbType);
            meta.Controls.Add(label6);
            meta.Controls.Add(this.tbTitle);
            meta.Controls.Add(label1);
            meta.Location = new System.Drawing.Point(12, 155);
            meta.Name = "groupBox1";
            meta.Size = new System.Drawing.Size(595, 173);
            meta.TabIndex = 1;
            meta.TabStop = false;
            meta.Text = "Metaadatok";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(402, 124);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(63, 13);
            label5.TabIndex = 77;
            label5.Text = "tartalmazza:";
            // 
            // cbOperator
            // 
            this.cbOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOperator.FormattingEnabled = true;
            this.cbOperator.Items.AddRange(new object[] {
            "egyikét",
            "midegyikét"});
            this.cbOperator.Location = new System.Drawing.Point(318, 121);
            this.cbOperator.Name = "cbOperator";
            this.cbOperator.Size = new System.Drawing.Size(78, 21);
            this.cbOperator.TabIndex = 7;
            // 
            // tbWordInMetadata
            // 
            this.tbWordInMetadata.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbWordInMetadata.Location = new System.Drawing.Point(6, 148);
            this.tbWordInMetadata.Name = "tbWordInMetadata";
            this.tbWordInMetadata.Size = new System.Drawing.Size(583, 20);
            this.tbWordInMetadata.TabIndex = 8;
            // 
            // label2
            // 
            label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 124);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(305, 13);
            label2.TabIndex = 74;
            label2.Text = "Az e-akták metaadatainak bármely mezője a következő szavak";
            label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // tbIdentifier
            // 
            this.tbIdentifier.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbIdentifier.Location = new System.Drawing.Point(114, 71);
            this.tbIdentifier.Name = "tbIdentifier";
            this.tbIdentifier.Size = new System.Drawing.Size(475, 20);
            this.tbIdentifier.TabIndex = 6;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(7, 74);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(58, 13);
            label8.TabIndex = 72;
            label8.Text = "Azonosító:";
            // 
            // tbType
            // 
            this.tbType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbType.Location = new System.Drawing.Point(114, 45);
            this.tbType.Name = "tbType";
            this.tbType.Size = new System.Drawing.Size(475, 20);
            this.tbType.TabIndex = 5;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(7, 48);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(38, 13);
            label6.TabIndex = 68;
            label6.Text = "Típus:";
            // 
            // tbTitle
            // 
            this.tbTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTitle.Location = new System.Drawing.Point(114, 19);
            this.tbTitle.Name = "tbTitle";
            this.tbTitle.Size = new System.Drawing.Size(475, 20);
            this.tbTitle.TabIndex = 4;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(7, 22);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(29, 13);
            label1.TabIndex = 58;
            label1.Text = "Cím:";
            // 
            // preservation
            // 
            preservation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            preservation.Controls.Add(label4);
            preservation.Controls.Add(label3);
            preservation.Location = new System.Drawing.Point(12, 334);
            preservation.Name = "groupBox2";
            preservation.Size = new System.Drawing.Size(595, 118);
            preservation.TabIndex = 2;
            preservation.TabStop = false;
            preservation.Text = "Őrzési idő";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(6, 74);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(245, 13);
            label4.TabIndex = 78;
            label4.Text = "Az őrzési idő vége a következő intervallumba esik:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(6, 22);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(259, 13);
            label3.TabIndex = 74;
            label3.Text = "Az őrzési idő kezdete a következő intervallumba esik:";
            // 
            // fileInfo
            // 
            fileInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            fileInfo.Controls.Add(label25);
            fileInfo.Controls.Add(label22);
            fileInfo.Controls.Add(label17);
            fileInfo.Controls.Add(this.tbFileName);
            fileInfo.Controls.Add(label16);
            fileInfo.Location = new System.Drawing.Point(12, 12);
            fileInfo.Name = "groupBox3";
            fileInfo.Size = new System.Drawing.Size(595, 137);
            fileInfo.TabIndex = 0;
            fileInfo.TabStop = false;
            fileInfo.Text = "Fájl adatok";
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new System.Drawing.Point(7, 104);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(79, 13);
            label25.TabIndex = 72;
            label25.Text = "Visszaigazolva:";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(7, 78);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(51, 13);
            label22.TabIndex = 67;
            label22.Text = "Elküldve:";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(7, 49);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(63, 13);
            label17.TabIndex = 62;
            label17.Text = "Létrehozva:";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(7, 22);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(53, 13);
            label16.TabIndex = 60;
            label16.Text = "Fájl neve:";
            // 
            // tbFileName
            // 
            this.tbFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFileName.Location = new System.Drawing.Point(114, 19);
            this.tbFileName.Name = "tbFileName";
            this.tbFileName.Size = new System.Drawing.Size(475, 20);
            this.tbFileName.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(451, 474);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // bntCancel
            // 
            this.bntCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bntCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bntCancel.Location = new System.Drawing.Point(532, 474);
            this.bntCancel.Name = "bntCancel";
            this.bntCancel.Size = new System.Drawing.Size(75, 23);
            this.bntCancel.TabIndex = 8;
            this.bntCancel.Text = "Mégse";
            this.bntCancel.UseVisualStyleBackColor = true;
            // 
            // SearchDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bntCancel;
            this.ClientSize = new System.Drawing.Size(619, 509);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.bntCancel);
            this.Controls.Add(fileInfo);
            this.Controls.Add(preservation);
            this.Controls.Add(meta);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(510, 536);
            this.Name = "SearchDialog";
            this.ShowInTaskbar = false;
            this.Text = "Részletes keresés";
            meta.ResumeLayout(false);
            meta.PerformLayout();
            preservation.ResumeLayout(false);
            preservation.PerformLayout();
            fileInfo.ResumeLayout(false);
            fileInfo.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion
	}
}
