/*
 * Reads one column description of a list: a flag whose low byte picks what the column shows, a
 * title string, a font fill brush and an array index. ListItmInfOffsTab lets an offset table
 * create these entries under the label ->ListItmInf.
 */
using System.IO;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    /// <summary>
    /// 列表数据条目信息
    /// </summary>
    [StructConvert] 
    internal class ListItmInf : StructBase 
    { 
        /// <summary>
        /// The brush is created up front so _brh is not null; _str gets no default and stays null
        /// until it is set.
        /// </summary>
        public ListItmInf()
        {
            _brh = new TBrush();
        }
        #region 属性(字段)
        /// <summary>
        /// //bit0~7(种类)-
        ///  //【报警事件】(0-序号,1-发生日期,2-发生时间,3-确认时间,4-恢复时间,5-编号,6-组别,7-级别,8-条目状态,9-发生次数,10-内容)
        ///  //【历史数据】(0-序号,1-日期,2-时间,)
        ///    　　　　　　(101-通道1, 102-通道2, 103-通道3, ..., 100+N-通道N)
        ///  //【操作日志】(0-序号,1-日期,2-时间,3-用户名,4-操作记录,)
        ///  //【用户权限】(0-序号,1-用户名,2-权限,3-自动注销时间,4-可编辑)
        /// </summary>
        public uint _flag;
    
        /// <summary>
        /// 标题栏描述
        /// </summary>
        public TStr _str;
    
        /// <summary>
        /// 栏目字体填充
        /// </summary>
        public TBrush _brh;
    
        /// <summary>
        /// //数组索引
        /// </summary>
        public uint _arrayIndex;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // Column kind codes depend on the list type: for historical data, channel N is coded
            // as 100+N, so channel 3 is 103, while the other list types use small codes starting
            // from 0.
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0~7(种类)-\r\n//【报警事件】(0-序号,1-发生日期,2-发生时间,3-确认时间,4-恢复时间,5-编号,6-组别,7-级别,8-条目状态,9-发生次数,10-内容)\r\n//【历史数据】(0-序号,1-日期,2-时间,)\r\n  　　　　　　(101-通道1, 102-通道2, 103-通道3, ..., 100+N-通道N)\r\n//【操作日志】(0-序号,1-日期,2-时间,3-用户名,4-操作记录,)\r\n//【用户权限】(0-序号,1-用户名,2-权限,3-自动注销时间,4-可编辑)\r\n");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_str", "标题栏描述", "->TStr", "标题栏描述", null);
            reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "栏目字体填充", "->TBrush", "栏目字体填充");
            reader.ReadUInt32(node, "_arrayIndex", "_arrayIndex", "//数组索引");
        }
    }
    
    internal class ListItmInfOffsTab : ObjectOffsetTab<ListItmInf>
    {
        protected override string GetTypeName()
        {
            return "->ListItmInf";
        }
        // 此处不会使用到上下文
        protected override ListItmInf CreateObject()
        {
            return new ListItmInf();
        }
    }
} 
