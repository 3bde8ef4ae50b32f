/*
 * VNC client component: adds normal settings and conditional display settings to the shared
 * component, graphic and comment contracts.
 */
namespace FenviDor.Hmi.Components.Parts.VNCClientPart {
	using Parts.DisplaySettingsWithCondition;

	public interface IVNCClientModel : IComponentModel, IGraphicModel, IHasComment {
        /// <summary>
        /// 通常設定
        /// </summary>
		IVNCClientNormalModel NormalSettings { get; }

        /// <summary>
        /// 条件設定
        /// </summary>
		IDisplaySettingsWithConditionModel DisplaySettings { get; }
	}
}
