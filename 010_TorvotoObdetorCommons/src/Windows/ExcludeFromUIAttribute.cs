using System;

namespace Torvoto.Obdetor.Commons.Windows
{
    /// <summary>
    /// An attribute used with objects displayed in an PropertyGrid to indicate that the property should not be displayed.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class ExcludeFromUIAttribute : Attribute { }
}
