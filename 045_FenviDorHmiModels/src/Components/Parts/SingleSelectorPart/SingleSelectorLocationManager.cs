/*
 * Resolves a location path inside a single selector to the object it points at. It reads the path
 * one frame at a time. The first frame picks the model section, and the rest of the context goes
 * to that section's own location manager. Address replacement and rule-result navigation reach
 * section data this way, using the frames from SingleSelectorLocationTable.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Models;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSetting;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart
{
	public class SingleSelectorLocationManager : FenviDor.Hmi.Models.Locating.LocationManager, ILocationChecker
	{
		private readonly ISingleSelectorModel _model;

		public SingleSelectorLocationManager([NotNull] ISingleSelectorModel model)
		{
			if (model == null)
				throw new ArgumentNullException("model");

			_model = model;
		}

		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
		{
			if (locatingContext == null)
				throw new ArgumentNullException("locatingContext");

			// Dequeue consumes the section frame, so the section manager receives only the
			// remaining frames. A frame that is not a TabItemLocationFrame becomes null through
			// the as cast, matches no section and ends in NotRecognizedLocationFrameException.
			var location = locatingContext.Dequeue() as TabItemLocationFrame;
			if (location == SingleSelectorLocationTable.NormalInfo)
				return new SingleSelectorNormalLocationManager(_model.NormalInfo).TryGetData(locatingContext, getData);
			if (location == SingleSelectorLocationTable.SettingInfo)
				return new SingleSelectorSettingLocationManager(_model.SettingInfo).TryGetData(locatingContext, getData);
			if (location == SingleSelectorLocationTable.GraphProperty)
				return new GraphPropertyLocationManager(_model.GraphProperty).TryGetData(locatingContext, getData);
			if (location == SingleSelectorLocationTable.ControlSettingsProperty)
				return new ControlSettingsPropertyLocationManager(_model.ControlSettingsProperty).TryGetData(locatingContext, getData);
			if (location == SingleSelectorLocationTable.DisplaySettings)
				return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
			else if (location == SingleSelectorLocationTable.CommunicationSetting)
				return new CommunicationSettingLocationManager(_model.CommunicationSetting).TryGetData(locatingContext, getData);
			else
				throw new NotRecognizedLocationFrameException(location);
		}

		/// <summary>
		/// Delegates to the base class validity check, so a path counts as locatable under the same
		/// rules the base applies.
		/// </summary>
		public bool CanLocate(LocatingContext locatingContext)
		{
			return IsLoactionValid(locatingContext);
		}
	}
}
