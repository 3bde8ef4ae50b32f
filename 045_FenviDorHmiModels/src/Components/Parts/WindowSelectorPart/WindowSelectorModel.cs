/*
 * Converts window-selector components and their tab items between editable models and DTOs, and
 * lets rule checking, search and replace reach the addresses a web camera part uses. Load builds a
 * new model from a DTO, and Save writes a model back into a DTO the caller supplies; nested parts
 * are handed to their own Load and Save. For the web camera, boolean flags on the normal model
 * decide which of six addresses are active. The address provider, the location manager and the
 * search test the same flag combinations, so a location found by a search resolves back to the
 * same address. Checking goes from the camera to its normal settings, adds a location frame at
 * each level, and then checks each active address at its own location.
 */
namespace FenviDor.Hmi.Models.Components.Parts.WindowSelectorPart
{
	using Torvoto;
	using Torvoto.Annotations;
	using FenviDor.Components.Parts.WindowSelectorPart;
	using FenviDor.Hmi.Address;
	using FenviDor.Hmi.Models.Address;
	using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
	using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
	using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
	using System;

	/// <summary>
	/// The window-selector component model holds four optional sub-models on top of the data kept
	/// by the base component model.
	/// </summary>
	[Serializable]
	public class WindowSelectorModel : ComponentBaseModel
	{
		public override GraphicType GraphicType
		{
			get { return GraphicTypes.WindowSelector; }
		}

		/// <summary>
		/// Position reads through DisplaySettings. If the DTO given to Load had no display
		/// settings, DisplaySettings stays null and this getter throws a NullReferenceException.
		/// </summary>
		public override global::FenviDor.Hmi.Components.IGraphicPosition Position
		{
			get { return this.DisplaySettings.Position; }
		}

		public FenviDor.Hmi.Models.Components.Parts.WindowSelectorPart.WindowSelectorCommonModel CommonInfo
		{
			get;
			set;
		}

		public FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel GraphProperty
		{
			get;
			set;
		}

		public FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel ControlSettingsProperty
		{
			get;
			set;
		}

		public FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel DisplaySettings
		{
			get;
			set;
		}

		/// <summary>
		/// Rejects a null DTO, then fills a new instance through LoadCore. The result is never
		/// null, although some of its sub-models may be.
		/// </summary>
		[NotNull]
		public static WindowSelectorModel Load(FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorInfoDto windowSelectorInfoDto)
		{
			if (windowSelectorInfoDto == null)
			{
				throw new ArgumentNullException("windowSelectorInfoDto");
			}
			var model = new WindowSelectorModel();
			model.LoadCore(windowSelectorInfoDto);
			return model;
		}

		private void LoadCore(FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorInfoDto windowSelectorInfoDto)
		{
			// Each sub-model is built only when the DTO carries the matching part. A missing part
			// leaves the property null instead of creating an empty default, and Save later skips
			// it.
			if (windowSelectorInfoDto.CommonInfo != null)
			{
				CommonInfo = FenviDor.Hmi.Models.Components.Parts.WindowSelectorPart.WindowSelectorCommonModel.Load(windowSelectorInfoDto.CommonInfo);
			}
			if (windowSelectorInfoDto.GraphProperty != null)
			{
				GraphProperty = FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel.Load(windowSelectorInfoDto.GraphProperty);
			}
			if (windowSelectorInfoDto.ControlSettingsProperty != null)
			{
				ControlSettingsProperty = FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel.Load(windowSelectorInfoDto.ControlSettingsProperty);
			}
			if (windowSelectorInfoDto.DisplaySettings != null)
			{
				DisplaySettings = FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel.Load(windowSelectorInfoDto.DisplaySettings, false);
			}

			// The base class reads its own part of the same DTO after the four sub-models are set.
			base.LoadCore(windowSelectorInfoDto);
		}

