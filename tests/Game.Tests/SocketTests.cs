/*
 * Checks the reliable UDP layer without sockets: a Command is filled, put in a Packet by
 * RUDPManager, and read back from a copy of the bytes that would be sent. Two RUDPManager
 * instances stand for client and server, and each packet one of them makes is handed to the
 * other's Update, so the tests can control which packets arrive, and in what order. The tests
 * cover field encoding, acknowledgement of reliable commands, duplicate and out-of-order packets,
 * and the limit on how long a reliable command may go unacknowledged.
 */
using System;
using network.socket;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// In the InProcess collection, so it never runs beside the other classes that run game code in
	/// this process.
	/// </summary>
	[Collection("InProcess")]
	public class SocketTests
	{
		/// <summary>
		/// The packet as it goes over the wire, read back the way SocketUDPClient does.
		/// </summary>
		private static Packet OverWire(Packet packet)
		{
			// Only the first Size bytes are taken and parsed into a new Packet, so the reader sees
			// what the sender would put on the wire, not the sender's own object.
			byte[] buffer = new byte[packet.Size];
			packet.Bytes.Position(0);
			packet.Bytes.Get(buffer, 0, buffer.Length);
			return new Packet(buffer);
		}

		[Fact]
		public void CommandInPacketReadsBackFieldByField()
		{
			// The damage command of NetController.SendDamgeCommand, plus the chat string and a
			// friend id.
			Command command = Command.MakeCommand(533);
			command.AddInt(123456);
			command.AddByte((byte)1);
			command.AddShort((short)-300);
			command.AddBoolean(true);
			command.AddBoolean(false);
			command.AddString("こんにちは");
			command.AddLong(9876543210L);
			command.AddFloat(1.5f);
			command.Commit();
			RUDPManager rudp = new RUDPManager();
			rudp.AddCommandReliable(command);

			Packet packet = OverWire(rudp.MakeRUDPPacket(command));

			// A fresh manager numbers its first packet 1 and has received nothing, so it
			// acknowledges 0.
			Assert.Equal(1, packet.Sequence);
			Assert.Equal(0, packet.Ack);
			Assert.Equal(Packet.HEADER_LENGTH_BYTES + command.Size(), packet.Size);
			java.util.Vector<Command> commands = packet.GetCommandList();
			Assert.Equal(1, commands.Size());
			Command read = commands.ElementAt(0);
			Assert.Equal(1, read.Sequence);
			Assert.Equal(Command.TYPE_RELIABLE, read.ReliableType);
			read.BeginRead();
			Assert.Equal(533, read.ReadCommandId());
			Assert.Equal(123456, read.ReadInt());
			Assert.Equal(1, read.ReadByte());
			Assert.Equal(-300, read.ReadShort());
			Assert.True(read.ReadBoolean());
			Assert.False(read.ReadBoolean());
			Assert.Equal("こんにちは", read.ReadString());
			Assert.Equal(9876543210L, read.ReadLong());
			Assert.Equal(1.5f, read.ReadFloat());
			// Nothing is left after the last field: the reads used up exactly the bytes that were
			// written.
			Assert.Equal(0, read.Available());
		}

		[Fact]
		public void ReliableCommandStaysUntilItsSequenceIsAcknowledged()
		{
			RUDPManager client = new RUDPManager();
			RUDPManager server = new RUDPManager();
			Command chat = Command.MakeCommand(505);
			chat.AddString("hi");
			chat.Commit();
			client.AddCommandReliable(chat);
			Packet sent = OverWire(client.MakeRUDPPacket(chat));

			// The server answers before it has the client's packet: nothing is acknowledged.
			Packet early = OverWire(server.MakeRUDPPacket(Command.MakeCommand(400)));
			// Update accepts the packet, but the reliable command is kept because that packet
			// carries no acknowledgement of sequence 1.
			Assert.True(client.Update(early));
			Assert.Equal(1, client.reliable_buffer_.Size());

			server.Update(sent);
			Packet ack = OverWire(server.MakeRUDPPacket(Command.MakeCommand(400)));
			Assert.True(client.Update(ack));
			Assert.Equal(0, client.reliable_buffer_.Size());
			// The same packet again is a duplicate.
			Assert.False(client.Update(ack));

			// A second command whose first packet is lost: the resend that arrives acknowledges it.
			Command again = Command.MakeCommand(505);
			again.AddString("hi again");
			again.Commit();
			client.AddCommandReliable(again);
			// This first packet is made but never delivered; only the resend on the next line
			// reaches the server.
			client.MakeRUDPPacket(again);
			server.Update(OverWire(client.MakeRUDPPacket(again)));
			Assert.True(client.Update(OverWire(server.MakeRUDPPacket(Command.MakeCommand(400)))));
			Assert.Equal(0, client.reliable_buffer_.Size());
		}

		[Fact]
		public void PacketThirtyTwoOrMoreAheadStartsTheWindowAfresh()
		{
			// Packets 2 to 33 are late: 34 comes first, then 33 is taken, not dropped as a duplicate.
			RUDPManager client = new RUDPManager();
			RUDPManager server = new RUDPManager();
			Packet[] sent = new Packet[34];
			for (int i = 0; i < sent.Length; i++)
			{
				sent[i] = OverWire(server.MakeRUDPPacket(Command.MakeCommand(400)));
			}
			// sent[0] carries sequence 1, sent[33] sequence 34 and sent[32] sequence 33.
			Assert.True(client.Update(sent[0]));
			Assert.True(client.Update(sent[33]));
			Assert.True(client.Update(sent[32]));
		}

		[Fact]
		public void UnacknowledgedReliableCommandFailsAfterThirtyTwoPackets()
		{
			RUDPManager client = new RUDPManager();
			Command command = Command.MakeCommand(520);
			command.AddShort((short)7);
			command.Commit();
			client.AddCommandReliable(command);
			// Packet.BIT_FIELD_LENGTH packets are made while no acknowledgement comes back, and
			// the command keeps sequence 1 through them all.
			for (int i = 0; i < Packet.BIT_FIELD_LENGTH; i++)
			{
				client.MakeRUDPPacket(command);
			}
			Assert.Equal(1, command.Sequence);

			// One more packet past that limit makes MakeRUDPPacket throw.
			Assert.Throws<Exception>(() => client.MakeRUDPPacket(command));
		}
	}
}
