using System.Windows.Forms;
using log4net;
using System.Collections.Generic;

namespace Dalbetec.eArchivum.Winforms.Searching
{
	/// <summary>
	/// Represents results of a search.
	/// </summary>
	public class SearchResult
	{
		#region variables

		/// <summary>
		/// Owner.
		/// </summary>
		private IWin32Window mOwnerWindow;
		/// <summary>
		/// File manager.
		/// </summary>
		private FileManager mFileManager;
		/// <summary>
		/// Parameters for searching.
		/// </summary>
		private Dalbetec.eArchivum.Searching.SearchParameters mSearchParameters;
		/// <summary>
		/// Log4net variable
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(SearchResult));
		/// <summary>
		/// Result list.
		/// </summary>
		private IList<DSFileMeta.FileMetaRow> mResultList = null;

		#endregion
		#region properties

		/// <summary>
		/// Whether stored instance is valid or not.
		/// false: The stored instance is older than it should be.
		/// true: The stored instance is valid based on the stored search parameters.
		/// </summary>
		public bool Valid { get; set; }

		#endregion
		#region constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public SearchResult(IWin32Window ownerWindow, FileManager fileManager, Dalbetec.eArchivum.Searching.SearchParameters searchParameters)
		{
			mOwnerWindow = ownerWindow;
			mFileManager = fileManager;
			mSearchParameters = searchParameters;
			// Starts empty and invalid, so ResultList is never null before the first search.
			mResultList = new List<DSFileMeta.FileMetaRow>(0);
			Valid = false;
		}

		#endregion
		#region public methods

		/// <summary>
		/// Returns search parameters.
		/// Readonly property
		/// </summary>
		public Dalbetec.eArchivum.Searching.SearchParameters Parameters
		{
			get { return mSearchParameters; }
		}

		/// <summary>Returns result list. Readonly list.</summary>
		public IList<DSFileMeta.FileMetaRow> ResultList
		{
			// Returns the stored list reference, which is replaced on every refresh.
			get { return mResultList; }
		}

		/// <summary>
		/// Runs the search and refreshes the result list.
		/// </summary>
		public void RefreshResultList()
		{
			log.Debug("Refreshing search result list.");
			using (SearchProgressDialog dialog = new SearchProgressDialog())
			{
				// A cancelled or closed progress dialog drops earlier results and marks the result
				// invalid. Callers cannot keep showing stale rows as valid.
				if (dialog.ShowDialog(mOwnerWindow, mFileManager, mSearchParameters) != DialogResult.OK)
				{
					mResultList = new List<DSFileMeta.FileMetaRow>(0);
					Valid = false;
					log.Debug("Refreshing search: Cancelled by user.");
					return;
				}
				else
				{
					// The list is kept after the dialog is disposed at the end of the using block.
					mResultList = dialog.Result;
					Valid = true;
				}
			}

			log.Debug("Search result list refreshed.");
		}
		#endregion
	}
}
