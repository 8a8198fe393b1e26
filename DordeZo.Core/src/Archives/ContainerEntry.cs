/*
 * Decodes a fixed 16-byte record into six single header bytes and a ten-byte tail read as five
 * byte pairs, and gives it value-style equality, hashing, cloning and a braced text form. The
 * constructor copies the first 16 input bytes into one private array. The six byte fields are read
 * out of that array, and pairBytes and fullBytes are slices of the same array, so later changes to
 * the caller's buffer never reach the entry. PackedValue and Pairs are worked out from the stored
 * values on every call and are not cached.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using App.Strings;

namespace Archives
{
    public sealed class ContainerEntry: IEquatable<ContainerEntry>
    {
        /// <summary>
        /// This is the size of one record: the constructor rejects shorter input and ignores any
        /// bytes past this length.
        /// </summary>
        public const int HeaderLength = 16;

        private readonly byte byte0;
        private readonly byte byte1;
        private readonly byte byte2;
        private readonly byte byte3;
        private readonly byte byte4;
        private readonly byte byte5;
        /// <summary>
        /// Covers bytes 6 through 15 of the stored copy without a second copy, while fullBytes
        /// spans all 16 bytes of the same array.
        /// </summary>
        private readonly ReadOnlyMemory<byte> pairBytes;
        private readonly ReadOnlyMemory<byte> fullBytes;

        Type EqualityContract => typeof(ContainerEntry);
        
        public byte GetByte0() 
            => byte0;
        
        public byte GetByte1() 
            => byte1;
        
        public byte GetByte2()
            => byte2;
        
        public byte GetByte3()
            => byte3;
        
        public byte GetByte4()
            => byte4;
        
        public byte GetByte5()
            => byte5;

        /// <summary>
        /// Byte 0 is the record kind, byte 1 its sequence and byte 3 its single-byte value, which
        /// is also the second byte of PackedValue.
        /// </summary>
        public int GetKind()
            => byte0;

        public byte GetSequence()
            => byte1;

        public byte GetValue()
            => byte3;
        
        public ReadOnlyMemory<byte> GetPairBytes()
            => pairBytes;
        
        public ReadOnlyMemory<byte> GetFullBytes()
            => fullBytes;

        public ContainerEntry(ReadOnlySpan<byte> data)
        {
            // Any span shorter than 16 bytes, an empty one included, throws ContainerException
            // with both the required and the actual length in its message.
            if (data.Length < HeaderLength)
                throw new ContainerException($"{StringCache.GetString1779()}{HeaderLength}{StringCache.GetString1762()}{data.Length}");

            // ToArray detaches the entry from the caller's buffer, so the entry no longer depends
            // on that memory after the constructor returns.
            var copy = data.Slice(0, HeaderLength).ToArray();
            fullBytes = copy;

            byte0 = copy[0];
            byte1 = copy[1];
            byte2 = copy[2];
            byte3 = copy[3];
            byte4 = copy[4];
            byte5 = copy[5];
            // Offset 6 with length 10 ends exactly at index 15, the last byte of the record.
            pairBytes = copy.AsMemory(6, 10);
           
        }

        /// <summary>
        /// Joins bytes 2 to 5 big-endian with byte 2 most significant: bytes 01 02 03 04 give
        /// 0x01020304, which is 16909060.
        /// </summary>
        public uint PackedValue()
            => (uint)GetByte2() << 24 | (uint)GetByte3() << 16 | (uint)GetByte4() << 8 | GetByte5();
        
        /// <summary>
        /// Builds a new list on every read from the five consecutive pairs in bytes 6 to 15,
        /// keeping their order.
        /// </summary>
        public IReadOnlyList<(byte, byte)> Pairs
        {
            get
            {
                var span = GetPairBytes().Span;
                List<(byte, byte)> pairs = new List<(byte, byte)>(5);

                for (int i = 0; i < 10; i += 2)
                {
                    byte first = span[i];
                    byte second = span[i + 1];

                    // A pair is dropped only when both of its bytes are zero, so (0,5) is kept.
                    // Because empty pairs are skipped, a pair's index in the result can be lower
                    // than its slot: tail bytes 00 00 07 01 yield (7,1) at index 0.
                    if (first != 0 || second != 0) pairs.Add((first, second));
                }

                return pairs;
            }
        }
        
        /// <inheritdoc />
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(StringCache.GetString1780());
            builder.Append(StringCache.CachedString570());
            // PrintMembers always returns true, so a space always comes before the closing brace.
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }
        
        private bool PrintMembers(StringBuilder builder)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append(StringCache.GetString1781());
            builder.Append(GetByte0());
            builder.Append(StringCache.GetString1782());
            builder.Append(GetByte1());
            builder.Append(StringCache.GetString1783());
            builder.Append(GetByte2());
            builder.Append(StringCache.GetString1784());
            builder.Append(GetByte3());
            builder.Append(StringCache.GetString1785());
            builder.Append(GetByte4());
            builder.Append(StringCache.GetString1786());
            builder.Append(GetByte5());
            builder.Append(StringCache.GetString1787());
            // Appending the memory or the list writes that type's own ToString. For ReadOnlyMemory
            // this is the element type and length, and for the list it is the type name, not the
            // values.
            builder.Append(GetPairBytes());
            builder.Append(StringCache.GetString1778());
            builder.Append(GetFullBytes());
            builder.Append(StringCache.GetString1788());
            builder.Append(PackedValue());
            builder.Append(StringCache.GetString1789());
            builder.Append(Pairs);
            return true;
        }

        public static bool operator !=(ContainerEntry left, ContainerEntry right)
            => !(left == right);

        public static bool operator ==(ContainerEntry left, ContainerEntry right)
            => ReferenceEquals(left, right) || left is not null && left.Equals(right);

        public override int GetHashCode()
            => ((((((((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<byte>.Default.GetHashCode(byte0)) * -1521134295 + EqualityComparer<byte>.Default.GetHashCode(byte1)) * -1521134295 + EqualityComparer<byte>.Default.GetHashCode(byte2)) * -1521134295 + EqualityComparer<byte>.Default.GetHashCode(byte3)) * -1521134295 + EqualityComparer<byte>.Default.GetHashCode(byte4)) * -1521134295 + 
               EqualityComparer<byte>.Default.GetHashCode(byte5)) * -1521134295 + EqualityComparer<ReadOnlyMemory<byte>>.Default.GetHashCode(pairBytes)) * -1521134295 + EqualityComparer<ReadOnlyMemory<byte>>.Default.GetHashCode(fullBytes));

        public override bool Equals(object obj)
            => Equals(obj as ContainerEntry);

        /// <summary>
        /// The memory fields compare by backing array, offset and length. Two entries built
        /// separately from identical bytes are therefore unequal, while a Clone shares the array
        /// and compares equal.
        /// </summary>
        public bool Equals(ContainerEntry? other)
            => ReferenceEquals(this, other) || other is not null && EqualityContract == other.EqualityContract && EqualityComparer<byte>.Default.Equals(byte0, other.byte0) && EqualityComparer<byte>.Default.Equals(byte1, other.byte1) && EqualityComparer<byte>.Default.Equals(byte2, other.byte2) && EqualityComparer<byte>.Default.Equals(byte3, other.byte3) && EqualityComparer<byte>.Default.Equals(byte4, other.byte4) && EqualityComparer<byte>.Default.Equals(byte5, other.byte5) && EqualityComparer<ReadOnlyMemory<byte>>.Default.Equals(pairBytes, other.pairBytes) && EqualityComparer<ReadOnlyMemory<byte>>.Default.Equals(fullBytes, other.fullBytes);
        
        public ContainerEntry Clone() 
            => new ContainerEntry(this);

        /// <summary>
        /// Shares the original's backing array instead of copying it; nothing in the class writes
        /// to that array after construction.
        /// </summary>
        private ContainerEntry(ContainerEntry original)
        {
            byte0 = original.byte0;
            byte1 = original.byte1;
            byte2 = original.byte2;
            byte3 = original.byte3;
            byte4 = original.byte4;
            byte5 = original.byte5;
            pairBytes = original.pairBytes;
            fullBytes = original.fullBytes;
        }
    }
}
