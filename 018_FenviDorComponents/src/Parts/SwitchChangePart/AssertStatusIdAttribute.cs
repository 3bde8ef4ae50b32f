using System;

namespace Torvoto.Checks.Attributes
{
    /// <summary>
    /// Marks a parameter that holds the id of an existing status. A marker for code analysis; it has no behaviour.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AssertStatusIdAttribute : Attribute
    {
    }
}
