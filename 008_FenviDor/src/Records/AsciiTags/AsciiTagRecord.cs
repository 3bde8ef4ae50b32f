/*
 * Writes a record made of an index and a tag. The tag's byte form, built with a length of 8, is
 * cached whenever Tag is set, and Write4 writes the base data, then the index as a 4-byte unsigned
 * integer, then those cached bytes.
 */
using System;
using System.IO;

namespace Records.AsciiTags
{
    internal class AsciiTagRecord : RecordBase
    {
        public uint Index;
        private object tag;
        /// <summary>
        /// Holds the encoded form of tag. Only the Tag setter updates it, so the two fields stay in
        /// step.
        /// </summary>
        private object tagBytes;

        #line hidden
		
public string Tag
{
    [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
        // Returns null if Tag was never assigned, since the field starts out null.
        return (string)tag;
    }

    [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    set
    {
        // A null tag is stored as an empty string, so the encoder below never receives null.
        tag = value ?? string.Empty;
        tagBytes = ToAsciiBytes(tag, 8);
    }
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void Write4(
    BinaryWriter writer
    ,
    SerializationContext context)
{
    base.Write4(writer, context);

    WriteIndex(
        writer
        ,
        Index);

    // Tag must have been set before this call. Otherwise tagBytes is still null, and
    // BinaryWriter.Write rejects a null byte array with ArgumentNullException.
    WriteTagBytes(
        writer
        ,
        tagBytes);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ToAsciiBytes(
    object text
    ,
    int length)
{
    return FenviDor.Build.Common.UsefulExtension.GetAsciiBytes((string)text, length);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void WriteIndex(
    object writer
    ,
    uint value)
{
    ((BinaryWriter)writer).Write(value);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void WriteTagBytes(
    object writer
    ,
    object bytes)
{
    ((BinaryWriter)writer).Write((byte[])bytes);
}

        #line default
    }
}
