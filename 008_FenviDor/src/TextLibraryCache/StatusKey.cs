/*
 * Composite dictionary key that pairs a Guid item id with an int status id. Two keys are equal
 * when both parts match. TextLibraryService uses it in textIds to map a text library item and
 * status to a text ID, and in lineBreakItemIds to map the same pair to a generated Guid. The ==
 * and != operators go through object.Equals, which handles null operands before calling the
 * overridden Equals.
 */
using System;

namespace TextLibraryCache {
    internal partial class TextLibraryService : FenviDor.Build.Services.FreezableService, TextLibraries.TextLibrary2, FenviDor.Hmi.TextLibrary.IReadonlyTextLibraryService {
        private class StatusKey : IEquatable<StatusKey>
        {
            private readonly Guid itemId;
            private readonly int statusId;
            public StatusKey(Guid itemId, int statusId)
            {
                this.itemId = itemId;
                this.statusId = statusId;
            }
            public bool Equals(StatusKey other)
            {
                if (other == null)
                {
                    return false;
                }
                if (object.ReferenceEquals(this, other))
                {
                    return true;
                }
                return this.itemId.Equals(other.GetItemId()) && this.GetStatusId() == other.GetStatusId();
            }
            public override bool Equals(Object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                if (object.ReferenceEquals(this, obj))
                {
                    return true;
                }
                // The exact runtime type is compared, so an object of any other type returns false
                // instead of failing on the cast below.
                if (this.GetType() != obj.GetType())
                {
                    return false;
                }
                return this.Equals((StatusKey)obj);
            }
            public override int GetHashCode()
            {
                // Multiplication binds tighter than XOR, so this is (hash * 397) ^ statusId, and
                // overflow wraps. For example, an item hash of 1 and status 2 give 397 ^ 2 = 399.
                return this.GetItemId().GetHashCode() * 397 ^ this.GetStatusId();
            }
            public static bool operator ==(StatusKey left, StatusKey right)
            {
                return object.Equals(left, right);
            }
            public static bool operator !=(StatusKey left, StatusKey right)
            {
                return !object.Equals(left, right);
            }
            public Guid GetItemId()
            {
                return this.itemId;
            }
            public int GetStatusId()
            {
                return this.statusId;
            }
        }
    }
}
