/*
 * Adds a per-cell Enabled flag to the grid's check box cell. While the flag is false, the
 * overrides drop the mouse, click and key events that would toggle the value. Painting then
 * replaces the check glyph with a greyed one.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Dalbetec.eSzigno.Client
{
	/// <summary>
	/// A check box cell that can be disabled: a disabled cell is drawn greyed and ignores clicks
	/// and the space key.
	/// </summary>
	public class DataGridViewDisableCheckBoxCell : DataGridViewCheckBoxCell
	{
		public bool Enabled { get; set; }

		public DataGridViewDisableCheckBoxCell()
		{
			Enabled = true;
		}

		public override object Clone()
		{
			// The grid makes new cells by cloning the column's template, so Enabled is copied;
			// otherwise every clone would start enabled.
			var cell = (DataGridViewDisableCheckBoxCell)base.Clone();
			cell.Enabled = Enabled;
			return cell;
		}

		protected override void OnContentClick(DataGridViewCellEventArgs e)
		{
			// Dropping the click along with mouse down and up keeps a disabled cell's value from
			// toggling.
			if (Enabled)
			{
				base.OnContentClick(e);
			}
		}

		protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
		{
			if (Enabled)
			{
				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
		{
			if (Enabled)
			{
				base.OnMouseUp(e);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
		{
			// Blocks the space key, which toggles the value like a click.
			if (Enabled)
			{
				base.OnKeyDown(e, rowIndex);
			}
		}

		protected override void OnKeyUp(KeyEventArgs e, int rowIndex)
		{
			if (Enabled)
			{
				base.OnKeyUp(e, rowIndex);
			}
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
			DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
			DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			if (Enabled)
			{
				base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
					cellStyle, advancedBorderStyle, paintParts);
				return;
			}
			// Background and border as usual, then a greyed check box in the middle.
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
				cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
			// Centred by integer halving: a 100 by 22 cell with a 13 by 13 glyph puts the box at
			// X+43, Y+4.
			Size boxSize = CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedDisabled);
			var location = new Point(cellBounds.X + (cellBounds.Width - boxSize.Width) / 2,
				cellBounds.Y + (cellBounds.Height - boxSize.Height) / 2);
			// Anything but a boxed bool, such as null, is drawn unchecked.
			bool isChecked = formattedValue is bool && (bool)formattedValue;
			CheckBoxRenderer.DrawCheckBox(graphics, location, isChecked ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled);
		}
	}
}
