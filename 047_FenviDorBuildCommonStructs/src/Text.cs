/*
 * Reads a text element as three relatively addressed parts, in this order: the font array, the
 * text-parameter array and the label. Each array holds context.LanguageCount entries, read back to
 * back inside a single relative read, so each language gets its own font and layout. The Fonts and
 * TxtPrms lists are created empty in the constructor, and this read path does not fill them.
 */
using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    internal class Text : StructBase
    {
        #region _str 为文本库时,与 _font 和 _prm 指向数组,每项对应一个语种

        public TStr _str;

        #endregion 

        /// <summary>
        /// 字体
        /// </summary>
        public IList<TFont> Fonts { get; private set; }

        /// <summary>
        /// 文本参数
        /// </summary>
        public IList<TxtPrm> TxtPrms { get; private set; }

        public Text()
        {
            Fonts = new List<TFont>();
            TxtPrms = new List<TxtPrm>();
        }

        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node,
            GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "【若_str 为文本库,则_font和_prm指向数组,每项对应一个语种】\r\n" +
                               "【注1】N由标签类型决定，若“文本库”类型，则N为语种数。其他类型，N为1。";
            //——字体结构体DWORD数，_font
            reader.ReadRelativeData(StartReadPosition, node, context, t =>
            {
                // The loop bound comes from the context, not from the stream. With LanguageCount
                // 3, three TFont records are read one after another at the pointed position; with
                // 0, none are read.
                for (int i = 0; i < context.LanguageCount; i++)
                {
                    reader.ReadBaseData(
                        t, context, () => new TFont(), "字体",
                        "字体", "->TFont");
                }
            }, "_font", "TFont", "->TFont");

            //——文本参数结构体DWORD数，_prm
            reader.ReadRelativeData(StartReadPosition, node, context, t =>
            {
                for (int i = 0; i < context.LanguageCount; i++)
                {
                    reader.ReadBaseData(
                        t, context, () => new TxtPrm(),
                        "TxtPrm", "TxtPrm", "->TxtPrm");
                }
            }, "_prm", "TxtPrm", "->TxtPrm");

            //——标签结构体DWORD数，_str
            reader.ReadRelativeData(StartReadPosition, node, context,
                () => new TStr(), "_str", "TStr", "->TStr");
        }
    }
}
