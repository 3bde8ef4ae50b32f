/*
 * Reads a text record made of three offsets, each resolved relative to StartReadPosition: one to
 * an array of TFont, one to an array of TxtPrm, and one to a TStr. Each array holds
 * context.LanguageCount entries, one per language. A shared counter numbers the three child
 * sections.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 文本STRUCT
    /// </summary>
    public partial class Text : StructBase
    {
        /// <summary>
        /// 文本内容指针
        /// </summary>




        /// <summary>
        /// 生成节点树
        /// </summary>
        /// <param name="reader">二进制读取流</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // currentId is incremented inside the callbacks and by the TStr read, so the id each
            // section gets depends on the order in which ReadRelativeData invokes them.
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "【若_str 为文本库,则_font和_prm指向数组,每项对应一个语种】\r\n" +
                    "【注1】N由标签类型决定，若“文本库”类型，则N为语种数。其他类型，N为1。";
            }
            else
            {
                // Nested reads must set StartReadPosition here, because all three offsets below
                // are measured from it.
                StartReadPosition = reader.BaseStream.Position;
            }
            #region 字体

            BinaryReaderExtension.ReadRelativeData(reader, StartReadPosition, node, context, (p) =>
            {
                string curId = CommonUtil.GenerateNewParentId(parentId, currentId++);
                // When LanguageCount is 0, no fonts are read. Otherwise the entries are read back
                // to back, indexed from 0 to LanguageCount − 1, all under the same id curId.
                for (int i = 0; i < context.LanguageCount; i++)
                {
                    reader.ReadBaseData(p, context, () => { return new TFont(); }, "字体" + i,
                        "字体" + i, "->TFont",
                        null, null, curId, i);
                }
            }, "_font", "TFont", "->TFont", null, null, parentId);
            #endregion

            #region 参数设备库
            BinaryReaderExtension.ReadRelativeData(reader, StartReadPosition, node, context, (p) =>
            {
                string curId = CommonUtil.GenerateNewParentId(parentId, currentId++);
                // Uses the same per-language loop as the fonts, but creates TxtPrm entries under
                // the next section id.
                for (int i = 0; i < context.LanguageCount; i++)
                {
                    reader.ReadBaseData(p, context, () => { return new TxtPrm(); }, "TxtPrm" + i,
                        "TxtPrm" + i, "->TxtPrm",
                        null, null, curId, i);
                }
            }, "_prm", "TxtPrm", "->TxtPrm", null, null, parentId);
            #endregion

            #region 读取 TStr指针
            // The post-increment gives the TStr pointer the next section id after the fonts and
            // parameters.
            reader.ReadRelativeData(StartReadPosition, node, context, () => { return new TStr(); }, "_str", "TStr", "->TStr", null, null, parentId, currentId++);
            #endregion
        }
    }
}
