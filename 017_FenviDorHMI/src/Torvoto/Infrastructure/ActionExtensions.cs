using System;

namespace Torvoto.Infrastructure
{
    /// <summary>
    /// Runs a set-up action on an object and hands the object on, as 017's indicator word-state
    /// editor does with the condition editors it resolves.
    /// </summary>
    public static class ActionExtensions
    {
        public static T Action<T>(this T target, Action<T> action)
        {
            action(target);
            return target;
        }
    }
}
