namespace Torvoto.Serializer
{
    using System;

    /// <summary>
    ///     Marks a class whose fields make up a record of the device image, written and read field by field in
    ///     their declared order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public sealed class StructConvertAttribute : Attribute
    {
    }
}
