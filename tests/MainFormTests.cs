/*
 * Drives MainForm through Tool and compares the frame texts from FramesOf and Frames with strings
 * built the way SdoFrame and InitSendMsg build frames for node 1. Other checks read the form's
 * private fields and controls by name through Get. The strings from Lamps use S, G and Y, the
 * first letters of StatusColor's Silver, Green and Yellow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid.Classic;
using ELLATRO.CANopenHelper;
using ELLATRO.CANopenTestTool.AppMain;
using ELLATRO.CANopenTestTool.Common;
using ELLATRO.WinControl;
using Xunit;

namespace ELLATRO.CANopenTestTool.Tests
{
	public class MainFormTests
	{
		private static string Sdo(int command, int index, int value)
		{
			// Builds "601 " and then hyphenated bytes: command, index low byte, index high byte,
			// sub-index 0 and the value little-endian; Sdo(0x2B, 0x6040, 6) is "601
			// 2B-40-60-00-06-00-00-00".
			return "601 " + BitConverter.ToString(new byte[] { (byte)command, (byte)index, (byte)(index >> 8), 0 }.Concat(BitConverter.GetBytes(value)).ToArray());
		}

		private static string Cw(int value)
		{
			return Sdo(0x2B, 0x6040, value);
		}

		private static string Mode(int mode)
		{
			return Sdo(0x2F, 0x6060, mode);
		}

		private static string[] Init(params string[] frames)
		{
			// The three frames that the start commands and jog buttons send first: NMT start of
			// node 1 as "000 01-01", then controlwords 6 and 7.
			return new string[] { "000 01-01", Cw(6), Cw(7) }.Concat(frames).ToArray();
		}

		// Each start/stop pair, its send-only twins and the frames both send.
		public static IEnumerable<object[]> StartStopPairs()
		{
			// The stop frames are the 0x10F halt, except controlword 6 for test stop and mode 0
			// followed by controlword 6 for motion stop.
			yield return new object[] { "J1 start", "Send J1 start", Init(Mode(1), Cw(0x0F), Cw(0x1F)), "J1 stop", "Send J1 stop", new string[] { Cw(0x10F) } };
			yield return new object[] { "Start test", "Send test start", Init(Mode(1), Sdo(0x23, 0x607A, 0), Cw(0x0F), Cw(0x1F)), "Stop test", "Send test stop", new string[] { Cw(6) } };
			yield return new object[] { "Start motion", "Send motion start", Init(Mode(1), Cw(0x0F)), "Stop motion", "Send motion stop", new string[] { Mode(0), Cw(6) } };
			yield return new object[] { "Home", "Send homing start", Init(Mode(6), Cw(0x0F), Cw(0x1F)), "Stop homing", "Send homing stop", new string[] { Cw(0x10F) } };
			yield return new object[] { "Start speed test", "Send speed start", Init(Mode(3), Cw(0x0F)), "Stop speed test", "Send speed stop", new string[] { Cw(0x10F) } };
		}

		[Fact]
		public void StartListsTheDriveModels()
		{
			using (Tool tool = new Tool())
			{
				Assert.True(tool.Form.Visible);
				Assert.Equal(5, tool.Get<ComboBox>("driveModelComboBox").Items.Count);
				// The first model read becomes the selection, so DL86T-C is the model the other
				// checks start from.
				Assert.Equal("DL86T-C", tool.Get<ComboBox>("driveModelComboBox").Text);
			}
		}

		[Fact]
		public void ChoosingADriveModelSetsItsLampsAndIndexes()
		{
			using (Tool tool = new Tool())
			{
				tool.Choose("DL110H-C");
				Assert.True(AppSettings.InputBit0IsIndex_YN);
				// DL110H-C's input list is 0-based and its output list 1-based.
				Assert.Equal(new int[] { 0, 1, 2, 3 }, tool.Get<List<int>>("inputBitIndexes"));
				Assert.Equal(new int[] { 1, 2, 3 }, tool.Get<List<int>>("outputBitIndexes"));
				Assert.Equal("SSSS", tool.Lamps("inputStatusList"));
				Assert.Equal("SSS", tool.Lamps("outputStatusList"));
				// The mirror list holds the same 16 status codes as statusLowList, and the 16th
				// alarm lamp takes its caption from the code table.
				Assert.Equal(16, tool.Get<StatusList>("statusLowMirrorList").Count);
				Assert.Equal("Safe torque off", tool.Get<StatusList>("fW0Luri3qE").Controls[15].Text);
				tool.Choose("DL86T-C");
				Assert.False(AppSettings.InputBit0IsIndex_YN);
				// Back on DL86T-C the flag is false again and two output lamps remain, so a model
				// change rebuilds the lists instead of appending to them.
				Assert.Equal("SS", tool.Lamps("outputStatusList"));
			}
		}

		[Fact]
		public void AddRowNumbersTheNewRow()
		{
			using (Tool tool = new Tool())
			{
				tool.FramesOf("Add row");
				tool.FramesOf("Add row");
				C1FlexGridClassic grid = tool.Get<C1FlexGridClassic>("dataGrid");
				// Rows counts the header row: two added rows give 3, and DataGridView row 1, the
				// second data row, shows the number 2.
				Assert.Equal(3, grid.Rows);
				Assert.Equal(2, ((DataGridView)grid).Rows[1].Cells[0].Value);
			}
		}

		[Theory]
		[MemberData(nameof(StartStopPairs))]
		public void StartAndStopSendTheirFrames(string start, string sendStart, string[] startFrames, string stop, string sendStop, string[] stopFrames)
		{
			using (Tool tool = new Tool())
			{
				Assert.Equal(startFrames, tool.FramesOf(start));
				Assert.Equal(stopFrames, tool.FramesOf(stop));
			}
		}

		[Theory]
		[MemberData(nameof(StartStopPairs))]
		public void SendOnlyTwinsSendTheSameFramesAndTrackTheFirstBatch(string start, string sendStart, string[] startFrames, string stop, string sendStop, string[] stopFrames)
		{
			using (Tool tool = new Tool())
			{
				Assert.Equal(startFrames, tool.FramesOf(sendStart));
				// After the send-only start the log holds three frames, the length of the Init
				// batch, whatever the length of the start batch.
				Assert.Equal(3, tool.Get<List<CanMessage>>("logEntries").Count);
				Assert.Equal(stopFrames, tool.FramesOf(sendStop));
				// After the stop, the grid's data rows equal those three plus every stop frame, so
				// all stop frames are tracked; DataGridView row 3 is the first stop frame, sent to
				// 601.
				Assert.Equal(3 + stopFrames.Length, tool.Get<C1FlexGridClassic>("messageGrid").Rows - 1);
				Assert.Equal("601", ((DataGridView)tool.Get<C1FlexGridClassic>("messageGrid")).Rows[3].Cells[1].Value);
				// The send-only twins leave the button states as they were.
				Assert.True(tool.Get<Button>("startButton").Enabled && tool.Get<Button>("startMotionButton").Enabled);
				Assert.False(tool.Get<Button>("stopButton").Enabled || tool.Get<Button>("stopMotionButton").Enabled);
			}
		}

		[Fact]
		public void JogButtonsAndTheirSendOnlyTwin()
		{
			using (Tool tool = new Tool())
			{
				// Jog + and Jog - differ only in the last controlword: 0x0F runs and 0x10F halts.
				Assert.Equal(Init(Mode(3), Cw(0x0F)), tool.FramesOf("Jog +"));
				Assert.Equal(Init(Mode(3), Cw(0x10F)), tool.FramesOf("Jog -"));
				Assert.Empty(tool.Get<List<CanMessage>>("logEntries"));
				Assert.Equal(Init(Mode(3), Cw(0x10F)), tool.FramesOf("Send jog"));
				Assert.Equal(3, tool.Get<List<CanMessage>>("logEntries").Count);
				// Called with forwardButton as sender, the handler sends the Jog + frames, so the
				// direction follows the sender.
				typeof(MainForm).GetMethod("SendJogRequests", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tool.Form, new object[] { tool.Get<Button>("forwardButton"), EventArgs.Empty });
				Assert.Equal(Init(Mode(3), Cw(0x0F)), tool.Frames());
			}
		}

		[Theory]
		[InlineData("Start test", "Stop test", "startButton", "stopButton", "decelerationEditor,accelerationEditor,velocityCountsPerSec,accelerationCountsPerSec")]
		[InlineData("Start motion", "Stop motion", "startMotionButton", "stopMotionButton", "profileSpeedInput,decelerationInput,accelerationInput")]
		public void RunningLocksItsInputsUntilStopped(string start, string stop, string startButton, string stopButton, string inputs)
		{
			using (Tool tool = new Tool())
			{
				tool.FramesOf(start);
				// While a run is active, the listed inputs and the start button are disabled and
				// the stop button is enabled; stopping reverses all three.
				Assert.All(inputs.Split(','), input => Assert.False(tool.Get<Control>(input).Enabled));
				Assert.False(tool.Get<Button>(startButton).Enabled);
				Assert.True(tool.Get<Button>(stopButton).Enabled);
				tool.FramesOf(stop);
				Assert.All(inputs.Split(','), input => Assert.True(tool.Get<Control>(input).Enabled));
				Assert.True(tool.Get<Button>(startButton).Enabled);
				Assert.False(tool.Get<Button>(stopButton).Enabled);
			}
		}

		[Fact]
		public void TargetVelocityIsScaledAndSignExtendedAndCountsAreRaw()
		{
			using (Tool tool = new Tool())
			{
				tool.Get<NumericEditor>("targetVelocityEditor").Value = 10;
				// 10 rps becomes 2400 counts, a factor of 240; -10 becomes -2400, sent as
				// A0-F6-FF-FF with the sign carried through all four bytes.
				Assert.Equal(new string[] { Sdo(0x23, 0x60FF, 2400) }, tool.FramesOf("Send velocity"));
				tool.Get<NumericEditor>("targetVelocityEditor").Value = -10;
				Assert.Equal(new string[] { Sdo(0x23, 0x60FF, -2400) }, tool.FramesOf("Send velocity"));
				tool.Get<NumericUpDown>("targetCountsPerSec").Value = -100000;
				// Counts go out unscaled.
				Assert.Equal(new string[] { Sdo(0x23, 0x60FF, -100000) }, tool.FramesOf("Send counts"));
			}
		}

		[Fact]
		public void ProfileValuesFollowTheArmVersion()
		{
			using (Tool tool = new Tool())
			{
				tool.Get<NumericEditor>("decelerationEditor").Value = 100;
				tool.Get<NumericEditor>("accelerationEditor").Value = 50;
				tool.Get<NumericUpDown>("velocityCountsPerSec").Value = 1000;
				tool.Get<NumericUpDown>("accelerationCountsPerSec").Value = 2000;
				// With the ARM flag false, 100 from decelerationEditor and 50 from
				// accelerationEditor go out as 600 and 300, six times each, and the
				// counts-per-second inputs are not used.
				Assert.Equal(new string[] { Sdo(0x23, 0x6083, 600) }, tool.FramesOf("Send 6083"));
				Assert.Equal(new string[] { Sdo(0x23, 0x6084, 300) }, tool.FramesOf("Send 6084"));
				// The flag is static and shared by every check in the process, so finally sets it
				// back to false even when an assertion fails; while it is set, the
				// counts-per-second inputs go out raw.
				AppSettings.ARMVersionIs300AOrLater = true;
				try
				{
					Assert.Equal(new string[] { Sdo(0x23, 0x6083, 1000) }, tool.FramesOf("Send 6083"));
					Assert.Equal(new string[] { Sdo(0x23, 0x6084, 2000) }, tool.FramesOf("Send 6084"));
				}
				finally
				{
					AppSettings.ARMVersionIs300AOrLater = false;
				}
			}
		}

		[Fact]
		public void NodePositionAndProfileVelocityCarryTheNodeBytes()
		{
			using (Tool tool = new Tool())
			{
				tool.Get<NumericUpDown>("nodeIdInput").Value = 5;
				// The node frame is COB-ID 0x201 carrying the chosen node 5 and a zero byte.
				Assert.Equal(new string[] { "201 05-00" }, tool.FramesOf("Set node"));
				tool.Get<NumericUpDown>("positionInput").Value = 0x12345678;
				// 0x301 carries the node bytes and then the position little-endian: 0x12345678 as
				// 78-56-34-12 and -2 as FE-FF-FF-FF.
				Assert.Equal(new string[] { "301 05-00-78-56-34-12" }, tool.FramesOf("Send position"));
				tool.Get<NumericUpDown>("positionInput").Value = -2;
				Assert.Equal(new string[] { "301 05-00-FE-FF-FF-FF" }, tool.FramesOf("Send position"));
				tool.Get<NumericEditor>("profileVelocityEditor").Value = 5;
				// 5 rps becomes 1200 = 0x04B0, the same factor of 240, sent as B0-04 after the
				// node bytes on 0x401.
				Assert.Equal(new string[] { "401 05-00-B0-04" }, tool.FramesOf("Send profile velocity"));
			}
		}

		[Fact]
		public void OutputCommandIsSentAndDrawnOnTheOutputLamps()
		{
			using (Tool tool = new Tool())
			{
				tool.Get<NumericUpDown>("outputValueInput").Value = 5;
				// Output bits 5 (binary 101) go out as the single byte 05 on 0x501; after one
				// monitor tick, the default model's two output lamps read G then S.
				Assert.Equal(new string[] { "501 05" }, tool.FramesOf("Send outputs"));
				tool.Monitor();
				Assert.Equal("GS", tool.Lamps("outputStatusList"));
			}
		}

		[Fact]
		public void ClearButtonsEmptyTheTextsAndTheLog()
		{
			using (Tool tool = new Tool())
			{
				tool.FramesOf("Send J1 stop");
				tool.Get<TextBox>("statusTextBox").Text = "note";
				Assert.NotEmpty(tool.Get<TextBox>("messageTextBox").Text);
				tool.FramesOf("Clear status");
				tool.FramesOf("Clear messages");
				tool.FramesOf("Clear log");
				Assert.Empty(tool.Get<TextBox>("statusTextBox").Text);
				Assert.Empty(tool.Get<TextBox>("messageTextBox").Text);
				Assert.Empty(tool.Get<List<CanMessage>>("logEntries"));
				// After Clear log only the header row is left.
				Assert.Equal(1, tool.Get<C1FlexGridClassic>("messageGrid").Rows);
			}
		}

		[Fact]
		public void MonitoringPollsAtItsIntervalAndResetsWhenSwitchedOff()
		{
			using (Tool tool = new Tool())
			{
				tool.Get<NumericUpDown>("monitorIntervalNumeric").Value = 50;
				// The interval input sets the timer interval directly.
				Assert.Equal(50, tool.Get<Timer>("pollTimer").Interval);
				tool.Choose("CPD-Q5");
				tool.Monitor(0x1002, 1, 0x2002, 1, 0x6063, 7);
				// A tick sends the six upload requests, command 0x40 with value 0, in
				// polledObjects order.
				Assert.Equal(new int[] { 0x6041, 0x6063, 0x6064, 0x60FD, 0x1002, 0x2002 }.Select(index => Sdo(0x40, index, 0)), tool.Frames());
				// 0x1002 = 1 and 0x2002 = 1 light the bit-0 lamps green and yellow, and 0x6063 = 7
				// shows as 7.
				Assert.StartsWith("GS", tool.Lamps("statusLowList"));
				Assert.StartsWith("YS", tool.Lamps("statusHighList"));
				Assert.Equal("7", tool.Get<TextBox>("actualPositionText").Text);
				tool.Get<CheckBox>("monitorCheckBox").Checked = false;
				// Unchecking Monitor stops the timer, clears the four value texts and turns the
				// lamps back to silver.
				Assert.False(tool.Get<Timer>("pollTimer").Enabled);
				Assert.All(new string[] { "statusWordText", "actualPositionText", "positionText", "inputBitsText" }, text => Assert.Empty(tool.Get<TextBox>(text).Text));
				Assert.DoesNotContain('G', tool.Lamps("statusLowList"));
				Assert.DoesNotContain('Y', tool.Lamps("fW0Luri3qE"));
			}
		}

		[Fact]
		public void MonitorShowsTheDriveAnswersInTheTextFieldsOfCpdModelsOnly()
		{
			using (Tool tool = new Tool())
			{
				int[] answers = new int[] { 0x6041, 0x1237, 0x6063, 1234, 0x6064, -5, 0x60FD, 10 };
				tool.Monitor(answers);
				// With the default DL86T-C the answers fill no text field; they show only after
				// CPD-Q5 is chosen.
				Assert.Empty(tool.Get<TextBox>("statusWordText").Text);
				tool.Choose("CPD-Q5");
				tool.Monitor(answers);
				// 0x6041 = 0x1237 shows as hex 1237, 0x6063 in decimal, 0x6064 as a double with
				// two decimals, and 0x60FD = 10 as the eight binary digits 00001010.
				Assert.Equal("1237", tool.Get<TextBox>("statusWordText").Text);
				Assert.Equal("1234", tool.Get<TextBox>("actualPositionText").Text);
				Assert.Equal((-5.0).ToString("F2"), tool.Get<TextBox>("positionText").Text);
				Assert.Equal("00001010", tool.Get<TextBox>("inputBitsText").Text);
			}
		}

		[Theory]
		[InlineData("DL86T-C")]
		[InlineData("DL110H-C")]
		public void InputLampsAreActiveLowForZeroAndOneBasedIndexes(string partNumber)
		{
			using (Tool tool = new Tool())
			{
				tool.Choose(partNumber);
				tool.Monitor(0x60FD, 1);
				// With input bit 0 set, the first lamp is silver and the lamps for clear bits are
				// green, both for DL86T-C's 1-based list 1,2,3,4 and for DL110H-C's 0-based list
				// 0,1,2,3.
				Assert.Equal("SGGG", tool.Lamps("inputStatusList"));
			}
		}

		[Fact]
		public void AShortIndexListEndsTheTickBeforeTheOtherLamps()
		{
			using (Tool tool = new Tool())
			{
				tool.Get<NumericUpDown>("outputValueInput").Value = 1;
				tool.FramesOf("Send outputs");
				tool.Choose("DL86T-C2");
				tool.Monitor(0x60FD, 1, 0x1002, 1);
				// With DL86T-C2's short index list only part of the input lamps change, and the
				// output and status lamps stay silver although output bit 0 and status bit 0 are
				// set.
				Assert.Equal("SGSS", tool.Lamps("inputStatusList"));
				Assert.Equal("SS", tool.Lamps("outputStatusList"));
				Assert.DoesNotContain('G', tool.Lamps("statusLowList"));
			}
		}

		[Theory]
		[InlineData("DL86T-C")]
		[InlineData("DL110H-C")]
		[InlineData("DL110S-C")]
		[InlineData("CPD-Q5")]
		public void AlarmLampsShowTheAlarmWordForEverySeries(string partNumber)
		{
			using (Tool tool = new Tool())
			{
				tool.Choose(partNumber);
				tool.Monitor(0x2002, 0xA5A5);
				// 0xA5A5 is 1010 0101 1010 0101; read from bit 0 up, each byte gives Y S Y S S Y S
				// Y, the same in both alarm lists for every series tested.
				Assert.Equal("YSYSSYSYYSYSSYSY", tool.Lamps("statusHighList"));
				Assert.Equal("YSYSSYSYYSYSSYSY", tool.Lamps("fW0Luri3qE"));
			}
		}
	}
}
