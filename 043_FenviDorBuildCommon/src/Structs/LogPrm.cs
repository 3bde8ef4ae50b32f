/*
 * Reads operation-log parameters: a flag word, then seven relative references in fixed order.
 * These are the extended store, five message texts for grade switching, login and logout, and the
 * signature register, with the index running 0 to 6 across them. All seven are read whatever the
 * flag holds; the flag bit meanings appear only in its field description.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// Log_Prm_结构定义
	/// </summary>
	public partial class LogPrm : StructBase
	{
		// uint


		// TStr

		// TStr

		// TStr

		// TStr

		// TStr

			
		// Var

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			int index = 0;
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
		    else
			{
				// Captured before the flag read so all seven references use the first byte of this
				// struct as their base.
				this.StartReadPosition = reader.BaseStream.Position;
			}
			reader.ReadUInt32(node, "_flag", "日志标记", "//bit0(_switchGradeOk~_logout等5个字段存在)\r\n//bit1(记录切换等级成功信息)\r\n//bit2(记录切换等级失败信息)\r\n//bit3(记录用户登录成功信息)\r\n//bit4(记录用户登录失败信息)\r\n//bit5(记录用户注销信息)\r\n//bit31(操作日志显示数值和标签内容)", null, parentId);
            reader.ReadRelativeData(base.StartReadPosition, node, context,() => new TExStore(),"_store", "扩展存储", "->TExStore",null, null, parentId,index++);

            reader.ReadRelativeData(base.StartReadPosition, node, context,() => new TStr(),"_switchGradeOk", "切换等级成功", "->TStr",null, null, parentId,index++);

            reader.ReadRelativeData(base.StartReadPosition, node, context,() => new TStr(),"_switchGradeNg", "切换等级失败", "->TStr",null, null, parentId,index++);

            reader.ReadRelativeData(base.StartReadPosition, node, context,() => new TStr(),"_loginOk", "用户登录成功", "->TStr",null, null, parentId,index++);

            reader.ReadRelativeData(base.StartReadPosition, node, context,() => new TStr(),"_loginNg", "用户登录失败", "->TStr",null, null, parentId,index++);
            reader.ReadRelativeData(base.StartReadPosition, node, context,() => new TStr(),"_logout", "用户注销", "->TStr",null, null, parentId,index++);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_sign", "签名寄存器", "->Var", null, null, parentId, index++);

        }
	}
}
