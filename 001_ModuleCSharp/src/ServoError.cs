namespace ELLATRO.CANopenTestTool.Model
{
	// Alarm bits that each drive series reports; the value of a member is its bit number.

	public enum ServoError
	{
		PositionLimit = 0,
		CcwLimit = 1,
		CwLimit = 2,
		OverTemperature = 3,
		OverVoltage = 5,
		OverCurrent = 7
	}

	public enum ServoError_DL86T
	{
		PositionLimit = 0,
		CcwLimit = 1,
		CwLimit = 2,
		UnderVoltage = 6
	}

	public enum ServoErrorHigh
	{
		EncoderFault = 8,
		CommunicationError = 10,
		FlashError = 11
	}

	public enum ServoErrorHigh_DL110H
	{
		EncoderFault = 8,
		MotorDisconnected = 9,
		CurrentFoldback = 13
	}

	public enum ServoErrorHigh_DL110T
	{
		CommunicationError = 10,
		NoMove = 12,
		EmptySegment = 14
	}

	public enum ServoErrorHigh_DL86T
	{
		EncoderFault = 8,
		SafeTorqueOff = 15
	}
}
