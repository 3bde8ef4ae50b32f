/*
 * Declares members to read indexed points and a current index, and to start, offset, commit or
 * abort a drag.
 */
#region Imports

using System.Windows;

#endregion

namespace Gestures
{
    internal interface IDragGesture
    {
        #region Public Properties

        int CurrentIndex { get; }

        #endregion

        #region Public Methods

        Point PointAt(int index);

        void Start(int prevIndex);

        void Drag(Vector offset);

        void Commit();

        void Abort();

        #endregion
    }
}
