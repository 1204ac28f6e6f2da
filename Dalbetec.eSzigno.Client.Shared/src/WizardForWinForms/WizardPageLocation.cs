namespace Dalbetec.eSzigno.Client.Shared.WizardForWinForms
{
	/// <summary>
	/// This enum defines the wizard pages location.
	/// </summary>
	public enum WizardPageLocation
	{
		/// <summary>
		/// First page of a wizard.
		/// </summary>
		Start,
		/// <summary>
		/// Inner page of a wizard.
		/// </summary>
		Middle,
		/// <summary>
		/// Last page of a wizard.
		/// </summary>
		End
	}
}
