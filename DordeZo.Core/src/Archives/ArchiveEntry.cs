/*
 * Holds a named byte payload with a source string and gives it value-style behaviour: member-wise
 * equality and hashing, a copy constructor behind Clone, deconstruction and a braced text form.
 * Equality, hashing, printing and deconstruction each read the same three fields, so a field added
 * later must be threaded through all of them to keep equal entries hashing alike.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using App.Strings;

namespace Archives
{
    public sealed class ArchiveEntry: IEquatable<ArchiveEntry>
    {
        /// <summary>
        /// This is the one field that can change after construction, through SetName. GetHashCode
        /// and Equals both include it, so renaming an entry already stored as a dictionary key or
        /// set member leaves it filed under its old hash.
        /// </summary>
        private string name;
        private readonly ReadOnlyMemory<byte> payload;
        private readonly string origin;
        
        public ArchiveEntry(
            string Name,
            ReadOnlyMemory<byte> payload,
            string Source)
        {
            this.name = Name;
            this.payload = payload;
            this.origin = Source;
        }
        
        Type EqualityContract => typeof(ArchiveEntry);
        
        public string GetName() 
            => name;
        
        public void SetName(string value) 
            => name = value;
        
        public ReadOnlyMemory<byte> Payload
        {
            get => payload;
            // An init accessor may write a readonly field, so an object initializer can replace
            // the value the constructor stored.
            init => payload = value;
        }
        
        public string Origin
        {
            get => origin;
            init => origin = value;
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(StringCache.GetString1719());
            builder.Append(StringCache.CachedString570());
            // PrintMembers always returns true, so a space is always written before the closing
            // brace.
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }
        
        private bool PrintMembers(StringBuilder builder)
        {
            // Throws InsufficientExecutionStackException when the stack is nearly exhausted,
            // rather than letting deeply nested printing overflow it.
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append(StringCache.GetString1522());
            builder.Append(GetName());
            builder.Append(StringCache.GetString1480());
            // The ToString of a ReadOnlyMemory gives its element type and length, not the bytes,
            // so payload contents never appear in the text.
            builder.Append(Payload.ToString());
            builder.Append(StringCache.GetString1720());
            builder.Append(Origin);
            return true;
        }

        public static bool operator !=(ArchiveEntry left, ArchiveEntry right)
            => !(left == right);

        public static bool operator ==(ArchiveEntry left, ArchiveEntry right)
            => ReferenceEquals(left, right) || left is not null && left.Equals(right);

        public override int GetHashCode()
            => (((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(name)) * -1521134295 + EqualityComparer<ReadOnlyMemory<byte>>.Default.GetHashCode(payload)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(origin));

        public override bool Equals(object obj)
            => Equals(obj as ArchiveEntry);

        /// <summary>
        /// ReadOnlyMemory equality compares the backing object, offset and length, not the
        /// contents, so two entries holding identical bytes in separate arrays are unequal.
        /// </summary>
        public bool Equals(ArchiveEntry? other)
            => ReferenceEquals(this, other) || other is not null && EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(name, other.name) && EqualityComparer<ReadOnlyMemory<byte>>.Default.Equals(payload, other.payload) && EqualityComparer<string>.Default.Equals(origin, other.origin);
        
        public ArchiveEntry Clone() 
            => new ArchiveEntry(this);
        
        private ArchiveEntry(ArchiveEntry original)
        {
            name = original.name;
            payload = original.payload;
            origin = original.origin;
        }
        
        public void Deconstruct(out string Name, out ReadOnlyMemory<byte> payload, out string Source)
        {
            Name = GetName();
            payload = Payload;
            Source = Origin;
        }
    }
}
