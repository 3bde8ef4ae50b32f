/*
 * Resolves a location path inside an XY chart. It takes the next frame from the context and
 * compares it with the shared frames of XYChartLocationTable. It then hands the rest of the path
 * to the location manager of the matching part. A frame that matches none of the four parts raises
 * NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart
{
	public class XYChartLocationManager : LocationManager, ILocationChecker
	{
		private readonly IXYChartModel _model;

		#region [Constructor]
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public XYChartLocationManager([NotNull] IXYChartModel model)
		{
			if (model == null) throw new ArgumentNullException("model");
			_model = model;
		}
		#endregion [Constructor]

		#region [LocationManager メンバ]
		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData)
		{
			// Dequeue consumes one frame, leaving the rest for the sub-manager. A frame that is
			// not a TabItemLocationFrame becomes null through the cast, matches nothing and ends
			// in the exception below.
			TabItemLocationFrame locationFrame = locatingContext.Dequeue() as TabItemLocationFrame;
			if (locationFrame == XYChartLocationTable.NormalInfo)
			{
				return new XYChartNormaLocationManager(_model.NormalInfo).TryGetData(locatingContext, getData);
			}
			else if (locationFrame == XYChartLocationTable.ChannelInfo)
			{
				return new XYChartChannelLocationManager(_model.ChannelInfo).TryGetData(locatingContext, getData);
			}
			else if (locationFrame == XYChartLocationTable.ScaleInfo)
			{
				return new XYChartScaleLocationManager(_model.ScaleInfo).TryGetData(locatingContext, getData);
			}
			else if (locationFrame == XYChartLocationTable.DisplaySettings)
			{
				return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
			}
			else
			{
				throw new NotRecognizedLocationFrameException(locationFrame);
			}
		} 
		#endregion [LocationManager メンバ]

		#region [ILocationChecker メンバ]
		/// <summary>
		/// Answers through the base class's IsLoactionValid.
		/// </summary>
		public bool CanLocate(LocatingContext locatingContext)
		{
			return IsLoactionValid(locatingContext);
		}	
		#endregion [ILocationChecker メンバ]
	}
}
