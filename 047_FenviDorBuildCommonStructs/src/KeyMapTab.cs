using System.Text;
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 组合键映射表
    /// </summary>
    internal class KeyMapTab : StructBase
    {


        public uint _flag { get; set; }
        //映射表中的按键个数
        public int _n { get; set; }

        public int[,] _keys { get; set; }


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag");
            // The length read below is n * 2 * 4 bytes, i.e. two 4-byte values per key; n = 3
            // reads 24 bytes.
            var n = reader.ReadInt32(node, "_n", "按键个数");


            ExplainMappingTab(reader.ReadString(Encoding.ASCII, node, n.Value * 2 * 4, "_keys", "映射值"));
        }

        private void ExplainMappingTab(FieldItem<string> readString)
        {
            var sb = new StringBuilder();

            // The explanation splits the text into 4-character pieces, two per key, so it assumes
            // 8 characters per key, matching the 8 bytes read; with 24 bytes this gives 3 rows.
            var a = readString.Value.Length / 8;
            for (var n = 0; n < a; n++)
            {
                for (var r = 0; r < 2; r++)
                {
                    sb.AppendLine("key[" + n + "][" + r + "]=" + readString.Value.Substring((2 * n + r) * 4, 4));
                }
            }
            readString.Explanation = sb.ToString();
        }
    }
}
