/*
 * Writes one address/value pair after the base record's data: first the address as a 4-byte
 * unsigned integer, then the value through SerializationHelper.
 */
using System;
using System.IO;

namespace Records.AddressValues
{
    internal class AddressValueRecord : RecordBase
    {
        public uint Address;
        public object Value;

        #line hidden
		
[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void Write2(
    BinaryWriter writer
    ,
    SerializationContext context)
{
    base.Write2(writer, context);

    WriteAddress(
        writer
        ,
        Address);

    // This check runs after the address is written, so a null Value throws with the base data and
    // the address already in the writer.
    if (Value == null)
    {
        throw new System.InvalidOperationException("地址的_val不能为null。");
    }

    WriteValue(
        writer
        ,
        Value);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void WriteAddress(
    object writer
    ,
    uint value)
{
    ((BinaryWriter)writer).Write(value);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void WriteValue(
    object writer
    ,
    object value)
{
    // How the value's bytes are encoded depends on SerializationHelper.WriteValue.
    SerializationHelper.WriteValue(writer, value);
}

        #line default
    }
}
