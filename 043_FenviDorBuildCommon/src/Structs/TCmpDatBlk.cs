/*
 * Reads a curve-control record from a binary stream into a StructNode tree: the chart base data, a
 * flag word, the sampling interval and six more sub-structures, read in layout order through the
 * reader's extension methods. For a top-level record, three private helpers turn the flag word
 * into readable text for its two direction fields.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// 曲线控件
	/// </summary>
	public partial class TCmpDatBlk : StructBase
	{
		/// <summary>
		/// 曲线基础数据
		/// </summary>

		/// <summary>
		/// _datFlg
		/// </summary>

		/// <summary>
		/// 采样时间间隔
		/// </summary>

		/// <summary>
		/// 触发条件
		/// </summary>

		/// <summary>
		/// 清除控制
		/// </summary>

		/// <summary>
		/// 通道地址
		/// </summary>

		/// <summary>
		/// 通道信息
		/// </summary>

		/// <summary>
		/// 时间轴刻度
		/// </summary>

		/// <summary>
		/// 数据轴刻度
		/// </summary>

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			// Counts only the sub-structure reads, so _lst gets 0, _trig 1 and so on up to
			// _sclDatas at 6; the plain integer reads do not advance it.
			int id = 0;
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context);
			}
			else
			{
				// Inside a parent the base call is skipped, so the start position passed to the
				// relative reads below is taken from the current stream position.
				this.StartReadPosition = reader.BaseStream.Position;
			}

			reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpChart(), "_lst", "曲线基础数据", "->TCmpChart", "曲线基础数据", null, parentId, id++);
			// The calls follow the binary layout, and the returned field item is kept so its bits
			// can be explained.
			var dataFlag = reader.ReadUInt32(node, "_datFlg", "_datFlg", "//bit0~1(时间轴方向)-(0-向上,1-向下,2-向左,3-向右)\r\n\t\t\t\t\t//bit2~3(数据轴方向)-(0-向上,1-向下,2-向左,3-向右)", parentId: parentId);
			// Only a top-level record gets the decoded flag text.
			if (string.IsNullOrEmpty(parentId))
			{
				ExplanDatFlag(dataFlag);
			}
			reader.ReadUInt32(node, "_time", "_time", "采样时间间隔(单位百毫秒)", parentId: parentId);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_clear", "清除控制", "->Var", "清除控制", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new ChartChnRegOffsTab(), "_chReg", "通道地址", "->ChartChnRegOffsTab", "通道地址", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new ChartChnPrmOffsTab(), "_chInf", "通道信息", "->ChartChnPrmOffsTab", "通道信息", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new TimeScaleInf(), "_sclTime", "时间轴刻度", "->TimeScaleInf", "时间轴刻度", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new DataScaleInf(), "_sclDatas", "数据轴刻度", "->DataScaleInf", "数据轴刻度", null, parentId, id++);
		}

		/// <summary>
		/// 解释数据轴方向
		/// </summary>
		/// <param name="fieldItem"></param>
		private void ExplanDatFlag(FieldItem<uint> fieldItem)
		{
			var flag = fieldItem.Value;
			var sb = new StringBuilder();
			sb.Append("datFlag:");
			sb.AppendLine(flag.GetHexStr());

			// The time-axis line is written before the data-axis line, and bits above 3 are not
			// decoded.
			ExplanTimeDir(sb, flag);
			ExplanDataDir(sb, flag);

			fieldItem.Explanation = sb.ToString();
		}
		static private void ExplanDataDir(StringBuilder sb, uint flag)
		{
			// Bits 2–3 hold the data-axis direction: for flag 0x0B, (0x0B >> 2) & 0x3 is 2, which
			// gives the 向左 line.
			var v = (flag >> 2) & 0x3;
			switch (v)
			{
				case 0x00:
					sb.AppendLine("bit2~3(数据轴方向)-0-向上");
					break;
				case 0x01:
					sb.AppendLine("bit2~3(数据轴方向)-1-向下");
					break;
				case 0x02:
					sb.AppendLine("bit2~3(数据轴方向)-2-向左");
					break;
				case 0x03:
					sb.AppendLine("bit2~3(数据轴方向)-3-向右");
					break;
				default:
					throw new InvalidOperationException("异常的数据:" + v);
			}
		}

		static private void ExplanTimeDir(StringBuilder sb, uint flag)
		{
			// Bits 0–1 hold the time-axis direction: for flag 0x0B, 0x0B & 0x3 is 3, which gives
			// the 向右 line.
			var v = flag & 0x3;
			switch (v)
			{
				case 0x00:
					sb.AppendLine("bit0~1(时间轴方向)-0-向上");
					break;
				case 0x01:
					sb.AppendLine("bit0~1(时间轴方向)-1-向下");
					break;
				case 0x02:
					sb.AppendLine("bit0~1(时间轴方向)-2-向左");
					break;
				case 0x03:
					sb.AppendLine("bit0~1(时间轴方向)-3-向右");
					break;
				default:
					throw new InvalidOperationException("异常的数据:" + v);
			}
		}
	}
}
