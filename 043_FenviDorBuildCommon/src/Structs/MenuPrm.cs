/*
 * Reads menu component parameters: a flag with data-source and ordering bits, two 16-bit values,
 * an inline font and text alignment. It then reads relative references to the date format and
 * three Var registers. Inline and relative children share one index counter.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// Menu_Prm_结构定义
	/// </summary>
	public partial class MenuPrm : StructBase
	{









		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			// Inline reads take 0 (_ft) and 1 (_prm). Relative reads continue with _time 2, _reg
			// 3, _num 4 and _update 5.
			int index = 0;
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			else
			{
				this.StartReadPosition = reader.BaseStream.Position;
			}
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0~3 (数据来源-0-元件设定，1-用户名，2-历史日期)\r\n//bit4~6 (0-数据采样，1-事件报警)\r\n//bit7 (日期升降序 0-升序 1-降序)\r\n//bit8(Unicode)\r\n//bit9(字节交换)\r\n//bit10(GB字节交换)\r\n", null, parentId);

            // Two 16-bit fields, four bytes together, sit between _flag and the inline font.
            reader.ReadUInt16(node, "_iData", "数据采样后台索引号", "数据采样后台索引号", parentId);
			reader.ReadUInt16(node, "_res", "保留填零//190115:项目文本每行字符数", "保留填零//190115:项目文本每行字符数", parentId);

			BinaryReaderExtension.ReadBaseData(reader, node, context, () => new TFont(), "_ft", "显示字体", "->TFont", null, null, parentId,index++);

			BinaryReaderExtension.ReadBaseData(reader, node, context, () => new TxtPrm(), "_prm", "对齐属性", "->TxtPrm", null, null, parentId,index++);

			reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TimeFmt(), "_time", "历史日期时间格式", "->TimeFmt", "历史日期时间格式", null, parentId,index++);
	

            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_reg", "历史日期输出地址或项目文本地址", "->Var", "历史日期输出地址或项目文本地址", null, parentId,index++);
	

            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_num", "项目文本行数", "->Var", "项目文本行数", null, parentId,index++);
	

            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_update", "项目地址刷新位(自动复位)", "->Var", "项目地址刷新位(自动复位)", null, parentId,index++);
	
        }
	}
}
