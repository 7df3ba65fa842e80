// Stand-in for the USB-CAN adapter and its driver (a device): it carries CAN frames as UDP datagrams
// on loopback. A datagram is the COB-ID (2 bytes, little-endian), the length (1 byte) and 8 data bytes.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace ELLATRO.CANopenHelper
{
	public class CanHelper
	{
		private UdpClient udpClient;
		private IPEndPoint remoteEndPoint;

		public bool Open(string host, int remotePort, int localPort)
		{
			try
			{
				IPAddress address = Dns.GetHostAddresses(host)[0];
				udpClient = new UdpClient(new IPEndPoint(address, localPort));
				remoteEndPoint = new IPEndPoint(address, remotePort);
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		public void Send(CanMessage message)
		{
			byte[] datagram = new byte[11];
			datagram[0] = (byte)message.ID;
			datagram[1] = (byte)(message.ID >> 8);
			datagram[2] = (byte)message.DataLen;
			Array.Copy(message.Data, 0, datagram, 3, Math.Min(8, message.Data.Length));
			udpClient.Send(datagram, datagram.Length, remoteEndPoint);
		}

		/// <summary>
		/// The frames that arrived since the last call, without blocking.
		/// </summary>
		public List<CanMessage> Receive()
		{
			List<CanMessage> frames = new List<CanMessage>();
			while (udpClient.Available > 0)
			{
				IPEndPoint sender = null;
				byte[] datagram = udpClient.Receive(ref sender);
				if (datagram.Length == 11)
				{
					byte[] data = new byte[8];
					Array.Copy(datagram, 3, data, 0, 8);
					frames.Add(new CanMessage(datagram[0] | datagram[1] << 8, datagram[2], 0u, data, 0u));
				}
			}
			return frames;
		}

		public void Close()
		{
			udpClient.Close();
		}
	}
}
