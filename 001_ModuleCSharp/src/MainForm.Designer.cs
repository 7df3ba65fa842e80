using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid.Classic;
using ELLATRO.WinControl;

namespace ELLATRO.CANopenTestTool.AppMain
{
	public partial class MainForm
	{
		private ComboBox driveModelComboBox;
		private NumericUpDown nodeIdInput;
		private CheckBox monitorCheckBox;
		private NumericUpDown monitorIntervalNumeric;
		private Timer pollTimer;
		private Button forwardButton;
		private Button reverseButton;
		private Button startButton;
		private Button stopButton;
		private Button pauseButton;
		private Button homeButton;
		private NumericEditor decelerationEditor;
		private NumericUpDown velocityCountsPerSec;
		private NumericEditor accelerationEditor;
		private NumericUpDown accelerationCountsPerSec;
		private Button startMotionButton;
		private Button stopMotionButton;
		private Button quickStopButton;
		private Button clearFaultButton;
		private NumericUpDown profileSpeedInput;
		private NumericUpDown decelerationInput;
		private NumericUpDown accelerationInput;
		private NumericUpDown positionInput;
		private NumericEditor targetVelocityEditor;
		private NumericUpDown targetCountsPerSec;
		private NumericEditor profileVelocityEditor;
		private NumericUpDown outputValueInput;
		private TextBox statusWordText;
		private TextBox actualPositionText;
		private TextBox positionText;
		private TextBox inputBitsText;
		private StatusList inputStatusList;
		private StatusList outputStatusList;
		private StatusList statusLowList;
		private StatusList statusLowMirrorList;
		private StatusList statusHighList;
		private StatusList fW0Luri3qE;
		private C1FlexGridClassic dataGrid;
		private TextBox statusTextBox;
		private TextBox messageTextBox;
		private C1FlexGridClassic messageGrid;

