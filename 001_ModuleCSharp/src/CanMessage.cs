namespace ELLATRO.CANopenHelper
{
	/// <summary>
	/// One CAN frame: COB-ID, data length, remote and extended flags and up to eight data bytes.
	/// </summary>
	public class CanMessage
	{
		public int ID;
		public uint DataLen;
		public uint RemoteFlag;
		public byte[] Data;
		public uint ExternFlag;

		public CanMessage(int id, uint dataLen, uint remoteFlag, byte[] data, uint externFlag)
		{
			ID = id;
			DataLen = dataLen;
			RemoteFlag = remoteFlag;
			Data = data;
			ExternFlag = externFlag;
		}
	}
}
