using System.Windows.Forms;

namespace ELLATRO.WinControl
{
	/// <summary>
	/// A numeric input whose value is a double.
	/// </summary>
	public class NumericEditor : NumericUpDown
	{
		public NumericEditor()
		{
			DecimalPlaces = 2;
			Minimum = -100000;
			Maximum = 100000;
		}

		public new double Value
		{
			get
			{
				return (double)base.Value;
			}
			set
			{
				base.Value = (decimal)value;
			}
		}
	}
}
