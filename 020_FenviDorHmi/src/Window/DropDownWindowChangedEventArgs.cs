/*
 * Event arguments that carry the window involved when the drop-down or right-down window changes;
 * the two classes are identical apart from their names.
 */
using System;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Window
{
    public class DropDownWindowChangedEventArgs : EventArgs
    {
        public DropDownWindowChangedEventArgs(IWindowInformation window)
        {
            this.Window = window;
        }

        /// <summary>
        /// Marked CanBeNull and stored exactly as passed to the constructor, so handlers must allow
        /// for a null window.
        /// </summary>
        [CanBeNull]
        public IWindowInformation Window { get; private set; }
    }

    public class RightDownWindowChangedEventArgs : EventArgs
    {
        public RightDownWindowChangedEventArgs(IWindowInformation window)
        {
            this.Window = window;
        }

        [CanBeNull]
        public IWindowInformation Window { get; private set; }
    }
}
