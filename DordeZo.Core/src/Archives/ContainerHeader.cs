/*
 * Keeps a private 24-byte copy of a container header and exposes its fields as fixed-offset
 * big-endian reads. It also offers named accessors for a few of those fields, plus value-style
 * equality, hashing, cloning and a braced text form. Each accessor decodes from the stored array
 * on every call, so nothing is cached and the class holds no other state. Equality and hashing
 * look at the array object itself, not at the decoded values.
 */
using System;
using System.Text;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using App.Strings;

namespace Archives
{
    public sealed class ContainerHeader: IEquatable<ContainerHeader>
    {
        private readonly byte[] bytes;
        
        /// <summary>
        /// This is the minimum input length; any bytes past it are dropped when the constructor
        /// copies.
        /// </summary>
        public const int HeaderLength = 24;

        public ContainerHeader(ReadOnlySpan<byte> data)
        {
            // Input shorter than 24 bytes, an empty span included, throws ContainerException whose
            // message carries the required and the actual length.
            if (data.Length < HeaderLength)
                throw new ContainerException($"{StringCache.GetString1761()}{HeaderLength}{StringCache.GetString1762()}{data.Length}");

            // The copy means later writes to the caller's buffer cannot change the header.
            bytes = data.Slice(0, HeaderLength).ToArray();      
        }

        Type EqualityContract => typeof(ContainerHeader);
        
        /// <summary>
        /// The offsets cover the 24 bytes with no gaps: words at 0, 2, 12, 14, 16 and 22, double
        /// words at 4 and 18, and single bytes at 8 to 11. BinaryPrimitives puts the first byte
        /// high, so bytes 01 2C at offset 0 give Word0 = 300.
        /// </summary>
        public ushort Word0() => BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(0));
        public ushort Word2() => BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(2));
        public uint DWord4() => BinaryPrimitives.ReadUInt32BigEndian(bytes.AsSpan(4));
        public byte Byte8() => bytes[8];
        public byte Byte9() => bytes[9];
        public byte Byte10() => bytes[10];
        public byte Byte11() => bytes[11];
        public ushort Word12() => BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(12));
        public ushort Word14() => BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(14));
        public ushort Word16() => BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(16));
        public uint DWord18() => BinaryPrimitives.ReadUInt32BigEndian(bytes.AsSpan(18));
        public ushort Word22() => BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(22));
        /// <summary>
        /// Named roles: slot count = Word2, code = DWord4, option count = Byte8, section offset =
        /// Word12 (0 means absent).
        /// </summary>
        public ushort GetSlotCount() => Word2();
        public uint GetCode() => DWord4();
        public byte GetOptionCount() => Byte8();
        public ushort GetSectionOffset() => Word12();
        /// <summary>
        /// Reads the same two bytes that Byte10 and Byte11 return one at a time, combined as Byte10
        /// × 256 + Byte11.
        /// </summary>
        [Obsolete("Offset under verification — do not rely on this in production. " +
                  "See 1.2.2-Improvements §7.1.")]
        public ushort Word10 => BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(10));

        /// <summary>
        /// True when either byte 10 or byte 11 is nonzero.
        /// </summary>
        [Obsolete("Offset under verification — do not rely on this in production. " +
                  "See 1.2.2-Improvements §7.1.")]
        public bool HasWord10 => Word10 != 0;
        /// <summary>
        /// Returns a read-only view over the stored array itself, without copying; callers cannot
        /// write through this view.
        /// </summary>
        public ReadOnlySpan<byte> Bytes => bytes;

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(StringCache.GetString1763());
            builder.Append(StringCache.CachedString570());
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        private bool PrintMembers(StringBuilder stringBuilder)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            stringBuilder.Append(StringCache.GetString1764());
            stringBuilder.Append(Word0().ToString());
            stringBuilder.Append(StringCache.GetString1765());
            stringBuilder.Append(Word2().ToString());
            stringBuilder.Append(StringCache.GetString1766());
            stringBuilder.Append(DWord4().ToString());
            stringBuilder.Append(StringCache.GetString1767());
            stringBuilder.Append(Byte8().ToString());
            stringBuilder.Append(StringCache.GetString1768());
            stringBuilder.Append(Byte9().ToString());
            stringBuilder.Append(StringCache.GetString1769());
            stringBuilder.Append(Byte10().ToString());
            stringBuilder.Append(StringCache.GetString1770());
            stringBuilder.Append(Byte11().ToString());
            stringBuilder.Append(StringCache.GetString1771());
            stringBuilder.Append(Word12().ToString());
            stringBuilder.Append(StringCache.GetString1772());
            stringBuilder.Append(Word14().ToString());
            stringBuilder.Append(StringCache.GetString1773());
            stringBuilder.Append(Word16().ToString());
            stringBuilder.Append(StringCache.GetString1774());
            stringBuilder.Append(DWord18().ToString());
            stringBuilder.Append(StringCache.GetString1775());
            stringBuilder.Append(Word22().ToString());
            stringBuilder.Append(StringCache.GetString1776());
            stringBuilder.Append(Word10.ToString());
            stringBuilder.Append(StringCache.GetString1777());
            stringBuilder.Append(HasWord10.ToString());
            stringBuilder.Append(StringCache.GetString1778());
            // The ToString of a byte span gives its element type and length, not its contents.
            stringBuilder.Append(Bytes.ToString());
            return true;
        }

        public static bool operator !=(ContainerHeader left, ContainerHeader right)
            => !(left == right);

        public static bool operator ==(ContainerHeader left, ContainerHeader right)
            => ReferenceEquals(left, right) || left is not null && left.Equals(right);

        public override int GetHashCode()
            => (EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<byte[]>.Default.GetHashCode(bytes));

        public override bool Equals(object obj)
            => Equals(obj as ContainerHeader);

        /// <summary>
        /// The array is compared by reference here, so two headers parsed separately from identical
        /// bytes are unequal and hash differently. Only the same instance or a Clone, which shares
        /// the array, compares equal.
        /// </summary>
        public bool Equals(ContainerHeader? other)
            => ReferenceEquals(this, other) || other is not null && EqualityContract == other.EqualityContract && EqualityComparer<byte[]>.Default.Equals(bytes, other.bytes);
        public ContainerHeader Clone() 
            => new ContainerHeader(this);
        
        /// <summary>
        /// Shares the array instead of copying it; the class never writes to that array after
        /// construction.
        /// </summary>
        private ContainerHeader(ContainerHeader original)
        {
            bytes = original.bytes;
        }
    }
}
