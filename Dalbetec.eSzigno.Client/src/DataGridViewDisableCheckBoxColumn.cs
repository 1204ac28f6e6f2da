using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client
{
	/// <summary>
	/// Letiltott jeloloezoruto oszlop
	/// </summary>
	public class DataGridViewDisableCheckBoxColumn : DataGridViewCheckBoxColumn
	{
		/// <summary>
		/// DataGridViewDisableCheckBoxColumn template constructor
		/// </summary>
		public DataGridViewDisableCheckBoxColumn()
		{
			// Every new cell in this column is cloned from this template, so all rows get
			// DataGridViewDisableCheckBoxCell.
			this.CellTemplate = new DataGridViewDisableCheckBoxCell();
		}
	}
}
