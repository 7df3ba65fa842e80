/*
 * A Form subclass that adds no members of its own.
 */
using System.Windows.Forms;

namespace ELLATRO.WinControl
{
	public class BaseForm : Form
	{
	}
}