		/// <summary>
		/// Writes into the DTO passed in and returns that same instance, so callers can chain the
		/// call or ignore the return value.
		/// </summary>
		public global::FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorInfoDto Save(global::FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorInfoDto windowSelectorInfoDto)
		{
			if (windowSelectorInfoDto == null)
			{
				throw new ArgumentNullException("windowSelectorInfoDto");
			}

			// A null sub-model leaves the DTO's matching part exactly as it was: it is neither
			// cleared nor overwritten.
			if (CommonInfo != null)
			{
				// An existing sub-DTO is reused and updated in place. A new one is created only
				// when the target has none, so any data the DTO already held is written over field
				// by field.
				if (windowSelectorInfoDto.CommonInfo == null)
				{
					windowSelectorInfoDto.CommonInfo = new FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorCommonInfoDto();
				}
				CommonInfo.Save(windowSelectorInfoDto.CommonInfo);
			}
			if (GraphProperty != null)
			{
				if (windowSelectorInfoDto.GraphProperty == null)
				{
					windowSelectorInfoDto.GraphProperty = new FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto();
				}
				GraphProperty.Save(windowSelectorInfoDto.GraphProperty);
			}
			if (ControlSettingsProperty != null)
			{
				if (windowSelectorInfoDto.ControlSettingsProperty == null)
				{
					windowSelectorInfoDto.ControlSettingsProperty = new FenviDor.Components.Parts.ControlSettingsPropertyInfoDto();
				}
				ControlSettingsProperty.Save(windowSelectorInfoDto.ControlSettingsProperty);
			}
			if (DisplaySettings != null)
			{
				if (windowSelectorInfoDto.DisplaySettings == null)
				{
					windowSelectorInfoDto.DisplaySettings = new FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto();
				}
				DisplaySettings.Save(windowSelectorInfoDto.DisplaySettings);
			}

			// The base class writes its own fields last, after all four sub-parts are in place.
			base.Save(windowSelectorInfoDto);
			return windowSelectorInfoDto;
		}

	}
}
namespace FenviDor.Hmi.Models.Components.Parts.WindowSelectorPart
{
	using Torvoto;
	using Torvoto.Annotations;
    using FenviDor.Components.Parts.WindowSelectorPart;
    using System;
    using System.Collections.Generic;

	/// <summary>
	/// One tab of a window selector, copied field by field to and from its DTO, with no null checks
	/// on the individual values.
	/// </summary>
	[Serializable]
    public class WindowSelectorTabItemModel : ModelBaseModel
    {
        public int TabIndex
        {
            get; 
            set;
        }

        public Guid WindowId
        {
            get; 
            set;
        }

        /// <summary>
        /// Holds the tab's title strings keyed by an integer. Load and Save pass this dictionary by
        /// reference.
        /// </summary>
        public Dictionary<int, string> TabTitle
        {
            get; 
            set;
        }

        public Guid TabTitleId
        {
            get; 
            set;
        }

        public bool UseLabel
        {
            get; 
            set;
        }

		[NotNull]
		public static WindowSelectorTabItemModel Load(WindowSelectorTabItemDto windowSelectorTabItemDto)
		{
			if (windowSelectorTabItemDto == null)
			{
				throw new ArgumentNullException("windowSelectorTabItemDto");
			}

			var model = new WindowSelectorTabItemModel();
			model.LoadCore(windowSelectorTabItemDto);
			return model;
		}

	    private void LoadCore(WindowSelectorTabItemDto windowSelectorTabItemDto)
	    {
		    TabIndex = windowSelectorTabItemDto.TabIndex;
		    WindowId = windowSelectorTabItemDto.WindowId;
		    // The DTO's dictionary instance is assigned directly, so the model and the DTO share
		    // one object, and a change made through either one is visible in both.
		    TabTitle = windowSelectorTabItemDto.TabTitle;
			TabTitleId = windowSelectorTabItemDto.TabTitleId;
		    UseLabel = windowSelectorTabItemDto.UseLabel;
	    }

		public void Save(WindowSelectorTabItemDto windowSelectorTabItemDto)
		{
			if (windowSelectorTabItemDto == null)
			{
				throw new ArgumentNullException("windowSelectorTabItemDto");
			}

			windowSelectorTabItemDto.TabIndex = TabIndex;
			windowSelectorTabItemDto.WindowId = WindowId;
			// The model's dictionary is handed to the DTO as the same instance, and the DTO keeps
			// it from this point on.
			windowSelectorTabItemDto.TabTitle = TabTitle;
			windowSelectorTabItemDto.TabTitleId = TabTitleId;
			windowSelectorTabItemDto.UseLabel = UseLabel;
		}
	}
}
namespace FenviDor.Hmi.Models.Components.Parts.WebCameraPart
{
	using Torvoto;
	using Torvoto.Annotations;
	using FenviDor.Hmi.Components.Parts.WebCameraPart;
	using FenviDor.Hmi.Models.Rule;

