/*
 * Runs a search over every file row from a FileManager on a background AsyncWorker while this
 * modal dialog shows progress, then exposes the matching rows through Result. The constructor
 * wires the worker to the Finder's Find method. ShowDialog builds the search parameters, starts
 * the worker and then enters the modal loop. The Load handler subscribes to progress and
 * completion. Completion closes the dialog with OK and a result, or with Cancel after a
 * cancellation or an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalbetec.Common.Collections;
using log4net;
using Dalbetec.Common;
using static Dalbetec.eArchivum.DSFileMeta;
using Dalbetec.Windows.Forms;
using Dalbetec.eArchivum.Searching;

namespace Dalbetec.eArchivum.Winforms.Searching
{
	public partial class SearchProgressDialog : LongProcessDialog
	{
		#region Logger
		private readonly static ILog log = LogManager.GetLogger(typeof(SearchProgressDialog));
		#endregion


		#region Private members

		private Finder<FileMetaRow> mFinder;
		private AsyncWorker<FindParemeters<FileMetaRow>, FindProgressChanged<FileMetaRow>, IList<FileMetaRow>> mWorker;
		/// <summary>
		/// Stays null unless the search completes without error or cancellation, so callers should
		/// read it only after an OK result.
		/// </summary>
		private IList<FileMetaRow> mResult;

		#endregion

		#region Properties

		public IList<FileMetaRow> Result
		{
			get
			{
				return mResult;
			}
		}
		
		#endregion

#region Constructor

		public SearchProgressDialog()
        {
			InitializeComponent();

			lMessage.Text = "Akták keresése";
			lCurrent.Text = string.Empty;

			mFinder = new Finder<FileMetaRow>();
			// Find becomes the worker's work delegate, so every WorkAsynch call runs it with the
			// FindParemeters built in ShowDialog.
			mWorker = new AsyncWorker<FindParemeters<FileMetaRow>, FindProgressChanged<FileMetaRow>, IList<FileMetaRow>>(mFinder.Find);
        }

		#endregion

		#region Public Members

		public DialogResult ShowDialog(IWin32Window owner, FileManager fileManager, SearchParameters searchParameters)
		{
			// The rows are copied into a new list, so the finder gets its own list rather than the
			// manager's collection.
			List<FileMetaRow> allFiles = new List<FileMetaRow>(fileManager.GetFiles());

			// The work starts before the modal loop; base.ShowDialog then blocks until one of the
			// completion paths calls Close.
			mWorker.WorkAsynch(new FindParemeters<FileMetaRow>(FindOperation.FindAll, allFiles, searchParameters.Match));

			return base.ShowDialog(owner);
		}		

		#endregion
		
		private void SearchProgressDialog_Load(object sender, EventArgs e)
		{
			mWorker.ProgressChangedEvent += mFinder_ProgressChangedEvent;
			mWorker.CompletedEvent += mFinder_CompletedEvent;
		}

		private void mFinder_ProgressChangedEvent(AsyncWorker<FindParemeters<FileMetaRow>, FindProgressChanged<FileMetaRow>, IList<FileMetaRow>> sender, FindProgressChanged<FileMetaRow> progressChangedEventArgs)
		{
			// The percentage goes straight into the bar, so it must stay within the bar's range or
			// the Value setter throws.
			this.progressBar1.Value = progressChangedEventArgs.ProgressPercentage;
			// A locally available file shows its full path; any other file shows only its file
			// name.
			if (progressChangedEventArgs.CurrentElement.IsLocallyAvailable())
			{
				this.lCurrent.Text = progressChangedEventArgs.CurrentElement.FileInfo.FullName;
			}
			else
			{
				this.lCurrent.Text = progressChangedEventArgs.CurrentElement.FileName;
			}
		}

		private void mFinder_CompletedEvent(AsyncWorker<FindParemeters<FileMetaRow>, FindProgressChanged<FileMetaRow>, IList<FileMetaRow>> sender, AsyncWorkResult<IList<FileMetaRow>> completedEventArgs)
		{
			try
			{
				// Rethrowing sends a worker error into the catch below, so it is logged, shown and
				// closes the dialog with Cancel while Result stays null.
				if (completedEventArgs.Error != null)
					throw completedEventArgs.Error;

				if (completedEventArgs.Cancelled)
				{
					log.Info("Cancelled by user.");
					MessageBox.Show(this, "A művelet felhasználó által megszakítva.", "Keresés", MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.Close(DialogResult.Cancel);
					return;
				}

				this.progressBar1.Value = 100;

				if (completedEventArgs.Error == null)
				{
					this.mResult = completedEventArgs.Result;
					this.Close(DialogResult.OK);
				}
				
			}
			catch (Exception ex)
			{
				log.Error("Error while adding files!", ex);
				ExceptionDialog.ShowExceptionDialog(this.Owner, "Akták keresése", "Hiba az akták keresése közben!", ex);
				this.Close(DialogResult.Cancel);
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// This only requests cancellation; the dialog closes once CompletedEvent reports
			// Cancelled.
			mWorker.Cancel();
		}
	}
}
