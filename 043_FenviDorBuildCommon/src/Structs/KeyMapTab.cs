/*
 * Reads a key-mapping table: a flag, a key count _n, then an ASCII block holding two
 * four-character values per key. A root read also splits that block into a per-key tooltip.
 */
using System;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class KeyMapTab : StructBase
    {



        public KeyMapTab()
        {

        }

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);

			var fieldItem =  reader.ReadInt32(node, "_n", "按键个数", null, parentId,true);
			// The length is _n × 2 × 4, so _n = 3 reads 24 characters.
			var item = BinaryReaderExtension.ReadString(reader, Encoding.ASCII, node, fieldItem.Value * 2 * 4,"_keys", "映射值", parentId, null);
            if (string.IsNullOrEmpty(parentId))
            {
                // 执行一次
                ExplainMappingTab(item);
            }
        }

        private void ExplainMappingTab(FieldItem<string> readString)
        {
			StringBuilder sb = new StringBuilder();
            // The row count comes from the string actually returned, not from _n. A trailing part
            // shorter than 8 characters is skipped, and an empty string gives an empty
            // explanation.
            int num = readString.Value.Length / 8;
			for (int i = 0; i < num; i++)
			{
				for (int k = 0; k < 2; k++)
				{
					// Entry [i][k] starts at (2i + k) × 4, so key[1][1] is the four characters at
					// offset 12.
					sb.AppendLine($"key[{i}][{k}]={readString.Value.Substring((2 * i + k) * 4, 4)}");
				}
			}
            readString.Explanation = sb.ToString();
        }
    }
}
