/*
 * Reads a CsvFileSet record: a 32-bit _flag that is stored without description or decoding, then a
 * relative TimeFmt reference _time and a relative reference _title to a CsvFileOffsTab.
 * CsvFileOffsTab is an offset table whose entries are created as TStr objects and hold the csv
 * header strings.
 */
using System;
using System.IO;


namespace FenviDor.Build.Common.Structs
{
    public partial class CsvFileOffsTab : ObjectOffsetTab<TStr>
    {
        protected override string GetTypeName()
        {
            return "->TStr";
        }

        protected override TStr CreateObject()
        {
            return new TStr();
        }
    }

    public partial class CsvFileSet : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "CsvFileSet";
            }
            else
            {
                // A nested read takes the current position as the base for both relative
                // references.
                StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "_flag", "", null, parentId);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TimeFmt(), "_time", "日期时间格式", "->TimeFmt", null, null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CsvFileOffsTab(), "_title", "csv表头", "->CsvFileOffsTab", "csv表头", null, parentId, currentId++);
        }
    }
}