	/// <summary>
	/// The entry point for rule checks on a web camera part. It holds the camera model and sends
	/// the checking down to its normal settings.
	/// </summary>
	public class WebCameraChecker : IChecker
	{
		private readonly IWebCameraModel _model;

		public WebCameraChecker([NotNull] IWebCameraModel model)
		{
			_model = model ?? throw new System.ArgumentNullException(nameof(model));
		}

		public void Check([NotNull] FenviDor.Hmi.Rule.IRuleContext ruleContext, [NotNull] FenviDor.Locating.Location parentLocation)
		{
			if (ruleContext == null)
			{
				throw new System.ArgumentNullException(nameof(ruleContext));
			}
			if (parentLocation == null)
			{
				throw new System.ArgumentNullException(nameof(parentLocation));
			}

			// A new normal-settings checker is created on each call. Its parent location gets the
			// WebCameraNormalModel tab frame added, so every reported location begins at that tab.
			new WebCameraNormalChecker(_model.WebCameraNormalModel).Check(ruleContext, parentLocation.AppendNew(WebCameraLocationTable.WebCameraNormalModel));
		}
	}
}
namespace FenviDor.Hmi.Models.Components.Parts.WebCameraPart
{
	using Torvoto;
	using Torvoto.Annotations;
	using FenviDor.Hmi.Address;
	using FenviDor.Hmi.Components.Parts.WebCameraPart;
	using FenviDor.Hmi.Models.Address;
	using FenviDor.Hmi.Models.Rule;
	using FenviDor.Hmi.Rule;
	using FenviDor.Locating;
	using System;

	/// <summary>
	/// Checks each address that the normal settings' flags enable, reporting each one at the
	/// location built for it.
	/// </summary>
	public class WebCameraNormalChecker : IChecker
	{
		private readonly IWebCameraNormalModel _model;

		public WebCameraNormalChecker([NotNull] IWebCameraNormalModel model)
		{
			_model = model ?? throw new System.ArgumentNullException(nameof(model));
		}

		public void Check([NotNull] FenviDor.Hmi.Rule.IRuleContext ruleContext, [NotNull] FenviDor.Locating.Location parentLocation)
		{

			if (ruleContext == null)
			{
				throw new System.ArgumentNullException(nameof(ruleContext));
			}
			if (parentLocation == null)
			{
				throw new System.ArgumentNullException(nameof(parentLocation));
			}

			// Gets the search results for the active addresses under parentLocation from the
			// address provider. For example, if only UseState is true, one result is returned,
			// located at parentLocation plus the StateAddress frame.
			foreach (FenviDor.Hmi.SearchAndReplace.Address.AddressSearchResult searchResult in new WebCameraNormalAddressProvider(_model).GetAddresses(parentLocation))
			{
				AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, false);
			}
		}
	}
}
namespace FenviDor.Hmi.Models.Components.Parts.WebCameraPart
{
	using Torvoto;
	using Torvoto.Annotations;
	using FenviDor.Hmi.Components.Parts.WebCameraPart;
	using FenviDor.Hmi.Locating;
	using FenviDor.Hmi.Models.Locating;
	using FenviDor.Locating;
	using System;

	/// <summary>
	/// Resolves a location path to one of the six web camera addresses, using the same flag
	/// conditions as WebCameraNormalAddressProvider.
	/// </summary>
	public class WebCameraNormalLocationManager : LocationManager
	{
		private readonly IWebCameraNormalModel _model;

		public WebCameraNormalLocationManager([NotNull] IWebCameraNormalModel model)
		{
			_model = model ?? throw new ArgumentNullException(nameof(model));
		}

