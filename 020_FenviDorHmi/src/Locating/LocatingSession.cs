using System;
using System.Collections.Generic;
using System.Threading;

namespace FenviDor.Hmi.Locating
{
    /// <summary>Represents a session of locating property or field.</summary>
    public sealed class LocatingSession
    {
        /// <summary>
        /// Frames are a stack with index 0 as the origin and CurrentPosition as the top.
        /// </summary>
        internal IList<LocationStackFrame> Frames { get; private set; }

        public LocationStackFrame Origin { get; private set; }

        public object Parameter { get; private set; }

        public int CurrentPosition { get; private set; }

        /// <summary>
        /// CurrentPosition is -1 after the last pop, making Count 0 and IsEmpty true.
        /// </summary>
        public int Count { get { return CurrentPosition + 1; } }

        public bool IsLocatedStateCleared { get; private set; }

        public bool IsEmpty { get { return Count <= 0; } }

        public LocatingSession(IList<LocationStackFrame> frames, object parameter)
        {
            if (frames == null)
                throw new ArgumentNullException("frames");

            // At least one frame is required so Origin and the initial top exist.
            if (frames.Count < 1)
                throw new ArgumentOutOfRangeException("frames");

            Frames = frames;
            CurrentPosition = Frames.Count - 1;
            Origin = frames[0];
            Parameter = parameter;
        }

        public LocationStackFrame Pop()
        {
            // Post-decrement returns the top and then moves down; popping an empty session throws
            // from the list indexer.
            return Frames[CurrentPosition--];
        }

        public LocationStackFrame Peek()
        {
            return Frames[CurrentPosition];
        }

        /// <summary>
        /// Indicates does it has this object in session.
        /// </summary>
        public bool TryPopOver(object o)
        {
            // Frames above CurrentPosition were already popped; a match there counts as found
            // without moving.
            var index = CurrentPosition;
            //find first
            for (index = CurrentPosition + 1; index < Frames.Count; index++)
                
                if (Frames[index].Value == o)
                    return true;

            // Searches downward from the top by reference equality on Value.
            for (index = CurrentPosition; index >= 0 && Frames[index].Value != o; index--);

            if (index < 0)
                return false;

            // Pops the matching frame as well; with frames 0..4 and a match at 2, the position
            // becomes 1.
            CurrentPosition = index - 1;

            return true;
        }

        /// <summary>
        /// When match success,will return last frame match the predicate,and set <code>CurrentPosition</code> to the first frame that does not match. When the current frame does not match it will return null.
        /// </summary>
        public LocationStackFrame PopToLast(Func<LocationStackFrame, bool> predicate)
        {
            // Walks down while the predicate holds, keeping the deepest matching frame.
            LocationStackFrame last = null;
            var index = CurrentPosition;
            for (; index >= 0; index--)
            {
                var frame = Frames[index];
                if (!predicate(frame))
                {
                    // At least one frame matched, so stop on the first non-matching one, leaving
                    // it as the new top.
                    if (index != CurrentPosition)
                    {
                        CurrentPosition = index;
                        return last;
                    }
                    else
                    {
                        return null;
                    }
                }
                last = frame;
            }
            // Every frame matched, so the position ends at -1 and the session is empty.
            CurrentPosition = index;
            return last;
        }

        /// <summary>
        /// Predicate form of TryPopOver with the same search order and positioning.
        /// </summary>
        public bool TryPopOver(Func<LocationStackFrame, bool> func)
        {
            var index = CurrentPosition;
            //find first
            for (index = CurrentPosition + 1; index < Frames.Count; index++)

                if (func(Frames[index]))
                    return true;

            for (index = CurrentPosition; index >= 0 && !func(Frames[index]); index--) ;

            if (index < 0)
                return false;

            CurrentPosition = index - 1;

            return true;
        }

        public void ClearLocatedState()
        {
            if (IsLocatedStateCleared)
                return;

            IsLocatedStateCleared = true;
        }

        int _locatedInstanceCount = 0;

        public int LocatedInstanceCount { get { return _locatedInstanceCount; } }

        /// <summary>
        /// Atomic increment so concurrent locators can count without a lock.
        /// </summary>
        public void NewInstanceLocated()
        {
            // Don't lock.
            Interlocked.Increment(ref _locatedInstanceCount);
        }
    }

    /// <summary>
    /// One step of a path: a value plus either the property name or the list index it was reached
    /// by.
    /// </summary>
    public class LocationStackFrame
    {
        /// <summary>
        /// A root frame: the value has no owner, so neither a property name nor an index.
        /// </summary>
        public LocationStackFrame(object value)
        {
            Value = value;
        }

        public LocationStackFrame(object value, string propertyName, object owner)
        {
            Value = value;
            PropertyName = propertyName;
            Owner = owner;
        }

        /// <summary>
        /// This constructor leaves PropertyName null; the other leaves the index at -1.
        /// </summary>
        public LocationStackFrame(object value, int indexInList, object owner)
        {
            Value = value;
            Owner = owner;
            this._indexInList = indexInList;
        }

        /// <summary>
        /// Value of the frame.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Property name represents last property in <see cref="PropertyName"/>.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// -1 marks a frame reached through a property rather than a list.
        /// </summary>
        private int _indexInList = -1;

        /// <summary>
        /// Indicates does it operated on list,means <code>_indexInList > -1</code>.
        /// </summary>
        public bool IsInList { get { return _indexInList > -1; } }

        /// <summary>
        /// Index in list.
        /// </summary>
        public int IndexInList { get { return _indexInList; } set { _indexInList = value; } }

        /// <summary>
        /// Parent insatanceof this frame.
        /// </summary>
        public object Owner { get; set; }
    }
}
