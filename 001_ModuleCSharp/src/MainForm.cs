/*
 * Builds and queues CAN messages for a motor drive from WinForms button and timer handlers, and
 * refreshes the drive's status panel on each poll tick. Most motion actions come in pairs: an
 * On/Start/Stop handler that also changes button enablement or a run flag, and a Send…Requests
 * twin that queues the same message lists with explicit bastrack values and touches no UI or flag.
 * Start actions queue the InitSendMsg list before the mode-specific list, and stop actions queue
 * only their stop list. The parameter senders pack values by hand into 8-byte buffers under a
 * COB-ID of a base plus nodeId. OnPollTimerTick reads shared fields (statusWord, inputBits,
 * bitMask, statusLowBits, statusHighBits) and colours the lamp lists from their bits.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid.Classic;
using MathNet.Numerics;
using ELLATRO.CANopenHelper;
using ELLATRO.CANopenTestTool.Common;
using ELLATRO.CANopenTestTool.Model;
using ELLATRO.WinControl;

namespace ELLATRO.CANopenTestTool.AppMain
{
	public partial class MainForm : BaseForm
	{
		/// <summary>
		/// 添加序号
		/// </summary>
		private void AddGridRow(object sender, EventArgs e)
		{
			// After the increment the new row's index is Rows - 1, and that index is written into
			// column 0; e.g. Rows 3 becomes 4 and row 3 shows "3".
			dataGrid.Rows++;
			dataGrid.set_Cell(CellPropertySettings.flexcpText, dataGrid.Rows - 1, 0, dataGrid.Rows - 1);
		}

		private void StartPolling(object sender, EventArgs e)
		{
			// isMotionActive is set before anything is queued, and the InitSendMsg list is queued
			// ahead of the position command list; both calls use AddSendCanMsg's default bastrack.
			isMotionActive = true;
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst);
			List<CanMessage> dataList = SendControlWordCmdJ1Pos();
			AddSendCanMsg(dataList);
		}

		private void SendPollingRequests(object sender, EventArgs e)
		{
			// Queues the same two lists as StartPolling but leaves isMotionActive alone; the first
			// list goes with bastrack true and the second with false, as in every paired
			// Send…Requests handler.
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst, bastrack: true);
			List<CanMessage> dataList = SendControlWordCmdJ1Pos();
			AddSendCanMsg(dataList, bastrack: false);
		}

		private void StopPolling(object sender, EventArgs e)
		{
			// Stopping queues no InitSendMsg list, only the stop command list.
			isMotionActive = false;
			List<CanMessage> dataList = SendControlWordCmdJ1Stop();
			AddSendCanMsg(dataList);
		}

		private void SendStopPollingRequests(object sender, EventArgs e)
		{
			List<CanMessage> dataList = SendControlWordCmdJ1Stop();
			AddSendCanMsg(dataList, bastrack: true);
		}

		private void StartJog(object sender, EventArgs e)
		{
			// The null check only covers a null sender; a non-null sender that is not a Button
			// makes this cast throw.
			Button button = (Button)sender;
			if (button == null)
			{
				return;
			}
			isMotionActive = true;
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst);
			List<CanMessage> dataList;
			if (button == forwardButton)
			{
				dataList = SendControlWordCmdJogOnOff(true);
			}
			else
			{
				dataList = SendControlWordCmdJogOnOff(false);
			}
			AddSendCanMsg(dataList);
		}

		private void SendJogRequests(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			if (button == null)
			{
				return;
			}
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst, bastrack: true);
			List<CanMessage> dataList;
			// As in StartJog, the forward button sends true and any other button sends false.
			if (button == forwardButton)
			{
				dataList = SendControlWordCmdJogOnOff(true);
			}
			else
			{
				dataList = SendControlWordCmdJogOnOff(false);
			}
			AddSendCanMsg(dataList, bastrack: false);
		}

		private void OnTestStarted(object sender, EventArgs e)
		{
			// While a test runs, start, pause and the four profile editors are locked and stop and
			// home are enabled; OnTestStopped reverses this except for homeButton, which stays
			// enabled in both states.
			startButton.Enabled = false;
			stopButton.Enabled = true;
			pauseButton.Enabled = false;
			homeButton.Enabled = true;
			decelerationEditor.Enabled = false;
			accelerationEditor.Enabled = false;
			velocityCountsPerSec.Enabled = false;
			accelerationCountsPerSec.Enabled = false;
			isMotionActive = true;
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst);
			List<CanMessage> dataList = SendControlWordJogCmdToZero();
			AddSendCanMsg(dataList);
		}

		private void SendTestStartRequests(object sender, EventArgs e)
		{
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst, bastrack: true);
			List<CanMessage> dataList = SendControlWordJogCmdToZero();
			AddSendCanMsg(dataList, bastrack: false);
		}

		private void OnTestStopped(object sender, EventArgs e)
		{
			startButton.Enabled = true;
			stopButton.Enabled = false;
			pauseButton.Enabled = true;
			homeButton.Enabled = true;
			decelerationEditor.Enabled = true;
			accelerationEditor.Enabled = true;
			velocityCountsPerSec.Enabled = true;
			accelerationCountsPerSec.Enabled = true;
			isMotionActive = false;
			List<CanMessage> dataList = SendControlWordCmdJogClose();
			AddSendCanMsg(dataList);
		}

		private void SendTestStopRequests(object sender, EventArgs e)
		{
			List<CanMessage> dataList = SendControlWordCmdJogClose();
			AddSendCanMsg(dataList, bastrack: true);
		}

		private void OnMotionStarted(object sender, EventArgs e)
		{
			// Same locking pattern as OnTestStarted, applied to the profile-position controls.
			startMotionButton.Enabled = false;
			stopMotionButton.Enabled = true;
			quickStopButton.Enabled = false;
			clearFaultButton.Enabled = true;
			profileSpeedInput.Enabled = false;
			decelerationInput.Enabled = false;
			accelerationInput.Enabled = false;
			isMotionActive = true;
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst);
			List<CanMessage> dataList = SendControlWordOperModeIsProfilePos();
			AddSendCanMsg(dataList);
		}

		private void SendMotionStartRequests(object sender, EventArgs e)
		{
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst, bastrack: true);
			List<CanMessage> dataList = SendControlWordOperModeIsProfilePos();
			AddSendCanMsg(dataList, bastrack: false);
		}

		private void OnMotionStopped(object sender, EventArgs e)
		{
			// The stop list is queued first; only afterwards are the controls re-enabled and
			// isMotionActive cleared.
			List<CanMessage> dataList = SendControlWordOperModeIsNoOperMode();
			AddSendCanMsg(dataList);
			startMotionButton.Enabled = true;
			stopMotionButton.Enabled = false;
			quickStopButton.Enabled = true;
			clearFaultButton.Enabled = true;
			profileSpeedInput.Enabled = true;
			decelerationInput.Enabled = true;
			accelerationInput.Enabled = true;
			isMotionActive = false;
		}

		private void SendMotionStopRequests(object sender, EventArgs e)
		{
			List<CanMessage> dataList = SendControlWordOperModeIsNoOperMode();
			AddSendCanMsg(dataList, bastrack: true);
		}

		private void OnHomingStarted(object sender, EventArgs e)
		{
			isMotionActive = true;
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst);
			List<CanMessage> dataList = SendControlWordOperModeHoming();
			AddSendCanMsg(dataList);
		}

		private void SendHomingStartRequests(object sender, EventArgs e)
		{
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst, bastrack: true);
			List<CanMessage> dataList = SendControlWordOperModeHoming();
			AddSendCanMsg(dataList, bastrack: false);
		}

		private void OnHomingStopped(object sender, EventArgs e)
		{
			List<CanMessage> dataList = SendControlWordHomingStop();
			AddSendCanMsg(dataList);
			isMotionActive = false;
		}

		private void SendHomingStopRequests(object sender, EventArgs e)
		{
			List<CanMessage> dataList = SendControlWordHomingStop();
			AddSendCanMsg(dataList, bastrack: true);
		}

		private void OnSpeedTestStarted(object sender, EventArgs e)
		{
			// The speed test keeps its own run flag, isSpeedTestRunning, and leaves isMotionActive
			// untouched.
			isSpeedTestRunning = true;
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst);
			List<CanMessage> dataList = SendControlWordOperModeIsProfileVel();
			AddSendCanMsg(dataList);
		}

		private void SendSpeedTestStartRequests(object sender, EventArgs e)
		{
			List<CanMessage> lst = InitSendMsg();
			AddSendCanMsg(lst, bastrack: true);
			List<CanMessage> dataList = SendControlWordOperModeIsProfileVel();
			AddSendCanMsg(dataList, bastrack: false);
		}

		private void OnSpeedTestStopped(object sender, EventArgs e)
		{
			List<CanMessage> dataList = SendControlWordProfileVelStop();
			AddSendCanMsg(dataList);
			isSpeedTestRunning = false;
		}

		private void SendSpeedTestStopRequests(object sender, EventArgs e)
		{
			List<CanMessage> dataList = SendControlWordProfileVelStop();
			AddSendCanMsg(dataList, bastrack: true);
		}

		private void SendTargetVelocity(object sender, EventArgs e)
		{
			// nodeId is added to a base of 1536 (0x600); e.g. nodeId 5 gives COB-ID 1541.
			int cobid = 1536 + nodeId;
			// Bytes 0–3 are sent as given; bytes 4–7 carry the value low byte first, so the 240 in
			// byte 4 is always overwritten below.
			byte[] dat = new byte[8]
			{
			35,
			255,
			96,
			0,
			240,
			0,
			0,
			0
			};
			// The editor value is scaled by 240 and rounded to an int by Convert.ToInt32; e.g. 2.5
			// gives 600.
			int velocity = Convert.ToInt32(targetVelocityEditor.Value * 240.0);
			// A negative value is stored as 65536 + velocity with bytes 6–7 set to 0xFF, giving
			// its 32-bit two's-complement form; e.g. -1.0 → -240 → 65296 → bytes 4–7 = 0x10, 0xFF,
			// 0xFF, 0xFF.
			if (targetVelocityEditor.Value < 0.0)
			{
				velocity = 65536 + velocity;
				dat[6] = byte.MaxValue;
				dat[7] = byte.MaxValue;
			}
			// For a positive value bytes 6–7 stay zero; e.g. 600 gives byte 4 = 88 and byte 5 = 2.
			dat[4] = (byte)(velocity % 256);
			dat[5] = (byte)(velocity / 256);
			ExecuteCommand(cobid, 8u, 0u, dat);
		}

		private void SendTargetCounts(object sender, EventArgs e)
		{
			int cobid = 1536 + nodeId;
			byte[] dat = new byte[8]
			{
			35,
			255,
			96,
			0,
			240,
			0,
			0,
			0
			};
			// Unlike SendTargetVelocity, the count value is sent unscaled and FillInt32Bytes
			// writes it into the template.
			int counts = Convert.ToInt32(targetCountsPerSec.Value);
			FillInt32Bytes(dat, counts);
			ExecuteCommand(cobid, 8u, 0u, dat);
		}

		private void SendVelocityProfile(object sender, EventArgs e)
		{
			int cobid = 1536 + nodeId;
			byte[] dat = new byte[8]
			{
			35,
			131,
			96,
			0,
			240,
			0,
			0,
			0
			};
			// The value source depends on AppSettings.ARMVersionIs300AOrLater: when false,
			// decelerationEditor's value times 6 is sent (100 → 600); when true,
			// velocityCountsPerSec is sent as is.
			int velocity = (!AppSettings.ARMVersionIs300AOrLater) ? Convert.ToInt32(decelerationEditor.Value * 6.0) : Convert.ToInt32(velocityCountsPerSec.Value);
			FillInt32Bytes(dat, velocity);
			ExecuteCommand(cobid, 8u, 0u, dat);
		}

		private void SendAccelerationProfile(object sender, EventArgs e)
		{
			int cobid = 1536 + nodeId;
			byte[] dat = new byte[8]
			{
			35,
			132,
			96,
			0,
			240,
			0,
			0,
			0
			};
			// Same version switch as the velocity profile: accelerationEditor times 6 when
			// ARMVersionIs300AOrLater is false, otherwise accelerationCountsPerSec unchanged.
			int acceleration = (!AppSettings.ARMVersionIs300AOrLater) ? Convert.ToInt32(accelerationEditor.Value * 6.0) : Convert.ToInt32(accelerationCountsPerSec.Value);
			FillInt32Bytes(dat, acceleration);
			ExecuteCommand(cobid, 8u, 0u, dat);
		}

		private void SendNodeId(object sender, EventArgs e)
		{
			// Base 512 (0x200) plus nodeId; the message carries two data bytes.
			int cobid = 512 + nodeId;
			byte[] sdodata = new byte[8];
			// The value is split low byte first; e.g. 300 gives bytes 44 and 1.
			int value = Convert.ToInt32(nodeIdInput.Value);
			sdodata[0] = (byte)(value % 256);
			sdodata[1] = (byte)(value / 256);
			CanMessage canMessage = new CanMessage(cobid, 2u, 0u, sdodata, 0u);
			ExecuteCommand(canMessage);
		}

		private void SendPositionCommand(object sender, EventArgs e)
		{
			// Base 768 (0x300) plus nodeId; six data bytes: the nodeIdInput value in bytes 0–1,
			// then the position from byte 2 on.
			int cobid = 768 + nodeId;
			byte[] sdodata = new byte[8];
			int value = Convert.ToInt32(nodeIdInput.Value);
			int position = Convert.ToInt32(positionInput.Value);
			if (position < 0)
			{
				position = (int)(4294967296L + position);
			}
			sdodata[0] = (byte)(value % 256);
			sdodata[1] = (byte)(value / 256);
			// Bytes 2 and 3 take the two lowest bytes of position; e.g. 1000 (0x3E8) gives 0xE8
			// and 0x03.
			sdodata[2] = (byte)(position & 0xFF);
			sdodata[3] = (byte)((position & 0xFF00) / 256);
			sdodata[4] = (byte)((position & 0xFF0000) / 65535);
			// Masking and converting to uint before the division keeps the top byte positive when
			// position's sign bit is set; e.g. -1 gives 255.
			sdodata[5] = (byte)((uint)(position & -16777216) / 16777216u);
			CanMessage canMessage = new CanMessage(cobid, 6u, 0u, sdodata, 0u);
			ExecuteCommand(canMessage);
		}

		private void SendProfileVelocity(object sender, EventArgs e)
		{
			// Base 1024 (0x400) plus nodeId; four data bytes: node value in bytes 0–1, scaled
			// velocity in bytes 2–3.
			int cobid = 1024 + nodeId;
			byte[] sdodata = new byte[8];
			int value = Convert.ToInt32(nodeIdInput.Value);
			int velocity = Convert.ToInt32(profileVelocityEditor.Value * 240.0);
			sdodata[0] = (byte)(value % 256);
			sdodata[1] = (byte)(value / 256);
			// Only the low 16 bits of velocity are sent, and masking yields their two's-complement
			// form for negatives; e.g. -1.0 → -240 → bytes 0x10, 0xFF.
			sdodata[2] = (byte)(velocity & 0xFF);
			sdodata[3] = (byte)((velocity & 0xFF00) / 256);
			CanMessage canMessage = new CanMessage(cobid, 4u, 0u, sdodata, 0u);
			ExecuteCommand(canMessage);
		}

		private void SendOutputCommand(object sender, EventArgs e)
		{
			// Base 1280 (0x500) plus nodeId, one data byte.
			int cobid = 1280 + nodeId;
			byte[] sdodata = new byte[8];
			// bitMask is kept in a field because OnPollTimerTick reads it to colour the output
			// lamps; Convert.ToByte throws OverflowException for values outside 0–255.
			bitMask = Convert.ToByte(outputValueInput.Value);
			sdodata[0] = (byte)bitMask;
			CanMessage canMessage = new CanMessage(cobid, 1u, 0u, sdodata, 0u);
			ExecuteCommand(canMessage);
		}

		private void ClearStatusText(object sender, EventArgs e)
		{
			statusTextBox.Clear();
		}

		private void ClearMessageText(object sender, EventArgs e)
		{
			messageTextBox.Clear();
		}

		private void ClearLog(object sender, EventArgs e)
		{
			logEntries.Clear();
			// Setting Rows to 1 drops every row except row 0.
			messageGrid.Rows = 1;
		}

		private void ApplyPollInterval(object sender, EventArgs e)
		{
			// pollIntervalMs is read back from the timer after the assignment so the two always
			// hold the same value.
			pollTimer.Interval = Convert.ToInt32(monitorIntervalNumeric.Value);
			pollIntervalMs = pollTimer.Interval;
		}

		private void TogglePolling(object sender, EventArgs e)
		{
			pollTimer.Enabled = monitorCheckBox.Checked;
			monitorEnabled = monitorCheckBox.Checked;
			// Turning monitoring off also clears the counters and the status lamps, so stale
			// values do not stay on screen.
			if (!monitorCheckBox.Checked)
			{
				ResetCounters();
				ResetStatusIndicators();
			}
		}

		/// <summary>
		/// 刷新读取驱动器的参数
		/// </summary>
		private void OnPollTimerTick(object sender, EventArgs e)
		{
			// Nothing is refreshed unless monitoring is checked, canHelper exists and a session is
			// active.
			if (!monitorCheckBox.Checked || canHelper == null || !isSessionActive)
			{
				return;
			}
			// isUpdatingStatus stays true while the controls are being rewritten and is cleared
			// only at the end of a full pass.
			isUpdatingStatus = true;
			// For CPD drives the raw values are shown as text: statusWord as 4 hex digits (0x237 →
			// "0237"), inputBits as 8 binary digits (5 → "00000101") and actualPosition2 with two
			// decimals.
			if (driveModelCode.StartsWith("CPD"))
			{
				statusWordText.Text = Convert.ToString(statusWord, 16).PadLeft(4, '0');
				actualPositionText.Text = Convert.ToString(actualPosition);
				positionText.Text = string.Format("{0:F2}", actualPosition2);
				inputBitsText.Text = Convert.ToString(inputBits, 2).PadLeft(8, '0');
			}
			for (int i = 0; i < inputStatusList.Count; i++)
			{
				// When the index list is shorter than the lamp list, this return ends the whole
				// tick, so none of the sections below run on that pass.
				if (i >= inputBitIndexes.Count)
				{
					return;
				}
				int mask;
				// With InputBit0IsIndex_YN false the configured index is lowered by one before
				// being passed to Fn.IntPow2.
				if (AppSettings.InputBit0IsIndex_YN)
				{
					mask = Fn.IntPow2(inputBitIndexes[i]);
				}
				else
				{
					mask = Fn.IntPow2(inputBitIndexes[i] - 1);
				}
				// Input lamps are inverted relative to output lamps: silver when every bit of the
				// mask is set in inputBits, green otherwise.
				if ((inputBits & mask) == mask)
				{
					inputStatusList.SetStatusByValue(i, StatusList.StatusColor.Silver);
				}
				else
				{
					inputStatusList.SetStatusByValue(i, StatusList.StatusColor.Green);
				}
			}
			for (int j = 0; j < outputStatusList.Count; j++)
			{
				if (j >= outputBitIndexes.Count)
				{
					return;
				}
				// Output indexes are always lowered by one, whatever InputBit0IsIndex_YN says, and
				// are tested against bitMask from SendOutputCommand.
				int mask = Fn.IntPow2(outputBitIndexes[j] - 1);
				if ((bitMask & mask) == mask)
				{
					outputStatusList.SetStatusByValue(j, StatusList.StatusColor.Green);
				}
				else
				{
					outputStatusList.SetStatusByValue(j, StatusList.StatusColor.Silver);
				}
			}
			uint bit = 1u;
			// Each of the 32 bits of statusLowBits and statusHighBits is mirrored to two lamp
			// lists. bit walks 1, 2, 4 … 2^31.
			for (int k = 0; k < 32; k++)
			{
				if ((statusLowBits & bit) == bit)
				{
					statusLowList.SetStatusByValue(k, StatusList.StatusColor.Green);
					statusLowMirrorList.SetStatusByValue(k, StatusList.StatusColor.Green);
				}
				else
				{
					statusLowList.SetStatusByValue(k, StatusList.StatusColor.Silver);
					statusLowMirrorList.SetStatusByValue(k, StatusList.StatusColor.Silver);
				}
				if ((statusHighBits & bit) == bit)
				{
					statusHighList.SetStatusByValue(k, StatusList.StatusColor.Yellow);
					fW0Luri3qE.SetStatusByValue(k, StatusList.StatusColor.Yellow);
				}
				else
				{
					statusHighList.SetStatusByValue(k, StatusList.StatusColor.Silver);
					fW0Luri3qE.SetStatusByValue(k, StatusList.StatusColor.Silver);
				}
				bit *= 2u;
			}
			// Bits 0–7 and 8–15 of statusHighBits are rechecked per drive series, and only values
			// that the chosen error enum defines get their lamp rewritten.
			for (int l = 0; l < 8; l++)
			{
				// DL86T and the DL110T/H/S series use ServoError for bits 0–7 on statusHighList;
				// any other series uses ServoError_DL86T.
				if (driveModel.Series_TX.Equals("DL86T", StringComparison.OrdinalIgnoreCase))
				{
					if (Enum.IsDefined(typeof(ServoError), l))
					{
						int mask = Fn.IntPow2(l);
						if ((statusHighBits & mask) == mask)
						{
							statusHighList.SetStatusByValue(l, StatusList.StatusColor.Yellow);
						}
						else
						{
							statusHighList.SetStatusByValue(l, StatusList.StatusColor.Silver);
						}
					}
				}
				else if (driveModel.Series_TX.Equals("DL110T", StringComparison.OrdinalIgnoreCase) || driveModel.Series_TX.Equals("DL110H", StringComparison.OrdinalIgnoreCase) || driveModel.Series_TX.Equals("DL110S", StringComparison.OrdinalIgnoreCase))
				{
					if (Enum.IsDefined(typeof(ServoError), l))
					{
						int mask = Fn.IntPow2(l);
						if ((statusHighBits & mask) == mask)
						{
							statusHighList.SetStatusByValue(l, StatusList.StatusColor.Yellow);
						}
						else
						{
							statusHighList.SetStatusByValue(l, StatusList.StatusColor.Silver);
						}
					}
				}
				else if (Enum.IsDefined(typeof(ServoError_DL86T), l))
				{
					int mask = Fn.IntPow2(l);
					if ((statusHighBits & mask) == mask)
					{
						statusHighList.SetStatusByValue(l, StatusList.StatusColor.Yellow);
					}
					else
					{
						statusHighList.SetStatusByValue(l, StatusList.StatusColor.Silver);
					}
				}
				// For bits 8–15 on fW0Luri3qE, the enum is picked by series: DL86T, DL110H, then
				// the DL110 family, else ServoErrorHigh_DL86T.
				if (driveModel.Series_TX.Equals("DL86T", StringComparison.OrdinalIgnoreCase))
				{
					if (Enum.IsDefined(typeof(ServoErrorHigh), l + 8))
					{
						int mask = Fn.IntPow2(l + 8);
						if ((statusHighBits & mask) == mask)
						{
							fW0Luri3qE.SetStatusByValue(l + 8, StatusList.StatusColor.Yellow);
						}
						else
						{
							fW0Luri3qE.SetStatusByValue(l + 8, StatusList.StatusColor.Silver);
						}
					}
				}
				else if (driveModel.Series_TX.Equals("DL110H", StringComparison.OrdinalIgnoreCase))
				{
					if (Enum.IsDefined(typeof(ServoErrorHigh_DL110H), l + 8))
					{
						int mask = Fn.IntPow2(l + 8);
						if ((statusHighBits & mask) == mask)
						{
							fW0Luri3qE.SetStatusByValue(l + 8, StatusList.StatusColor.Yellow);
						}
						else
						{
							fW0Luri3qE.SetStatusByValue(l + 8, StatusList.StatusColor.Silver);
						}
					}
				}
				else if (driveModel.Series_TX.Equals("DL110T", StringComparison.OrdinalIgnoreCase) || driveModel.Series_TX.Equals("DL110H", StringComparison.OrdinalIgnoreCase) || driveModel.Series_TX.Equals("DL110S", StringComparison.OrdinalIgnoreCase))
				{
					// DL110H is matched by the branch above, so only DL110T and DL110S reach this
					// test.
					if (Enum.IsDefined(typeof(ServoErrorHigh_DL110T), l + 8))
					{
						int mask = Fn.IntPow2(l + 8);
						if ((statusHighBits & mask) == mask)
						{
							fW0Luri3qE.SetStatusByValue(l + 8, StatusList.StatusColor.Yellow);
						}
						else
						{
							fW0Luri3qE.SetStatusByValue(l + 8, StatusList.StatusColor.Silver);
						}
					}
				}
				else if (Enum.IsDefined(typeof(ServoErrorHigh_DL86T), l + 8))
				{
					int mask = Fn.IntPow2(l + 8);
					if ((statusHighBits & mask) == mask)
					{
						fW0Luri3qE.SetStatusByValue(l + 8, StatusList.StatusColor.Yellow);
					}
					else
					{
						fW0Luri3qE.SetStatusByValue(l + 8, StatusList.StatusColor.Silver);
					}
				}
			}
			// Reached only when neither lamp loop returned early.
			isUpdatingStatus = false;
		}
	}
}