		protected override bool GetDataCore([NotNull] FenviDor.Hmi.Locating.LocatingContext locatingContext, global::System.Action<object> getData = null)
		{
			if (locatingContext == null)
			{
				throw new System.ArgumentNullException(nameof(locatingContext));
			}

			// Takes one frame off the front of the context to choose the address, and leaves the
			// rest of the frames for the address's own location manager.
			IdentityLocationFrame identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
			if (identityLocationFrame == WebCameraLocationTable.RegisterAddress)
			{
				// A disabled address cannot be reached by location, so the method returns false
				// here, just as the provider never yields this address.
				if (_model.UseDefaultConfig && _model.UseRegisterSetParameter)
				{
					// With no frames left, the address itself is the target: it goes to the
					// optional callback and the method returns true. If frames remain, they point
					// inside the address, and the address's own manager resolves them.
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(_model.RegisterAddress);
						}
						return true;
					}
					return new FenviDor.Hmi.Models.Address.AddressLocationManager(_model.RegisterAddress).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			else if (identityLocationFrame == WebCameraLocationTable.DynamicRtspAddress)
			{
				if (_model.UseRtspConfig && _model.UseDynamicRtspSet)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(_model.DynamicRtspAddress);
						}
						return true;
					}
					return new FenviDor.Hmi.Models.Address.AddressLocationManager(_model.DynamicRtspAddress).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			else if (identityLocationFrame == WebCameraLocationTable.StateAddress)
			{
				// Example: for a location made only of the StateAddress frame with UseState true,
				// the callback gets StateAddress and the method returns true. With UseState false
				// it returns false.
				if (_model.UseState)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(_model.StateAddress);
						}
						return true;
					}
					return new FenviDor.Hmi.Models.Address.AddressLocationManager(_model.StateAddress).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			else if (identityLocationFrame == WebCameraLocationTable.ScreenshotFunctionAddress)
			{
				if (_model.UseScreenshotFunction)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(_model.ScreenshotFunctionAddress);
						}
						return true;
					}
					return new FenviDor.Hmi.Models.Address.AddressLocationManager(_model.ScreenshotFunctionAddress).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			else if (identityLocationFrame == WebCameraLocationTable.RegisterSetLocationAddress)
			{
				if (_model.UseScreenshotFunction && _model.UseRegisterSetLocation)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(_model.RegisterSetLocationAddress);
						}
						return true;
					}
					return new FenviDor.Hmi.Models.Address.AddressLocationManager(_model.RegisterSetLocationAddress).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			else if (identityLocationFrame == WebCameraLocationTable.ControlAddress)
			{
				if (_model.UseControl)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
						{
							getData(_model.ControlAddress);
						}
						return true;
					}
					return new FenviDor.Hmi.Models.Address.AddressLocationManager(_model.ControlAddress).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			else
			{
				// Any frame that matches none of the six address frames throws instead of
				// returning false.
				throw new NotRecognizedLocationFrameException(identityLocationFrame);
			}
		}
	}
}
namespace FenviDor.Hmi.Models.Components.Parts.WebCameraPart
{
	using FenviDor.Locating;

	/// <summary>
	/// The named frames that make up web camera locations. The location manager compares against
	/// these same members when it resolves a path.
	/// </summary>
	public class WebCameraLocationTable
    {
        /// <summary>
        /// Unlike the fields below, this property builds a new frame on every read.
        /// </summary>
        public static IdentityLocationFrame RegisterAddress
        {
            get { return new IdentityLocationFrame("RegisterAddress"); }
        }
        public static TabItemLocationFrame WebCameraNormalModel = new TabItemLocationFrame("WebCameraNormalModel");
		public static IdentityLocationFrame DynamicRtspAddress = new IdentityLocationFrame("DynamicRtspAddress");
		public static IdentityLocationFrame StateAddress = new IdentityLocationFrame("StateAddress");
		public static IdentityLocationFrame ScreenshotFunctionAddress = new IdentityLocationFrame("ScreenshotFunctionAddress");
		public static IdentityLocationFrame RegisterSetLocationAddress = new IdentityLocationFrame("RegisterSetLocationAddress");
		public static IdentityLocationFrame ControlAddress = new IdentityLocationFrame("ControlAddress");
	}
}
namespace FenviDor.Hmi.Models.Components.Parts.WebCameraPart
{
	using Torvoto.Annotations;
	using FenviDor.Hmi.Address;
	using FenviDor.Hmi.Components.Parts.WebCameraPart;
	using FenviDor.Hmi.Locating;
	using FenviDor.Hmi.Models.Address;
	using FenviDor.Hmi.SearchAndReplace.Address;
	using FenviDor.Locating;
	using System;
	using System.Collections.Generic;

