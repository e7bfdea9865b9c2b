using System.Buffers.Binary;

namespace SoulEngine.Net
{
    /// <summary>
    /// A received packet in SWritePacket's layout: its id, then the bytes of its values.
    /// </summary>
    public class SReadPacket
    {
        public short Id;
        public byte[] Data;

        public SReadPacket(byte[] bytes)
        {
            Id = BinaryPrimitives.ReadInt16BigEndian(bytes);
            Data = bytes[2..];
        }
    }
}
