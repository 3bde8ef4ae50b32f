/*
 * Reads a trial-use record: three UInt32 fields (flag, advance reminder time, product ID), then
 * four sub-records through ReadRelativeData. The sub-records are a Var with the trial hours or end
 * time, and three OperGrps action groups for reminder, extension success and authorization
 * success. The flag is stored with its bit legend only.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
	partial class PreUse : StructBase
    {


		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			base.GenerateStructNode(reader, node, context);
			reader.ReadUInt32(node, "_flag", "_flag", "//bit0~2(试用期限) -(0-指定日期,1-累计时间)\r\n//bit4~6(授权方式)-(0-授权码,1-远程授权)");
			reader.ReadUInt32(node, "_remindTime", "提前提醒时间", "提前提醒时间(天数或小时数)");
			reader.ReadUInt32(node, "_id", "产品ID");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_endUse", "试用期小时数或截止时间", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new OperGrps();
			}, "_acts[0]", "执行动作-预提醒", "->OperGrps");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new OperGrps();
			}, "_acts[1]", "执行动作-延期成功", "->OperGrps");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new OperGrps();
			}, "_acts[2]", "执行动作-授权成功", "->OperGrps");
		}
	}
}
