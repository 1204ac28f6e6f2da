using System.Resources;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared.WizardForWinForms
{
	/// <summary>
	/// Interface pages must implement to host the <see cref="System.Windows.Forms.UserControl"/> within a <see cref="Wizard"/>.
	/// </summary>
	public interface IWizardPage
	{
		/// <summary>
		/// Gets the user control containing the page contents.
		/// </summary>
		UserControl Content { get; }

		/// <summary>
		/// Called when the page is loaded.
		/// </summary>
		void LoadPage();

		/// <summary>
		/// Called when the page is removed from the view.
		/// </summary>
		void SavePage();

		/// <summary>
		/// Gets a value indicating whether the content of the page is valid.
		/// </summary>
		bool PageValid { get; }

		/// <summary>
		/// Gets a HTML validation message if page validation has failed.
		/// </summary>
		string ValidationMessage { get; }

		/// <summary>
		/// Called when the <see cref="Wizard"/> update its navigation buttons
		/// when this page is active or validity of this page changed.
		/// </summary>
		void NavigationUpdated();
	}
}
