using System;

namespace FenviDor.Validation
{
    /// <summary>
    /// Marks a type that belongs to the public contract: it must stay public.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate, Inherited = false)]
    public sealed class CheckTypePublicAttribute : Attribute
    {
    }
}
