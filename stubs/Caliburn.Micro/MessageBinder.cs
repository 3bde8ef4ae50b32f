// Stand-in for Caliburn.Micro's MessageBinder: the special values ($name) that Message.Attach arguments may name,
// added by the application and evaluated when an action runs.
using System;
using System.Collections.Generic;
using System.Windows;

namespace Caliburn.Micro
{
    /// <summary>What an action is running with: the element that raised it and the event's arguments.</summary>
    public class ActionExecutionContext
    {
        public FrameworkElement Source { get; set; }

        public object EventArgs { get; set; }
    }

    public static class MessageBinder
    {
        /// <summary>Special argument names ("$newValue") and how each is read from the running action.</summary>
        public static readonly Dictionary<string, Func<ActionExecutionContext, object>> SpecialValues =
            new Dictionary<string, Func<ActionExecutionContext, object>>(StringComparer.OrdinalIgnoreCase);
    }
}