	public class WebCameraNormalAddressProvider : AddressProvider
	{
		private readonly IWebCameraNormalModel _model;

		public WebCameraNormalAddressProvider([NotNull] IWebCameraNormalModel model)
		{
			_model = model ?? throw new ArgumentNullException(nameof(model));
		}

		/// <summary>
		/// Yields the active addresses lazily in a fixed order: register, dynamic RTSP, state,
		/// screenshot function, register set location, control. Example: if only
		/// UseScreenshotFunction is true, just ScreenshotFunctionAddress is yielded, because the
		/// register-set-location case also needs UseRegisterSetLocation.
		/// </summary>
		public override IEnumerable<IWritableAddress> GetAddresses()
		{
			if (_model.UseDefaultConfig && _model.UseRegisterSetParameter)
			{
				yield return _model.RegisterAddress;
			}
			if (_model.UseRtspConfig && _model.UseDynamicRtspSet)
			{
				yield return _model.DynamicRtspAddress;
			}
			if (_model.UseState)
			{
				yield return _model.StateAddress;
			}
			if (_model.UseScreenshotFunction)
			{
				yield return _model.ScreenshotFunctionAddress;
			}
			if (_model.UseScreenshotFunction && _model.UseRegisterSetLocation)
			{
				yield return _model.RegisterSetLocationAddress;
			}
			if (_model.UseControl)
			{
				yield return _model.ControlAddress;
			}
		}

		/// <summary>
		/// Builds the complete result list at once. Each active address is searched under
		/// parentLocation plus its own frame, so the locations that come back can be resolved again
		/// through WebCameraNormalLocationManager.
		/// </summary>
		protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation, [NotNull] Func<IAddress, bool> filter)
		{
			List<AddressSearchResult> results = new List<AddressSearchResult>();
			if (_model.UseDefaultConfig && _model.UseRegisterSetParameter)
			{
				results.AddRange(AddressUtils.FindAddress(_model.RegisterAddress, parentLocation.AppendNew(WebCameraLocationTable.RegisterAddress), filter));
			}
			if (_model.UseRtspConfig && _model.UseDynamicRtspSet)
			{
				results.AddRange(AddressUtils.FindAddress(_model.DynamicRtspAddress, parentLocation.AppendNew(WebCameraLocationTable.DynamicRtspAddress), filter));
			}
			if (_model.UseState)
			{
				results.AddRange(AddressUtils.FindAddress(_model.StateAddress, parentLocation.AppendNew(WebCameraLocationTable.StateAddress), filter));
			}
			// Enabled by UseScreenshotFunction alone, which matches the provider and the location
			// manager.
			if (_model.UseScreenshotFunction && _model.UseScreenshotFunction)
			{
				results.AddRange(AddressUtils.FindAddress(_model.ScreenshotFunctionAddress, parentLocation.AppendNew(WebCameraLocationTable.ScreenshotFunctionAddress), filter));
			}
			if (_model.UseScreenshotFunction && _model.UseRegisterSetLocation)
			{
				results.AddRange(AddressUtils.FindAddress(_model.RegisterSetLocationAddress, parentLocation.AppendNew(WebCameraLocationTable.RegisterSetLocationAddress), filter));
			}
			if (_model.UseControl)
			{
				results.AddRange(AddressUtils.FindAddress(_model.ControlAddress, parentLocation.AppendNew(WebCameraLocationTable.ControlAddress), filter));
			}
			return results;
		}

		/// <summary>
		/// Resolves the located address through the location manager, gives it to the options to
		/// produce a replacement, and returns that replacement. Writing it back into the model is
		/// not done here.
		/// </summary>
		protected override IAddress ReplaceAddressCore([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
		{
			return options.Replace(new WebCameraNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext));
		}
	}
}
