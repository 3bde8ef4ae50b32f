/*
 * Top-level operation-log part model, with three sections: normal table and browse settings,
 * conditional display settings, and query/export settings.
 */
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Components.Parts.OperateLogPart
{
	public interface IOperateLogModel : IComponentModel, IGraphicModel, IHasComment
	{
		IOperateLogNormalModel OperateLogNormalInfo { get; }
		IDisplaySettingsWithConditionModel DisplaySettings { get; }
		IOperateLogQueryModel OperateLogQuery { get; }
	}
}