		private void InitializeComponent()
		{
			Text = "CANopen drive test tool";
			ClientSize = new Size(1280, 900);
			Load += new EventHandler(OnFormLoad);
			FormClosed += new FormClosedEventHandler(OnFormClosed);
			FlowLayoutPanel mainPanel = new FlowLayoutPanel();
			mainPanel.Dock = DockStyle.Fill;
			mainPanel.AutoScroll = true;
			Controls.Add(mainPanel);

			FlowLayoutPanel panel = AddGroup(mainPanel, "Drive");
			driveModelComboBox = AddInput(panel, "Drive model", new ComboBox());
			driveModelComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			driveModelComboBox.SelectedIndexChanged += new EventHandler(OnDriveModelChanged);
			nodeIdInput = AddInput(panel, "Node ID", NewNumeric(1, 127));
			AddButton(panel, "Set node", new EventHandler(SendNodeId));
			monitorCheckBox = AddInput(panel, "", new CheckBox());
			monitorCheckBox.Text = "Monitor";
			monitorCheckBox.CheckedChanged += new EventHandler(TogglePolling);
			monitorIntervalNumeric = AddInput(panel, "Interval (ms)", NewNumeric(1, 10000));
			monitorIntervalNumeric.Value = 100;
			monitorIntervalNumeric.ValueChanged += new EventHandler(ApplyPollInterval);
			pollTimer = new Timer();
			pollTimer.Interval = 100;
			pollTimer.Tick += new EventHandler(PollDrive);
			pollTimer.Tick += new EventHandler(OnPollTimerTick);

			panel = AddGroup(mainPanel, "J1 position and jog");
			AddButton(panel, "J1 start", new EventHandler(StartPolling));
			AddButton(panel, "J1 stop", new EventHandler(StopPolling));
			forwardButton = AddButton(panel, "Jog +", new EventHandler(StartJog));
			reverseButton = AddButton(panel, "Jog -", new EventHandler(StartJog));

			panel = AddGroup(mainPanel, "Test");
			startButton = AddButton(panel, "Start test", new EventHandler(OnTestStarted));
			stopButton = AddButton(panel, "Stop test", new EventHandler(OnTestStopped));
			stopButton.Enabled = false;
			pauseButton = AddButton(panel, "Pause", null);
			homeButton = AddButton(panel, "Home", new EventHandler(OnHomingStarted));
			AddButton(panel, "Stop homing", new EventHandler(OnHomingStopped));
			decelerationEditor = AddInput(panel, "Deceleration", new NumericEditor());
			velocityCountsPerSec = AddInput(panel, "Velocity (counts/s)", NewNumeric(0, int.MaxValue));
			AddButton(panel, "Send 6083", new EventHandler(SendVelocityProfile));
			accelerationEditor = AddInput(panel, "Acceleration", new NumericEditor());
			accelerationCountsPerSec = AddInput(panel, "Acceleration (counts/s)", NewNumeric(0, int.MaxValue));
			AddButton(panel, "Send 6084", new EventHandler(SendAccelerationProfile));

			panel = AddGroup(mainPanel, "Profile position");
			startMotionButton = AddButton(panel, "Start motion", new EventHandler(OnMotionStarted));
			stopMotionButton = AddButton(panel, "Stop motion", new EventHandler(OnMotionStopped));
			stopMotionButton.Enabled = false;
			quickStopButton = AddButton(panel, "Quick stop", null);
			clearFaultButton = AddButton(panel, "Clear fault", null);
			profileSpeedInput = AddInput(panel, "Speed", NewNumeric(0, 100000));
			decelerationInput = AddInput(panel, "Deceleration", NewNumeric(0, 100000));
			accelerationInput = AddInput(panel, "Acceleration", NewNumeric(0, 100000));
			positionInput = AddInput(panel, "Position", NewNumeric(int.MinValue, int.MaxValue));
			AddButton(panel, "Send position", new EventHandler(SendPositionCommand));

			panel = AddGroup(mainPanel, "Velocity");
			AddButton(panel, "Start speed test", new EventHandler(OnSpeedTestStarted));
			AddButton(panel, "Stop speed test", new EventHandler(OnSpeedTestStopped));
			targetVelocityEditor = AddInput(panel, "Target velocity (rps)", new NumericEditor());
			AddButton(panel, "Send velocity", new EventHandler(SendTargetVelocity));
			targetCountsPerSec = AddInput(panel, "Target (counts/s)", NewNumeric(int.MinValue, int.MaxValue));
			AddButton(panel, "Send counts", new EventHandler(SendTargetCounts));
			profileVelocityEditor = AddInput(panel, "Profile velocity (rps)", new NumericEditor());
			AddButton(panel, "Send profile velocity", new EventHandler(SendProfileVelocity));
			outputValueInput = AddInput(panel, "Output bits", NewNumeric(0, 255));
			AddButton(panel, "Send outputs", new EventHandler(SendOutputCommand));

			panel = AddGroup(mainPanel, "Send only");
			AddButton(panel, "Send J1 start", new EventHandler(SendPollingRequests));
			AddButton(panel, "Send J1 stop", new EventHandler(SendStopPollingRequests));
			AddButton(panel, "Send jog", new EventHandler(SendJogRequests));
			AddButton(panel, "Send test start", new EventHandler(SendTestStartRequests));
			AddButton(panel, "Send test stop", new EventHandler(SendTestStopRequests));
			AddButton(panel, "Send motion start", new EventHandler(SendMotionStartRequests));
			AddButton(panel, "Send motion stop", new EventHandler(SendMotionStopRequests));
			AddButton(panel, "Send homing start", new EventHandler(SendHomingStartRequests));
			AddButton(panel, "Send homing stop", new EventHandler(SendHomingStopRequests));
			AddButton(panel, "Send speed start", new EventHandler(SendSpeedTestStartRequests));
			AddButton(panel, "Send speed stop", new EventHandler(SendSpeedTestStopRequests));

			panel = AddGroup(mainPanel, "Monitor");
			statusWordText = AddInput(panel, "Status word", new TextBox());
			actualPositionText = AddInput(panel, "Position (6063)", new TextBox());
			positionText = AddInput(panel, "Position (6064)", new TextBox());
			inputBitsText = AddInput(panel, "Inputs (60FD)", new TextBox());
			inputStatusList = AddInput(panel, "Inputs", new StatusList());
			outputStatusList = AddInput(panel, "Outputs", new StatusList());
			statusLowList = AddInput(panel, "Status", new StatusList());
			statusLowMirrorList = AddInput(panel, "Status", new StatusList());
			statusHighList = AddInput(panel, "Alarms", new StatusList());
			fW0Luri3qE = AddInput(panel, "Alarms", new StatusList());
			foreach (StatusList list in LampLists())
			{
				list.AutoSize = true;
				list.MaximumSize = new Size(480, 0);
				panel.SetFlowBreak(list, true);
			}

			panel = AddGroup(mainPanel, "Grid");
			dataGrid = AddInput(panel, "", new C1FlexGridClassic());
			dataGrid.Columns.Add("No", "No.");
			dataGrid.Columns.Add("Value", "Value");
			AddButton(panel, "Add row", new EventHandler(AddGridRow));

			panel = AddGroup(mainPanel, "Messages");
			statusTextBox = AddInput(panel, "", new TextBox());
			AddButton(panel, "Clear status", new EventHandler(ClearStatusText));
			messageTextBox = AddInput(panel, "", new TextBox());
			AddButton(panel, "Clear messages", new EventHandler(ClearMessageText));
			messageGrid = AddInput(panel, "", new C1FlexGridClassic());
			messageGrid.Columns.Add("No", "No.");
			messageGrid.Columns.Add("CobId", "COB-ID");
			messageGrid.Columns.Add("Data", "Data");
			AddButton(panel, "Clear log", new EventHandler(ClearLog));
			foreach (TextBox textBox in new TextBox[] { statusTextBox, messageTextBox })
			{
				textBox.Multiline = true;
				textBox.ScrollBars = ScrollBars.Vertical;
				textBox.Size = new Size(400, 120);
			}
			messageGrid.Width = 400;
		}

		private FlowLayoutPanel AddGroup(FlowLayoutPanel mainPanel, string caption)
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.AutoSize = true;
			panel.MaximumSize = new Size(620, 0);
			panel.BorderStyle = BorderStyle.FixedSingle;
			Label label = new Label();
			label.Text = caption;
			label.AutoSize = true;
			label.Font = new Font(Font, FontStyle.Bold);
			panel.Controls.Add(label);
			panel.SetFlowBreak(label, true);
			mainPanel.Controls.Add(panel);
			return panel;
		}

		private T AddInput<T>(FlowLayoutPanel panel, string caption, T input) where T : Control
		{
			if (caption.Length > 0)
			{
				Label label = new Label();
				label.Text = caption;
				label.AutoSize = true;
				panel.Controls.Add(label);
			}
			panel.Controls.Add(input);
			return input;
		}

		private Button AddButton(FlowLayoutPanel panel, string text, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.AutoSize = true;
			if (click != null)
			{
				button.Click += click;
			}
			panel.Controls.Add(button);
			return button;
		}

		private NumericUpDown NewNumeric(decimal minimum, decimal maximum)
		{
			NumericUpDown numeric = new NumericUpDown();
			numeric.Minimum = minimum;
			numeric.Maximum = maximum;
			return numeric;
		}
	}
}
