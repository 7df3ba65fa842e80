// Stand-in for ComponentOne's FlexGrid Classic grid (commercial, not to be had here): a DataGridView
// whose row 0 is the fixed header row, shown as the DataGridView's column headers.
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid.Classic
{
	public enum CellPropertySettings
	{
		flexcpText
	}

	public class C1FlexGridClassic : DataGridView
	{
		public C1FlexGridClassic()
		{
			AllowUserToAddRows = false;
			ReadOnly = true;
		}

		/// <summary>
		/// The number of rows, the header row included.
		/// </summary>
		public new int Rows
		{
			get
			{
				return RowCount + 1;
			}
			set
			{
				RowCount = value - 1;
			}
		}

		public void set_Cell(CellPropertySettings setting, int row, int col, object value)
		{
			base.Rows[row - 1].Cells[col].Value = value;
		}
	}
}
