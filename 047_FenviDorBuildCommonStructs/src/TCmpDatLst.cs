/*
 * Maps a data-list component: a list base read first, then a data flag, a sampling segment ID, and
 * entries for channel titles and statistics.
 */
namespace FenviDor.Build.Common.Structs
{
    class TCmpDatLst : StructBase
    {
        public TCmpList _lst;
        
        /// <summary>
        /// //bit0()
        /// </summary>
        public uint _datFlg;
        /// <summary>
        /// 数据采样段ID
        /// </summary>
        public uint _id;
        /// <summary>
        /// 通道信息
        /// </summary>
        public LstChnPrmOffsTab _title;
        /// <summary>
        /// 统计信息
        /// </summary>
        public StatChnPrmOffsTab _stat;
        
        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpList(), "_lst", "列表基础数据", "->TCmpList", "列表基础数据");
            // _datFlg is recorded as a raw uint without an explanation decoder, unlike the flags
            // of the other components.
            reader.ReadUInt32(node, "_datFlg", "_datFlg", @"//bit0()
");
            // The ID and both tables follow the flag in layout order; moving one read shifts every
            // field after it.
            reader.ReadUInt32(node, "_id", "数据采样段ID", "数据采样段ID");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new LstChnPrmOffsTab(), "_title", "通道信息", "->LstChnPrmOffsTab", "通道信息");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new StatChnPrmOffsTab(), "_stat", "统计信息", "->StatChnPrmOffsTab", "统计信息");
        }
    }
}
