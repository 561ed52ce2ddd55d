using System;
using System.Linq;

namespace WordStacks.Data
{
    /// <summary>
    /// A word stored as letter numbers, 1 for 'a' up to 26 for 'z'. Two words are equal when they
    /// hold the same letters in the same order.
    /// </summary>
    [Serializable]
    public class WordStacksIntString
    {
        public int[] Word;

        public int Length => Word.Length;

        public int this[int index] => Word[index];

        public static WordStacksIntString Create(int[] word)
        {
            return new WordStacksIntString { Word = word };
        }

        public override bool Equals(object obj)
        {
            var other = obj as WordStacksIntString;
            return !ReferenceEquals(other, null) && Word.SequenceEqual(other.Word);
        }

        public override int GetHashCode()
        {
            var hash = 17;
            foreach (var c in Word)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }

        public static bool operator ==(WordStacksIntString a, WordStacksIntString b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(WordStacksIntString a, WordStacksIntString b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return new string(Word.Select(c => (char)('A' + c - 1)).ToArray());
        }
    }
}
