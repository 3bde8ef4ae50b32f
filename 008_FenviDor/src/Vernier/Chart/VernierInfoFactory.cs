/*
 * Builds the cursor info for a standard line chart model at build time, returning null when the
 * cursor is off. When it is on, both the visibility and coordinate addresses are compiled through
 * RegisterCompiler with the build context's services, and a pen is built from the cursor color for
 * the local device.
 */
using AddressCompiler;
using BuildContexts;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using Color = Torvoto.Presentation.ColorHelper;
using XYChartModel = FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYChartNormalModel;
namespace Vernier.Chart
{
	/// <summary>
	/// 标准折线图游标信息构建
	/// </summary>
    internal static class VernierInfoFactory
    {
		/// <summary>
		/// 根据标准折线图组件模型生成游标信息，未启用游标时返回 null
		/// </summary>
		/// <param name="model">标准折线图组件模型</param>
		/// <param name="context">工程编译上下文</param>
		public static VernierInf ToVernierInfo(this object model, object context)
		{
            VernierInf inf = null;
            // The cast throws if model is not an XYChartModel; context must likewise be an
            // IBuildContext.
            var m = (XYChartModel)model;
            if (m.UseCursor)
			{
                var services = ((IBuildContext)context).Services;
                // The local device is fetched only for its ColorBits, used when converting the
                // cursor color.
                var device = services.HmiProjectService().GetLocalDevice();
                inf = new VernierInf();
                inf._dspCtrl = RegisterCompiler.BuildAddressValue(m.CursorVisibilityAddress,
                                     services.RegisterTableService(),
                                     services.HmiProjectService(),
                                     services.AddressLabelService(),
                                     services.DeviceTagLibraryService(),
                                     services.SessionCache());
				inf._output = RegisterCompiler.BuildAddressValue(m.CursorCoordinateAddress,
									 services.RegisterTableService(),
									 services.HmiProjectService(),
									 services.AddressLabelService(),
									 services.DeviceTagLibraryService(),
									 services.SessionCache());
				// The color is converted for the device's color depth and the current model's BGR
				// setting; line style and width are fixed.
				inf._pen = new TPen()
								{
                                    _c = Color.ToColor(m.CursorColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
									_flag = 1, //（1 为实线 0为虚线）
									_width = 1 //画笔笔宽度
				};
			}
			// Stays null when UseCursor is false.
			return inf;
		}
	}
}
