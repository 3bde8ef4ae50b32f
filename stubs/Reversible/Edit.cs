// Stand-in for Reversible.Edit and Reversible.MergableEdit: one recorded change that can reverse itself.
namespace Reversible
{
    /// <summary>A recorded change. Reverse() undoes it and returns the edit that redoes it (often itself).</summary>
    public abstract class Edit
    {
        public abstract Edit Reverse();

        /// <summary>The edit's display name; an edit that has one overrides it.</summary>
        public virtual string Name
        {
            get { return string.Empty; }
        }

        /// <summary>Takes <paramref name="other"/>, recorded right after this edit, into this edit; false when it can't.</summary>
        public virtual bool MergeWith(Edit other)
        {
            return false;
        }

        public static void Switch<T>(ref T first, ref T second)
        {
            var t = first;
            first = second;
            second = t;
        }
    }

    /// <summary>An edit that a transaction offers each following edit to merge with (MergeWith).</summary>
    public abstract class MergableEdit : Edit
    {
    }

    /// <summary>Sets a value through a setter; reversing swaps the old and the new value.</summary>
    internal sealed class PropertyChangeEdit<T> : MergableEdit
    {
        private readonly System.Action<T> _setter;
        private T _oldValue;
        private T _newValue;

        public PropertyChangeEdit(System.Action<T> setter, T oldValue, T newValue)
        {
            _setter = setter;
            _oldValue = oldValue;
            _newValue = newValue;
        }

        public override Edit Reverse()
        {
            _setter(_oldValue);
            Switch(ref _oldValue, ref _newValue);
            return this;
        }

        public override bool MergeWith(Edit other)
        {
            var edit = other as PropertyChangeEdit<T>;
            if (edit == null || !Equals(edit._setter.Method, _setter.Method) || !ReferenceEquals(edit._setter.Target, _setter.Target))
                return false;
            _newValue = edit._newValue;
            return true;
        }
    }
}

namespace Reversible
{
    /// <summary>What a marker edit stands for.</summary>
    public enum MarkerTypes
    {
        /// <summary>The edit replays something that happened outside the recorded edits (another undo stack).</summary>
        Event,
    }

    /// <summary>An edit that marks a point in the history rather than a value change.</summary>
    public interface IEditMarker
    {
        MarkerTypes MarkerType { get; }
    }
}
