/*
 * Message box outcomes, each with Description text. Unknow, at 0, is the default.
 */
using System.ComponentModel;

namespace FenviDor.Hmi.ImportExport
{
	public enum EnumAddressLableMsgBoxResult
	{
		[Description("未知")] Unknow,
		[Description("跳过")] Skip,
		[Description("覆盖")] Override,
		[Description("取消")] Cancel
	}
}
