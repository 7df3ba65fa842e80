using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ELLATRO.CANopenTestTool.AppMain;
using ELLATRO.WinControl;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ELLATRO.CANopenTestTool.Tests
{
	/// <summary>
	/// The real main window, shown, with the test playing the drive on the CAN adapter's UDP ports.
	/// </summary>
	public class Tool : IDisposable
	{
		public MainForm Form = new MainForm();
		private UdpClient drive;
		private IPEndPoint toolEndPoint;

		public Tool()
		{
			IPAddress host = IPAddress.Parse(ConfigurationManager.AppSettings["CanAdapterHost"]);
			drive = new UdpClient(new IPEndPoint(host, Convert.ToInt32(ConfigurationManager.AppSettings["CanAdapterPort"])));
			toolEndPoint = new IPEndPoint(host, Convert.ToInt32(ConfigurationManager.AppSettings["CanLocalPort"]));
			Form.Show();
			Application.DoEvents();
		}

		public T Get<T>(string name)
		{
			return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
		}

		public List<string> FramesOf(string button)
		{
			Frames();
			((Button)Find(Form, button)).PerformClick();
			return Frames();
		}

		/// <summary>
		/// The frames sent since the last call, as COB-ID and data bytes in hex.
		/// </summary>
		public List<string> Frames()
		{
			List<string> frames = new List<string>();
			while (drive.Available > 0)
			{
				IPEndPoint sender = null;
				byte[] datagram = drive.Receive(ref sender);
				frames.Add((datagram[0] | datagram[1] << 8).ToString("X3") + " " + BitConverter.ToString(datagram, 3, datagram[2]));
			}
			return frames;
		}

		public void Choose(string partNumber)
		{
			ComboBox combo = Get<ComboBox>("driveModelComboBox");
			combo.SelectedIndex = combo.FindStringExact(partNumber);
		}

		/// <summary>
		/// Answers an SDO upload of the object, then lets the monitor run one tick.
		/// </summary>
		public void Monitor(params int[] answers)
		{
			for (int i = 0; i < answers.Length; i += 2)
			{
				byte[] datagram = new byte[] { 0x81, 0x05, 8, 0x43, (byte)answers[i], (byte)(answers[i] >> 8), 0, 0, 0, 0, 0 };
				BitConverter.GetBytes(answers[i + 1]).CopyTo(datagram, 7);
				drive.Send(datagram, datagram.Length, toolEndPoint);
			}
			Get<CheckBox>("monitorCheckBox").Checked = true;
			Frames();
			for (int i = 0; i < 200 && drive.Available == 0; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// The colours of a lamp list, one letter a lamp: S(ilver), G(reen), Y(ellow).
		/// </summary>
		public string Lamps(string list)
		{
			string lamps = string.Empty;
			foreach (Control lamp in Get<StatusList>(list).Controls)
			{
				lamps += lamp.BackColor.Name[0];
			}
			return lamps;
		}

		private static Control Find(Control parent, string text)
		{
			foreach (Control control in parent.Controls)
			{
				Control found = control is Button && control.Text == text ? control : Find(control, text);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public void Dispose()
		{
			Form.Close();
			drive.Close();
		}
	}
}
