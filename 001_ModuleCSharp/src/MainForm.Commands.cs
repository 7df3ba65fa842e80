/*
 * Builds and sends the CANopen frames behind the form's commands, and reads the drive's answers
 * for the monitor. The Send… builders return lists of SdoFrame frames addressed to COB-ID 0x600
 * plus nodeId; AddSendCanMsg passes each frame to ExecuteCommand, which sends it on canHelper and
 * echoes it to messageTextBox, or only notes it in statusTextBox when no adapter session is open.
 * OnFormLoad sets up canHelper, the status codes and the drive models, and choosing a model in
 * OnDriveModelChanged rebuilds the six lamp lists. On each pollTimer tick, PollDrive stores
 * answers in shared fields and asks for the polled objects again.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using C1.Win.C1FlexGrid.Classic;
using ELLATRO.CANopenHelper;
using ELLATRO.CANopenTestTool.Common;
using ELLATRO.CANopenTestTool.DAL;
using ELLATRO.CANopenTestTool.Model;
using ELLATRO.WinControl;

namespace ELLATRO.CANopenTestTool.AppMain
{
	public partial class MainForm
	{
		// The objects that the monitor reads from the drive on every tick.
		private static readonly int[] polledObjects = new int[] { 0x6041, 0x6063, 0x6064, 0x60FD, 0x1002, 0x2002 };

		/// <summary>
		/// Node number from App.config's NodeId; a missing key gives 0 through Convert.ToInt32. It
		/// sets the SDO request COB-ID (0x600 + nodeId, so 0x601 for node 1), the expected answer
		/// COB-ID (0x580 + nodeId) and the node byte of the NMT frame.
		/// </summary>
		private int nodeId = Convert.ToInt32(ConfigurationManager.AppSettings["NodeId"]);
		private int bitMask;
		/// <summary>
		/// Frames sent with tracking, in send order; each one also gets a row in messageGrid.
		/// </summary>
		private List<CanMessage> logEntries = new List<CanMessage>();
		private CanHelper canHelper;
		/// <summary>
		/// All CANopen status and alarm codes; OnDriveModelChanged picks those whose type matches
		/// the chosen model. Never null once OnFormLoad has run.
		/// </summary>
		private List<StatusAndAlarmCodeInfo> statusCodes;
		private DriveModelsInfo driveModel;
		private string driveModelCode;
		/// <summary>
		/// Latest values from the drive's SDO answers, written by PollDrive and zeroed by
		/// ResetCounters; statusLowBits and statusHighBits come from objects 0x1002 and 0x2002.
		/// </summary>
		private int statusWord;
		private int actualPosition;
		private double actualPosition2;
		private uint inputBits;
		private uint statusLowBits;
		private uint statusHighBits;
		private List<int> inputBitIndexes = new List<int>();
		private List<int> outputBitIndexes = new List<int>();
		private bool isMotionActive;
		private bool isSpeedTestRunning;
		private bool isSessionActive;
		private bool isUpdatingStatus;
		private bool monitorEnabled;
		private int pollIntervalMs = 100;

		public MainForm()
		{
			// Creates every control and hooks OnFormLoad, OnFormClosed, OnDriveModelChanged and
			// PollDrive, so the fields these handlers use exist before Load fires.
			InitializeComponent();
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			// The codes are read first: filling the combo chooses its first drive model.
			StatusAndAlarmCode codes = new StatusAndAlarmCode();
			statusCodes = codes.GetStatusAndAlarmCodeList("SupportCANopen_YN = True");
			// When the read fails, the error goes to the status box and an empty list takes its
			// place, so the loop over statusCodes in OnDriveModelChanged still runs when the combo
			// is filled.
			if (statusCodes == null)
			{
				statusTextBox.AppendText(codes.ErrorMessage + Environment.NewLine);
				statusCodes = new List<StatusAndAlarmCodeInfo>();
			}
			DriveModels driveModels = new DriveModels();
			List<DriveModelsInfo> models = driveModels.GetDriveModelsList();
			if (models == null)
			{
				statusTextBox.AppendText(driveModels.ErrorMessage + Environment.NewLine);
			}
			else
			{
				driveModelComboBox.DisplayMember = "PartNumber_TX";
				// Setting DataSource selects the first model and raises OnDriveModelChanged; if
				// models is null, the combo stays empty and driveModel stays null.
				driveModelComboBox.DataSource = models;
			}
			canHelper = new CanHelper();
			// The session flag gates sending: when Open fails, ExecuteCommand only logs the frame
			// and PollDrive returns at once.
			isSessionActive = canHelper.Open(ConfigurationManager.AppSettings["CanAdapterHost"], Convert.ToInt32(ConfigurationManager.AppSettings["CanAdapterPort"]), Convert.ToInt32(ConfigurationManager.AppSettings["CanLocalPort"]));
			if (!isSessionActive)
			{
				statusTextBox.AppendText("The CAN adapter could not be opened." + Environment.NewLine);
			}
		}

		private void OnFormClosed(object sender, EventArgs e)
		{
			// The timer stops before the adapter closes, so no later tick sends on a closed
			// socket.
			pollTimer.Enabled = false;
			if (isSessionActive)
			{
				canHelper.Close();
			}
		}

		private void OnDriveModelChanged(object sender, EventArgs e)
		{
			driveModel = (DriveModelsInfo)driveModelComboBox.SelectedItem;
			// Null when the combo has no item, for example when no models were read.
			if (driveModel == null)
			{
				return;
			}
			driveModelCode = driveModel.PartNumber_TX;
			// The flag goes into the static AppSettings and stays there until another model is
			// chosen.
			AppSettings.InputBit0IsIndex_YN = driveModel.InputBit0IsIndex_YN;
			inputBitIndexes = ParseIndexes(driveModel.InputIndexArray_CD);
			outputBitIndexes = ParseIndexes(driveModel.OutputIndexArray_CD);
			// All six lists are cleared before they are refilled, so switching models replaces the
			// lamps instead of adding to them.
			foreach (StatusList list in LampLists())
			{
				list.Controls.Clear();
			}
			// Input lamps get values 0 to InputCount_NR - 1 and captions from IN1; a count of 4
			// gives IN1 to IN4 with values 0 to 3.
			for (int i = 0; i < driveModel.InputCount_NR; i++)
			{
				inputStatusList.AddStatus(i, "IN" + (i + 1));
			}
			for (int i = 0; i < driveModel.OutputCount_NR; i++)
			{
				outputStatusList.AddStatus(i, "OUT" + (i + 1));
			}
			// Each lamp's value is the code's bit number, which SetStatusByValue later matches; a
			// code whose type equals both the status type and the alarm type lands in all four
			// lists.
			foreach (StatusAndAlarmCodeInfo code in statusCodes)
			{
				if (code.Type_CD == driveModel.StatusCodeType_CD)
				{
					statusLowList.AddStatus(code.Bit_NR, code.Name_TX);
					statusLowMirrorList.AddStatus(code.Bit_NR, code.Name_TX);
				}
				if (code.Type_CD == driveModel.AlarmCodeType_CD)
				{
					statusHighList.AddStatus(code.Bit_NR, code.Name_TX);
					fW0Luri3qE.AddStatus(code.Bit_NR, code.Name_TX);
				}
			}
		}

		/// <summary>
		/// Turns a comma-separated list into numbers and skips empty entries: "1,,3" gives [1, 3]
		/// and "" gives an empty list. A null string or an entry that is not a number throws.
		/// </summary>
		private static List<int> ParseIndexes(string indexArray)
		{
			List<int> indexes = new List<int>();
			foreach (string index in indexArray.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				indexes.Add(Convert.ToInt32(index));
			}
			return indexes;
		}

		/// <summary>
		/// The six lamp lists in one fixed order, used to clear, reset and lay them out together.
		/// </summary>
		private StatusList[] LampLists()
		{
			return new StatusList[] { inputStatusList, outputStatusList, statusLowList, statusLowMirrorList, statusHighList, fW0Luri3qE };
		}

		/// <summary>
		/// Gives the COB-ID as at least three hex digits, then the first DataLen data bytes
		/// separated by spaces; 0x601 with 2B 40 60 00 06 00 00 00 gives "601 2B 40 60 00 06 00 00
		/// 00".
		/// </summary>
		private static string FrameText(CanMessage canMessage)
		{
			return canMessage.ID.ToString("X3") + " " + BitConverter.ToString(canMessage.Data, 0, (int)canMessage.DataLen).Replace('-', ' ');
		}

		private void ExecuteCommand(CanMessage canMessage)
		{
			// Without an adapter session the frame is not sent, only written to the status box.
			if (!isSessionActive)
			{
				statusTextBox.AppendText("No CAN adapter: " + FrameText(canMessage) + Environment.NewLine);
				return;
			}
			canHelper.Send(canMessage);
			messageTextBox.AppendText(FrameText(canMessage) + Environment.NewLine);
		}

		private void ExecuteCommand(int cobid, uint len, uint remoteFlag, byte[] data)
		{
			ExecuteCommand(new CanMessage(cobid, len, remoteFlag, data, 0u));
		}

		/// <summary>
		/// Sends the frames in order. With bastrack each frame is also kept in the message log.
		/// </summary>
		private void AddSendCanMsg(List<CanMessage> lst, bool bastrack = false)
		{
			foreach (CanMessage canMessage in lst)
			{
				ExecuteCommand(canMessage);
				if (bastrack)
				{
					logEntries.Add(canMessage);
					messageGrid.Rows++;
					// Rows counts the header row, so after the increment Rows - 1 is both the new
					// row's index and the 1-based number shown in column 0.
					int row = messageGrid.Rows - 1;
					messageGrid.set_Cell(CellPropertySettings.flexcpText, row, 0, row);
					messageGrid.set_Cell(CellPropertySettings.flexcpText, row, 1, canMessage.ID.ToString("X3"));
					// For a three-digit COB-ID such as 601, Substring(4) drops the ID and its
					// space and leaves only the data bytes.
					messageGrid.set_Cell(CellPropertySettings.flexcpText, row, 2, FrameText(canMessage).Substring(4));
				}
			}
		}

		/// <summary>
		/// Puts the value little-endian into bytes 4 to 7.
		/// </summary>
		private void FillInt32Bytes(byte[] dat, int value)
		{
			BitConverter.GetBytes(value).CopyTo(dat, 4);
		}

		/// <summary>
		/// An SDO frame to the node: command byte, object index, sub-index 0 and the value.
		/// </summary>
		private CanMessage SdoFrame(int command, int index, int value)
		{
			// Bytes 1 and 2 hold the index, low byte first, and byte 3, the sub-index, stays 0;
			// ControlWord(6) gives 2B 40 60 00 06 00 00 00.
			byte[] dat = new byte[8];
			dat[0] = (byte)command;
			dat[1] = (byte)index;
			dat[2] = (byte)(index >> 8);
			FillInt32Bytes(dat, value);
			// 1536 is 0x600, the SDO request COB-ID base, so node 1 gives 0x601.
			return new CanMessage(1536 + nodeId, 8u, 0u, dat, 0u);
		}

		private CanMessage ControlWord(int value)
		{
			// Command 0x2B is a two-byte expedited download to the controlword, object 0x6040.
			return SdoFrame(0x2B, 0x6040, value);
		}

		private CanMessage OperationMode(int mode)
		{
			// Command 0x2F writes one byte to modes of operation, object 0x6060; the modes used
			// here are 0, 1, 3 and 6.
			return SdoFrame(0x2F, 0x6060, mode);
		}

		/// <summary>
		/// The NMT frame (COB-ID 0, two bytes: command 1 and the node) starts the node; controlword
		/// 6 and then 7 step the CiA 402 state machine through shutdown and switch on.
		/// </summary>
		private List<CanMessage> InitSendMsg()
		{
			byte[] dat = new byte[8];
			dat[0] = 1;
			dat[1] = (byte)nodeId;
			return new List<CanMessage> { new CanMessage(0, 2u, 0u, dat, 0u), ControlWord(0x0006), ControlWord(0x0007) };
		}

		private List<CanMessage> SendControlWordCmdJ1Pos()
		{
			// Mode 1, then controlword 0x0F followed by 0x1F: bit 4 rises in the second word,
			// which starts the move.
			return new List<CanMessage> { OperationMode(1), ControlWord(0x000F), ControlWord(0x001F) };
		}

		private List<CanMessage> SendControlWordCmdJ1Stop()
		{
			// 0x010F keeps operation enabled with halt bit 8 set; the homing and profile velocity
			// stops reuse this frame.
			return new List<CanMessage> { ControlWord(0x010F) };
		}

		private List<CanMessage> SendControlWordHomingStop()
		{
			return SendControlWordCmdJ1Stop();
		}

		private List<CanMessage> SendControlWordProfileVelStop()
		{
			return SendControlWordCmdJ1Stop();
		}

		private List<CanMessage> SendControlWordCmdJogOnOff(bool on)
		{
			// Both directions first set mode 3; on sends 0x0F and off adds halt bit 8 as 0x010F.
			return new List<CanMessage> { OperationMode(3), ControlWord(on ? 0x000F : 0x010F) };
		}

		private List<CanMessage> SendControlWordJogCmdToZero()
		{
			// Between the mode and the two controlwords, target position 0x607A is set to 0 with a
			// four-byte download (0x23).
			return new List<CanMessage> { OperationMode(1), SdoFrame(0x23, 0x607A, 0), ControlWord(0x000F), ControlWord(0x001F) };
		}

		private List<CanMessage> SendControlWordCmdJogClose()
		{
			return new List<CanMessage> { ControlWord(0x0006) };
		}

		private List<CanMessage> SendControlWordOperModeIsProfilePos()
		{
			return new List<CanMessage> { OperationMode(1), ControlWord(0x000F) };
		}

		private List<CanMessage> SendControlWordOperModeIsNoOperMode()
		{
			// Mode 0 with controlword 6 takes the drive back to ready to switch on.
			return new List<CanMessage> { OperationMode(0), ControlWord(0x0006) };
		}

		private List<CanMessage> SendControlWordOperModeHoming()
		{
			return new List<CanMessage> { OperationMode(6), ControlWord(0x000F), ControlWord(0x001F) };
		}

		private List<CanMessage> SendControlWordOperModeIsProfileVel()
		{
			return new List<CanMessage> { OperationMode(3), ControlWord(0x000F) };
		}

		/// <summary>
		/// Stores the drive's SDO upload answers, then asks again for each polled object.
		/// </summary>
		private void PollDrive(object sender, EventArgs e)
		{
			if (!isSessionActive)
			{
				return;
			}
			// Answers come from COB-ID 0x580 + nodeId, and the top three bits 010 of byte 0 mark
			// an upload response, so download confirmations and other nodes' frames are skipped.
			foreach (CanMessage frame in canHelper.Receive())
			{
				if (frame.ID != 1408 + nodeId || (frame.Data[0] & 0xE0) != 0x40)
				{
					continue;
				}
				// The value is read as a signed 32-bit number from bytes 4 to 7, whatever size the
				// answer declares; the switch key is the index from bytes 1 and 2, so 41 60 gives
				// 0x6041.
				int value = BitConverter.ToInt32(frame.Data, 4);
				switch (frame.Data[1] | frame.Data[2] << 8)
				{
					case 0x6041:
						statusWord = value;
						break;
					case 0x6063:
						actualPosition = value;
						break;
					case 0x6064:
						actualPosition2 = value;
						break;
					case 0x60FD:
						inputBits = (uint)value;
						break;
					case 0x1002:
						statusLowBits = (uint)value;
						break;
					case 0x2002:
						statusHighBits = (uint)value;
						break;
				}
			}
			// New requests go out after the answers are read, so each tick stores the answers to
			// the previous tick's requests and the first tick only asks. They bypass
			// ExecuteCommand, so they are not echoed to messageTextBox.
			foreach (int index in polledObjects)
			{
				canHelper.Send(SdoFrame(0x40, index, 0));
			}
		}

		private void ResetCounters()
		{
			statusWord = 0;
			actualPosition = 0;
			actualPosition2 = 0;
			inputBits = 0;
			statusLowBits = 0;
			statusHighBits = 0;
			statusWordText.Clear();
			actualPositionText.Clear();
			positionText.Clear();
			inputBitsText.Clear();
		}

		private void ResetStatusIndicators()
		{
			foreach (StatusList list in LampLists())
			{
				// Only lamps with values 0 to 31 are reset; SetStatusByValue skips values that
				// have no lamp.
				for (int k = 0; k < 32; k++)
				{
					list.SetStatusByValue(k, StatusList.StatusColor.Silver);
				}
			}
		}
	}
}
