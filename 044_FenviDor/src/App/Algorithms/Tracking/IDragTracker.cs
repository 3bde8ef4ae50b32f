/*
 * Declares a bound tracker for drags that returns an adjusted rectangle.
 */
using System.Windows;

namespace App.Algorithms.Tracking
{
    internal interface IDragTracker
    {
        void Start(Rect bound);
        Rect Track(Rect bound);
        void Stop();
    }
}
