using System;

namespace FenviDor.Validation
{
    /// <summary>
    /// Marks a type whose members belong to the public contract: they must stay public.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate, Inherited = false)]
    public sealed class CheckMemberPublicAttribute : Attribute
    {
    }
}
