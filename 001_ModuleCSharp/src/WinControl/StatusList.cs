using System.Drawing;
using System.Windows.Forms;

namespace ELLATRO.WinControl
{
	/// <summary>
	/// A row of lamps, each a label that stands for one value, such as a bit number.
	/// </summary>
	public class StatusList : FlowLayoutPanel
	{
		public enum StatusColor
		{
			Silver,
			Green,
			Yellow
		}

		public int Count
		{
			get
			{
				return Controls.Count;
			}
		}

		public void AddStatus(int value, string text)
		{
			Label lamp = new Label();
			lamp.Text = text;
			lamp.Tag = value;
			lamp.AutoSize = true;
			lamp.BorderStyle = BorderStyle.FixedSingle;
			lamp.BackColor = Color.Silver;
			Controls.Add(lamp);
		}

		/// <summary>
		/// Colours the lamp of the value; a value without a lamp is ignored.
		/// </summary>
		public void SetStatusByValue(int value, StatusColor color)
		{
			foreach (Control lamp in Controls)
			{
				if ((int)lamp.Tag == value)
				{
					lamp.BackColor = Color.FromName(color.ToString());
				}
			}
		}
	}
}
