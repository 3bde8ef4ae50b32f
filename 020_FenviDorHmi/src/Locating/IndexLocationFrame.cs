using System;

namespace FenviDor.Locating
{
    /// <summary>
    /// A step that picks the item at Index of a list. Two frames are equal when they are of the same
    /// type and have the same index.
    /// </summary>
    [Serializable]
    public class IndexLocationFrame : LocationFrame, IEquatable<IndexLocationFrame>
    {
        public IndexLocationFrame(int index)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index");
            Index = index;
        }

        public int Index { get; private set; }

        public override LocationFrame Clone()
        {
            return new IndexLocationFrame(Index);
        }

        /// <summary>
        /// One-based for the reader: index 0 is shown as "1".
        /// </summary>
        public override string GetDescription()
        {
            return (Index + 1).ToString();
        }

        public override string ToString()
        {
            return GetType().Name + ":" + Index;
        }

        public bool Equals(IndexLocationFrame other)
        {
            if ((object)other == null)
                return false;
            return other.GetType() == GetType() && Index == other.Index;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IndexLocationFrame);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (GetType().GetHashCode() * 397) ^ Index;
            }
        }

        public static bool operator ==(IndexLocationFrame left, IndexLocationFrame right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(IndexLocationFrame left, IndexLocationFrame right)
        {
            return !Equals(left, right);
        }
    }
}
