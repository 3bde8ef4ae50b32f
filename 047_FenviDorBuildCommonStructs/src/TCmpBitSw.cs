/*
 * Maps a bit-switch component: a button base, a switch flag word and read and write Var entries,
 * read in that order from the binary stream into a StructNode. ExplanFlag decodes the flag's field
 * item by calling ExplanSw and ExplanAction, which describe bits 16 to 18 and bits 20 to 23.
 */
using FenviDor.Build.Common.Structs;


namespace FenviDor.Build.Common.Structs
{
    class TCmpBitSw : StructBase
    {
        public TCmpButton _button;
        public uint _swFlg;
        public Var _read;
        public Var _write;
        
        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // The whole button structure comes first in the layout, before _swFlg, and is read as
            // a full TCmpButton.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpButton(), "_button", "按钮基础数据", "->TCmpButton", "按钮基础数据");
            ExplanFlag(reader.ReadUInt32(node, "_swFlg", "_swFlg", @"//bit16~18(切换功能)-(0-开,1-关,2-取反,3-复位)
//bit20~23(动作ID)-( 0x1-按下,0x2-弹起)
"));
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_read", "读地址", "->Var", "读地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_write", "写地址", "->Var", "写地址");
        }


        static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var value = fieldItem.Value;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("flag:");
            builder.AppendLine(value.GetHexStr());
            ExplanSw(builder, value);
            ExplanAction(builder, value);
            fieldItem.Explanation = builder.ToString();
        }

        static void ExplanAction(System.Text.StringBuilder sb, uint flag)
        {
            // Four-bit action ID at bits 20 to 23; only 1 (press) and 2 (release) are named, so 0
            // and 3 to 15 report abnormal data. Example: 0x00120000 gives action 1, press.
            var s = flag >> 20 & 15u;
            switch (s)
            {
                case 0x1:
                    sb.AppendLine("bit20~23(动作ID):0x1-按下");
                     break;
                case 0x2:
                    sb.AppendLine("bit20~23(动作ID):0x2-弹起");
                    break;
                default:
                    sb.AppendLine("bit20~23(动作ID)数据异常:" + s);
                    break;
            }
        }
        static void ExplanSw(System.Text.StringBuilder sb, uint flag)
        {
            // Three-bit switch function: 0 on, 1 off, 2 invert, 3 reset, and 4 to 7 abnormal. For
            // 0x00120000, (0x120000 >> 16) & 7 = 2, invert.
            var s = flag >> 16 & 7u;
            switch (s)
            {
                case 0:
                    sb.AppendLine("bit16~18(切换功能):0-开");
                    break;
                case 1:
                    sb.AppendLine("bit16~18(切换功能):1-关");
                    break;
                case 2:
                    sb.AppendLine("bit16~18(切换功能):2-取反");
                    break;
                case 3:
                    sb.AppendLine("bit16~18(切换功能):3-复位");
                    break;
                default:
                    sb.AppendLine("bit16~18(切换功能)数据异常:" + s);
                    break;
            }
        }
    }
}
