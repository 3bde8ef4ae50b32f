/*
 * Parses an e-mail recipient as a flag word, a 64-length address string and two 32-bit group mask
 * words, and binds that record to an offset table. It makes no relative reads, so a nested record
 * needs no anchor position.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class TRecipientInf : StructBase
    {
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            // Nested records skip the base call and read their fields straight from the current
            // position.
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0()", null, parentId);
           
            reader.ReadString(node, 64,"_email", "_email", "//邮件地址", parentId);
            // Two 32-bit words give 2 × 32 = 64 mask bits, the 64 groups the label names.
            reader.ReadUInt32Array(node, 2, "_groupMask", "_groupMask", "//分组（每个位对应一个分组，共支持64组", parentId);

        }
    }
    public partial class TRecipientInfOffsTab:ObjectOffsetTab<TRecipientInf>
    {
        protected override string GetTypeName()
        {
            return "->TRecipientInf";
        }

        protected override TRecipientInf CreateObject()
        {
            return new TRecipientInf();
        }
    }
}
