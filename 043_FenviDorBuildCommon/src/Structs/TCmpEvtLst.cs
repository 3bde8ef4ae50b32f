/*
 * Reads an alarm-event list record: list base data, an event flag word, the display group range, a
 * selection pen read in place, four status-info sub-structures and a control register. For a
 * top-level record the flag word is decoded into text giving its kind, sort order and confirm
 * mode. Unknown codes are reported in that text rather than raising an error.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// 报警事件列表
	/// </summary>
	public partial class TCmpEvtLst : StructBase
	{
		/// <summary>
		/// _lst
		/// </summary>

		/// <summary>
		/// _evtFlg
		/// </summary>

		/// <summary>
		/// 显示分组,从_fromNo
		/// </summary>

		/// <summary>
		/// 显示分组,到_toNo
		/// </summary>

		/// <summary>
		/// 选中颜色
		/// </summary>

		/// <summary>
		/// 状态信息,[0]-触发,[1]-恢复,[2]-确认,[3]-未确认
		/// </summary>

		/// <summary>
		/// 控制寄存器(值为0显示所有报警事件等)
		/// </summary>


		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			// Ids go to sub-structures only: _lst 0, _selPen 1, _infs[0] to _infs[3] 2 to 5, and
			// _ctrlReg 6.
			int id = 0;
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context);
			}
			else
			{
				this.StartReadPosition = reader.BaseStream.Position;
			}

			reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpList(), "_lst", "列表基础数据", "->TCmpList", "列表基础数据", null, parentId, id++);
			var evtFlg = reader.ReadUInt32(node, "_evtFlg", "_evtFlg", "//bit0~2(种类)-(0-走马灯,1-报警事件历史,2-当前报警事件)\r\n//bit8~10(排序方式)-(0-按日期,1-按级别,2-按计数,)\r\n//bit12~14(确认方式)-(0-单击,1-双击,2-长按)\r\n", parentId: parentId);
			// Decoding happens only at top level, as it does for the curve record.
			if (string.IsNullOrEmpty(parentId))
			{
				ExplanEvtFlg(evtFlg);
			}
			reader.ReadUInt32(node, "_fromNo", "从_fromNo", "显示分组,从_fromNo", parentId: parentId);
			reader.ReadUInt32(node, "_toNo", "到_toNo", "显示分组,到_toNo", parentId: parentId);
			reader.ReadBaseData(node, context, () => new TPen(), "_selPen", "选中颜色", "->TPen", fieldDetail: "选中颜色", parentId: parentId, currentId: id++);
			// Each of the four status entries is read as a separate relative field with its own
			// index in the name, and all four share the full array description.
			reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtStatusInf(), "_infs[0]", "状态信息,[0]-触发", "->EvtStatusInf[]", "状态信息,[0]-触发,[1]-恢复,[2]-确认,[3]-未确认", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtStatusInf(), "_infs[1]", "状态信息,[1]-恢复", "->EvtStatusInf[]", "状态信息,[0]-触发,[1]-恢复,[2]-确认,[3]-未确认", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtStatusInf(), "_infs[2]", "状态信息,[2]-确认", "->EvtStatusInf[]", "状态信息,[0]-触发,[1]-恢复,[2]-确认,[3]-未确认", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtStatusInf(), "_infs[3]", "状态信息,[3]-未确认", "->EvtStatusInf[]", "状态信息,[0]-触发,[1]-恢复,[2]-确认,[3]-未确认", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_ctrlReg", "控制寄存器", "->Var", "控制寄存器(值为0显示所有报警事件等)", null, parentId, id++);
		}

		/// <summary>
		/// 解释事件种类
		/// </summary>
		/// <param name="fieldItem"></param>
		static private void ExplanEvtFlg(FieldItem<uint> fieldItem)
		{
			var flag = fieldItem.Value;
			var sb = new StringBuilder();
			sb.Append("evtFlg:");
			sb.AppendLine(flag.GetHexStr());

			// Example: flag 0x1102 gives kind 2 (当前报警事件), sort 1 (按级别) and confirm 1 (双击); bits
			// outside the three fields are not checked.
			ExplanType(sb, flag);
			ExplanSort(sb, flag);
			ExplanConf(sb, flag);

			fieldItem.Explanation = sb.ToString();
		}

		static private void ExplanConf(StringBuilder sb, uint flag)
		{
			// Bits 12–14 can hold 0 to 7, but only 0, 1 and 2 have names; any other value falls to
			// the 数据异常 line.
			var v = (flag >> 12) & 0x7;
			switch (v)
			{
				case 0x00:
					sb.AppendLine("bit12~14(确认方式):0-单击");
					break;
				case 0x01:
					sb.AppendLine("bit12~14(确认方式):1-双击");
					break;
				case 0x02:
					sb.AppendLine("bit12~14(确认方式):2-长按");
					break;
				default:
					sb.AppendLine("bit12~14(确认方式)数据异常:" + v);
					break;
			}
		}

		static private void ExplanSort(StringBuilder sb, uint flag)
		{
			// For 0x1102, (0x1102 >> 8) & 0x7 is 0x11 & 0x7, which is 1.
			var v = (flag >> 8) & 0x7;
			switch (v)
			{
				case 0x00:
					sb.AppendLine("bit8~10(排序方式):0-按日期");
					break;
				case 0x01:
					sb.AppendLine("bit8~10(排序方式):1-按级别");
					break;
				case 0x02:
					sb.AppendLine("bit8~10(排序方式):2-按计数");
					break;
				default:
					sb.AppendLine("bit8~10(排序方式)数据异常:" + v);
					break;
			}
		}

		static private void ExplanType(StringBuilder sb, uint flag)
		{
			// This is a three-bit field, so values 3 to 7 reach the default branch and are written
			// as abnormal data, and decoding never fails.
			var v = flag & 0x7;
			switch (v)
			{
				case 0x00:
					sb.AppendLine("bit0~2(种类):0-走马灯");
					break;
				case 0x01:
					sb.AppendLine("bit0~2(种类):1-报警事件历史");
					break;
				case 0x02:
					sb.AppendLine("bit0~2(种类):2-当前报警事件");
					break;
				default:
					sb.AppendLine("bit0~2(种类)数据异常:" + v);
					break;
			}
		}
	}
}
