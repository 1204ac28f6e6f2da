/*
 * Event data carrying a wizard page location with its current and previous indices.
 */
namespace Dalbetec.eSzigno.Client.Shared.WizardForWinForms
{
    public class WizardPageLocationChangedEventArgs
    {
        public WizardPageLocation PageLocation { get; set; }
        public int PageIndex {get;set;}
        public int PreviousPageIndex { get; set; }
    }
}
