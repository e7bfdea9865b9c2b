using System;
using System.Buffers.Binary;
using System.Text;

namespace SoulEngine.Net
{
    /// <summary>
    /// A packet to send: the id, then each value in network byte order; strings are UTF-8 after a
    /// 2-byte length, booleans one byte. At most LenLimit bytes.
    /// </summary>
    public class SWritePacket
    {
        public const int LenLimit = 20480;

        private readonly byte[] buffer = new byte[LenLimit];
        private int length;

        public SWritePacket(short pId)
        {
            WriteShort(pId);
        }

        public void WriteByte(byte vByte)
        {
            Reserve(1)[0] = vByte;
        }

        public void WriteBytes(byte[] bts)
        {
            bts.CopyTo(Reserve(bts.Length));
        }

        public void WriteShort(short vShort)
        {
            BinaryPrimitives.WriteInt16BigEndian(Reserve(2), vShort);
        }

        public void WriteInt(int vInt)
        {
            BinaryPrimitives.WriteInt32BigEndian(Reserve(4), vInt);
        }

        public void WriteInt64(long vInt64)
        {
            BinaryPrimitives.WriteInt64BigEndian(Reserve(8), vInt64);
        }

        public void WriteBoolean(bool vBoolean)
        {
            WriteByte(vBoolean ? (byte)1 : (byte)0);
        }

        public void WriteString(string vString)
        {
            byte[] bts = Encoding.UTF8.GetBytes(vString);
            WriteShort((short)bts.Length);
            WriteBytes(bts);
        }

        /// <summary>
        /// The bytes written so far, to send.
        /// </summary>
        public byte[] GetBytes()
        {
            return buffer.AsSpan(0, length).ToArray();
        }

        private Span<byte> Reserve(int count)
        {
            if (length + count > LenLimit)
            {
                throw new InvalidOperationException("packet over " + LenLimit + " bytes");
            }
            length += count;
            return buffer.AsSpan(length - count, count);
        }
    }
}
