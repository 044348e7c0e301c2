// Stand-in for Lextm.SharpSnmpLib, which no package registry serves here: the SNMP data types and
// their BER encoding (X.690 / RFC 1157, RFC 3416), written from the callers' needs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Lextm.SharpSnmpLib
{
    /// <summary>BER tags of the SNMP types and PDUs.</summary>
    public enum SnmpType : byte
    {
        Integer32 = 0x02,
        OctetString = 0x04,
        Null = 0x05,
        ObjectIdentifier = 0x06,
        Sequence = 0x30,
        IPAddress = 0x40,
        Counter32 = 0x41,
        Gauge32 = 0x42,
        TimeTicks = 0x43,
        Opaque = 0x44,
        Counter64 = 0x46,
        NoSuchObject = 0x80,
        NoSuchInstance = 0x81,
        EndOfMibView = 0x82,
        GetRequestPdu = 0xA0,
        GetNextRequestPdu = 0xA1,
        ResponsePdu = 0xA2,
        SetRequestPdu = 0xA3,
        TrapV1Pdu = 0xA4,
        GetBulkRequestPdu = 0xA5,
        InformRequestPdu = 0xA6,
        TrapV2Pdu = 0xA7,
        ReportPdu = 0xA8
    }

    /// <summary>The version field on the wire: 0 = v1, 1 = v2c, 3 = v3.</summary>
    public enum VersionCode
    {
        V1 = 0,
        V2 = 1,
        V3 = 3
    }

    /// <summary>The error-status values of RFC 3416.</summary>
    public enum ErrorCode
    {
        NoError = 0,
        TooBig = 1,
        NoSuchName = 2,
        BadValue = 3,
        ReadOnly = 4,
        GenError = 5,
        NoAccess = 6,
        WrongType = 7,
        WrongLength = 8,
        WrongEncoding = 9,
        WrongValue = 10,
        NoCreation = 11,
        InconsistentValue = 12,
        ResourceUnavailable = 13,
        CommitFailed = 14,
        UndoFailed = 15,
        AuthorizationError = 16,
        NotWritable = 17,
        InconsistentName = 18
    }

    public interface ISnmpData
    {
        SnmpType TypeCode { get; }

        /// <summary>The whole BER encoding: tag, length and contents.</summary>
        byte[] ToBytes();
    }

    /// <summary>Builds SNMP data from its BER encoding.</summary>
    public static class DataFactory
    {
        public static ISnmpData CreateSnmpData(byte[] buffer)
        {
            return Ber.Read(new MemoryStream(buffer));
        }
    }

    internal static class Ber
    {
        internal static byte[] Encode(SnmpType tag, byte[] content)
        {
            MemoryStream m = new MemoryStream();
            m.WriteByte((byte)tag);
            WriteLength(m, content.Length);
            m.Write(content, 0, content.Length);
            return m.ToArray();
        }

        internal static void WriteLength(Stream s, int length)
        {
            if (length < 0x80)
            {
                s.WriteByte((byte)length);
                return;
            }
            List<byte> bytes = new List<byte>();
            for (int l = length; l > 0; l >>= 8)
                bytes.Insert(0, (byte)l);
            s.WriteByte((byte)(0x80 | bytes.Count));
            s.Write(bytes.ToArray(), 0, bytes.Count);
        }

        internal static int ReadLength(Stream s)
        {
            int first = ReadByte(s);
            if (first < 0x80)
                return first;
            int count = first & 0x7F;
            if (count == 0 || count > 4)
                throw new SnmpException("Unsupported BER length");
            int length = 0;
            for (int i = 0; i < count; i++)
                length = (length << 8) | ReadByte(s);
            return length;
        }

        private static int ReadByte(Stream s)
        {
            int b = s.ReadByte();
            if (b < 0)
                throw new SnmpException("Truncated BER data");
            return b;
        }

        internal static byte[] ReadContent(Stream s, out SnmpType tag)
        {
            tag = (SnmpType)ReadByte(s);
            int length = ReadLength(s);
            byte[] content = new byte[length];
            if (s.Read(content, 0, length) != length)
                throw new SnmpException("Truncated BER data");
            return content;
        }

        internal static ISnmpData Read(Stream s)
        {
            SnmpType tag;
            byte[] c = ReadContent(s, out tag);
            switch (tag)
            {
                case SnmpType.Integer32: return new Integer32(c);
                case SnmpType.OctetString: return new OctetString(c);
                case SnmpType.Null: return new Null();
                case SnmpType.ObjectIdentifier: return new ObjectIdentifier(c);
                case SnmpType.IPAddress: return new IP(c);
                case SnmpType.Counter32: return new Counter32((uint)Unsigned(c));
                case SnmpType.Gauge32: return new Gauge32((uint)Unsigned(c));
                case SnmpType.TimeTicks: return new TimeTicks((uint)Unsigned(c));
                case SnmpType.Counter64: return new Counter64(Unsigned(c));
                case SnmpType.Sequence: return new Sequence(ReadAll(c));
                default:
                    if (((byte)tag & 0xE0) == 0xA0)
                        return new PduData(tag, ReadAll(c));
                    return new RawData(tag, c);
            }
        }

        internal static List<ISnmpData> ReadAll(byte[] content)
        {
            List<ISnmpData> items = new List<ISnmpData>();
            MemoryStream m = new MemoryStream(content);
            while (m.Position < m.Length)
                items.Add(Read(m));
            return items;
        }

        internal static byte[] Join(IEnumerable<ISnmpData> items)
        {
            MemoryStream m = new MemoryStream();
            foreach (ISnmpData d in items)
            {
                byte[] b = d.ToBytes();
                m.Write(b, 0, b.Length);
            }
            return m.ToArray();
        }

        internal static ulong Unsigned(byte[] c)
        {
            ulong v = 0;
            foreach (byte b in c)
                v = (v << 8) | b;
            return v;
        }

        /// <summary>Shortest big-endian form; a leading zero keeps the value positive.</summary>
        internal static byte[] UnsignedContent(ulong value)
        {
            List<byte> bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)value);
                value >>= 8;
            } while (value != 0);
            if ((bytes[0] & 0x80) != 0)
                bytes.Insert(0, 0);
            return bytes.ToArray();
        }
    }

    public class SnmpException : Exception
    {
        public SnmpException(string message) : base(message)
        {
        }
    }

    public sealed class Integer32 : ISnmpData
    {
        private readonly int value;

        public Integer32(int value) { this.value = value; }

        internal Integer32(byte[] content)
        {
            if (content.Length == 0 || content.Length > 4)
                throw new SnmpException("Bad Integer32 length");
            int v = (content[0] & 0x80) != 0 ? -1 : 0;
            foreach (byte b in content)
                v = (v << 8) | b;
            value = v;
        }

        public SnmpType TypeCode { get { return SnmpType.Integer32; } }
        public int ToInt32() { return value; }
        public ErrorCode ToErrorCode() { return (ErrorCode)value; }

        public byte[] ToBytes()
        {
            byte[] b = BitConverter.GetBytes(value);
            Array.Reverse(b);
            int start = 0;
            while (start < 3 && ((b[start] == 0 && (b[start + 1] & 0x80) == 0) || (b[start] == 0xFF && (b[start + 1] & 0x80) != 0)))
                start++;
            return Ber.Encode(TypeCode, b.Skip(start).ToArray());
        }

        public override string ToString() { return value.ToString(); }
        public override bool Equals(object obj) { return obj is Integer32 && ((Integer32)obj).value == value; }
        public override int GetHashCode() { return value; }
    }

    /// <summary>Base of the unsigned 32-bit types.</summary>
    public abstract class Unsigned32Data : ISnmpData
    {
        private readonly uint value;

        protected Unsigned32Data(uint value) { this.value = value; }

        public abstract SnmpType TypeCode { get; }
        public uint ToUInt32() { return value; }
        public byte[] ToBytes() { return Ber.Encode(TypeCode, Ber.UnsignedContent(value)); }
        public override string ToString() { return value.ToString(); }
        public override bool Equals(object obj) { return obj != null && obj.GetType() == GetType() && ((Unsigned32Data)obj).value == value; }
        public override int GetHashCode() { return (int)value; }
    }

    public sealed class Counter32 : Unsigned32Data
    {
        public Counter32(uint value) : base(value) { }
        public override SnmpType TypeCode { get { return SnmpType.Counter32; } }
    }

    public sealed class Gauge32 : Unsigned32Data
    {
        public Gauge32(uint value) : base(value) { }
        public override SnmpType TypeCode { get { return SnmpType.Gauge32; } }
    }

    /// <summary>Hundredths of a second.</summary>
    public sealed class TimeTicks : Unsigned32Data
    {
        public TimeTicks(uint value) : base(value) { }
        public override SnmpType TypeCode { get { return SnmpType.TimeTicks; } }
        public TimeSpan ToTimeSpan() { return TimeSpan.FromTicks(ToUInt32() * 100000L); }
        public override string ToString() { return ToTimeSpan().ToString(); }
    }

    public sealed class Counter64 : ISnmpData
    {
        private readonly ulong value;

        public Counter64(ulong value) { this.value = value; }

        public SnmpType TypeCode { get { return SnmpType.Counter64; } }
        public ulong ToUInt64() { return value; }
        public byte[] ToBytes() { return Ber.Encode(TypeCode, Ber.UnsignedContent(value)); }
        public override string ToString() { return value.ToString(); }
        public override bool Equals(object obj) { return obj is Counter64 && ((Counter64)obj).value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
    }

    public sealed class OctetString : ISnmpData
    {
        private readonly byte[] raw;

        public OctetString(string text) { raw = Encoding.UTF8.GetBytes(text ?? string.Empty); }
        public OctetString(byte[] raw) { this.raw = raw ?? new byte[0]; }

        public static readonly OctetString Empty = new OctetString(new byte[0]);

        public SnmpType TypeCode { get { return SnmpType.OctetString; } }
        public byte[] GetRaw() { return raw; }
        public byte[] ToBytes() { return Ber.Encode(TypeCode, raw); }

        /// <summary>The text, or the bytes in hex when they are not printable text.</summary>
        public override string ToString()
        {
            string text = Encoding.UTF8.GetString(raw);
            if (text.All(ch => !char.IsControl(ch) || ch == '\r' || ch == '\n' || ch == '\t') && !text.Contains('\uFFFD'))
                return text;
            return BitConverter.ToString(raw).Replace('-', ' ');
        }

        public override bool Equals(object obj) { return obj is OctetString && ((OctetString)obj).raw.SequenceEqual(raw); }
        public override int GetHashCode() { return raw.Aggregate(17, (h, b) => h * 31 + b); }
    }

    public sealed class Null : ISnmpData
    {
        public SnmpType TypeCode { get { return SnmpType.Null; } }
        public byte[] ToBytes() { return Ber.Encode(TypeCode, new byte[0]); }
        public override string ToString() { return "Null"; }
    }

    public sealed class ObjectIdentifier : ISnmpData, IEquatable<ObjectIdentifier>
    {
        private readonly uint[] arcs;

        public ObjectIdentifier(string text) : this(Convert(text)) { }

        public ObjectIdentifier(uint[] arcs)
        {
            if (arcs == null || arcs.Length < 2)
                throw new ArgumentException("An object identifier needs at least two arcs");
            this.arcs = (uint[])arcs.Clone();
        }

        internal ObjectIdentifier(byte[] content)
        {
            List<uint> list = new List<uint>();
            ulong v = 0;
            foreach (byte b in content)
            {
                v = (v << 7) | (uint)(b & 0x7F);
                if ((b & 0x80) == 0)
                {
                    if (list.Count == 0)
                    {
                        uint first = (uint)Math.Min(v / 40, 2);
                        list.Add(first);
                        list.Add((uint)(v - first * 40));
                    }
                    else
                    {
                        list.Add((uint)v);
                    }
                    v = 0;
                }
            }
            arcs = list.ToArray();
        }

        /// <summary>Turns dotted text ("1.3.6.1" or ".1.3.6.1") into its arcs.</summary>
        public static uint[] Convert(string dotted)
        {
            if (dotted == null)
                throw new ArgumentNullException("dotted");
            return dotted.Trim().TrimStart('.').Split('.').Select(uint.Parse).ToArray();
        }

        public SnmpType TypeCode { get { return SnmpType.ObjectIdentifier; } }
        public uint[] ToNumerical() { return (uint[])arcs.Clone(); }

        public byte[] ToBytes()
        {
            List<byte> c = new List<byte>();
            AddArc(c, arcs[0] * 40UL + arcs[1]);
            for (int i = 2; i < arcs.Length; i++)
                AddArc(c, arcs[i]);
            return Ber.Encode(TypeCode, c.ToArray());
        }

        private static void AddArc(List<byte> c, ulong arc)
        {
            List<byte> bytes = new List<byte> { (byte)(arc & 0x7F) };
            for (arc >>= 7; arc > 0; arc >>= 7)
                bytes.Insert(0, (byte)(0x80 | (arc & 0x7F)));
            c.AddRange(bytes);
        }

        public override string ToString() { return string.Join(".", arcs); }
        public bool Equals(ObjectIdentifier other) { return other != null && other.arcs.SequenceEqual(arcs); }
        public override bool Equals(object obj) { return Equals(obj as ObjectIdentifier); }
        public override int GetHashCode() { return ToString().GetHashCode(); }
    }

    public sealed class IP : ISnmpData
    {
        private readonly IPAddress address;

        public IP(IPAddress address) { this.address = address; }
        public IP(byte[] raw)
        {
            if (raw.Length != 4)
                throw new SnmpException("Bad IpAddress length");
            address = new IPAddress(raw);
        }

        public SnmpType TypeCode { get { return SnmpType.IPAddress; } }
        public IPAddress ToIPAddress() { return address; }
        public byte[] ToBytes() { return Ber.Encode(TypeCode, address.GetAddressBytes()); }
        public override string ToString() { return address.ToString(); }
    }

    /// <summary>A constructed SEQUENCE.</summary>
    public sealed class Sequence : ISnmpData
    {
        private readonly List<ISnmpData> items;

        public Sequence(IEnumerable<ISnmpData> items) { this.items = items.ToList(); }

        public int Length { get { return items.Count; } }
        public ISnmpData this[int index] { get { return items[index]; } }
        public SnmpType TypeCode { get { return SnmpType.Sequence; } }
        public byte[] ToBytes() { return Ber.Encode(TypeCode, Ber.Join(items)); }
    }

    /// <summary>A PDU's fields as read off the wire, before it is given its type.</summary>
    internal sealed class PduData : ISnmpData
    {
        internal readonly List<ISnmpData> Items;
        private readonly SnmpType tag;

        internal PduData(SnmpType tag, List<ISnmpData> items) { this.tag = tag; Items = items; }

        public SnmpType TypeCode { get { return tag; } }
        public byte[] ToBytes() { return Ber.Encode(tag, Ber.Join(Items)); }
    }

    /// <summary>Any other type (Opaque, noSuchObject, noSuchInstance, endOfMibView ...), kept as its bytes.</summary>
    public sealed class RawData : ISnmpData
    {
        private readonly SnmpType tag;
        private readonly byte[] content;

        public RawData(SnmpType tag, byte[] content) { this.tag = tag; this.content = content; }

        public SnmpType TypeCode { get { return tag; } }
        public byte[] ToBytes() { return Ber.Encode(tag, content); }

        public override string ToString()
        {
            switch (tag)
            {
                case SnmpType.NoSuchObject: return "NoSuchObject";
                case SnmpType.NoSuchInstance: return "NoSuchInstance";
                case SnmpType.EndOfMibView: return "EndOfMibView";
                default: return BitConverter.ToString(content).Replace('-', ' ');
            }
        }
    }

    /// <summary>One variable binding: an object identifier and its value.</summary>
    public sealed class Variable
    {
        public Variable(ObjectIdentifier id) : this(id, new Null()) { }

        public Variable(ObjectIdentifier id, ISnmpData data)
        {
            Id = id;
            Data = data;
        }

        public ObjectIdentifier Id { get; private set; }
        public ISnmpData Data { get; private set; }

        internal Sequence ToSequence() { return new Sequence(new ISnmpData[] { Id, Data }); }

        internal static List<Variable> FromSequence(ISnmpData data)
        {
            Sequence list = data as Sequence;
            if (list == null)
                throw new SnmpException("Variable bindings are not a sequence");
            List<Variable> result = new List<Variable>();
            for (int i = 0; i < list.Length; i++)
            {
                Sequence vb = list[i] as Sequence;
                if (vb == null || vb.Length != 2 || !(vb[0] is ObjectIdentifier))
                    throw new SnmpException("Bad variable binding");
                result.Add(new Variable((ObjectIdentifier)vb[0], vb[1]));
            }
            return result;
        }

        internal static Sequence ToSequence(IList<Variable> variables)
        {
            return new Sequence(variables.Select(v => (ISnmpData)v.ToSequence()));
        }

        public override string ToString() { return string.Format("Variable: Id: {0}; Data: {1}", Id, Data); }
    }
}
