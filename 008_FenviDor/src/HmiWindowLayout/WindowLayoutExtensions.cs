/*
 * Converts an HMI window model into the build-time structures for one window: a WindowData record
 * with flag bits, popup bounds, cascaded-window ids, title text, background, border, grouped
 * window actions and the list of graphic, timer and data-transmission parts. BuildWindowData is
 * the entry point; it first ORs flag bits into WindowData through ApplyWindowEffects, then fills
 * the remaining fields by calling the other public helpers in turn. ComputeWindowId gives every
 * window type its own numeric range, and action targets, cascaded links and the record itself all
 * use it. Failures are reported as LocationException carrying the window's location frame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Models.Window.Action;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Window;
using TextLookup;

namespace HmiWindowLayout
{
	internal static class WindowLayoutExtensions
	{
		/// <summary>
		/// The casts run as soon as this is called, but YieldTitleTexts is an iterator, so a
		/// missing text library entry only throws once the result is enumerated.
		/// </summary>
		public static IEnumerable<TitleTextItem> EnumerateTitleTexts(this object window, object context)
		{
			return YieldTitleTexts((HmiWindowModel)window, (BuildContext)context);
		}

		/// <summary>
		/// Yields one item per title content entry. TextLibrary titles take their text from the
		/// library entry; Custom titles use each entry's own label. Any other title type yields
		/// nothing.
		/// </summary>
		private static IEnumerable<TitleTextItem> YieldTitleTexts(HmiWindowModel info, BuildContext buildContext)
		{
			var titleSetting = (TitleSettingModel)info.TitleSettingInfo;
			var titleType = titleSetting.Type;

			if (titleType == TitleSettingType.TextLibrary)
			{
				var textLibraryItem = ((IReadonlyTextLibraryService)buildContext.Services.ProjectStore).Items.TryGetValue(titleSetting.TextLibID);

				if (textLibraryItem == null)
				{
					throw new InvalidOperationException("找不到编码为：" + titleSetting.TextLibID + "的文本库条目。");
				}

				foreach (var content in titleSetting.TitleSettingContentInfos)
				{
					// Only the first status text of the library entry is read, for every content
					// entry. An entry with no status texts gives empty strings, but the content's
					// fonts are still yielded.
					var statusItem = textLibraryItem.StatusTexts.FirstOrDefault();

					if (statusItem == null)
					{
						yield return new TitleTextItem((IReadonlyFont)content.FontInfo, string.Empty);
						continue;
					}

					// The content's LanguageSN selects the language text. A language missing from
					// the status text gives an empty string rather than null.
					var languageText = statusItem.LanguageTexts.TryGetValue(content.LanguageSN);
					yield return new TitleTextItem((IReadonlyFont)content.FontInfo, languageText != null ? languageText.Text : string.Empty);
				}
			}
			else if (titleType == TitleSettingType.Custom)
			{
				foreach (var content in titleSetting.TitleSettingContentInfos)
				{
					yield return new TitleTextItem((IReadonlyFont)content.FontInfo, content.LabelContent);
				}
			}
		}

		public static WindowData BuildWindowData(this object window, object context, object layoutService)
		{
			try
			{
				var windowModel = (HmiWindowModel)window;
				var buildContext = (BuildContext)context;
				var data = new WindowData();

				// ApplyWindowEffects runs first and only ORs bits into YkQ0KUA9Lt, so the fields
				// set below do not depend on it.
				ApplyWindowEffects(window, data, context);

				// Uses a zero offset, so a Custom popup lands exactly at PopupX/PopupY.
				data.W2T0YuK923 = ComputePopupLocation(window, default(Vector));
				data.uWD0sTQq70 = (byte)windowModel.SecurityLevel;
				data.wHi0lTNGwN = (byte)windowModel.NewSecurityLevel;
				data.FRM0UxLp9m = ComputeWindowId(window);

				// Bottom, middle and top cascaded windows go into slots 0, 1 and 2. An empty
				// reference stores 0; otherwise the catalog's build id is cast to int.
				data.DgL06DjI0j[0] = (int)(windowModel.BottomCascadedWindow.IsEmpty() ? 0u : ((IWindowCatalog)buildContext.Services.DeviceStore).GetWindowBuildId(windowModel.BottomCascadedWindow));
				data.DgL06DjI0j[1] = (int)(windowModel.MiddleCascadedWindow.IsEmpty() ? 0u : ((IWindowCatalog)buildContext.Services.DeviceStore).GetWindowBuildId(windowModel.MiddleCascadedWindow));
				data.DgL06DjI0j[2] = (int)(windowModel.TopCascadedWindow.IsEmpty() ? 0u : ((IWindowCatalog)buildContext.Services.DeviceStore).GetWindowBuildId(windowModel.TopCascadedWindow));

				data.rqo0MCWnng = BuildTitleText(window, context);
				data.kFn0zxRDbi = BackgroundFactory.NY4H8KSO8R(windowModel.WindowBackground, buildContext);
				data.acdjZR2pIh = BackgroundFactory.PuRHy3LTXg(windowModel.WindowBackground, buildContext, new Size(windowModel.Width, windowModel.Height));

				var localDevice = (ILocalDevice)((IReadonlyDeviceService)buildContext.Services.TagStore).GetLocalDevice();

				data.zOQj2bAQXl = ColorHelper.ToColor(windowModel.WindowBorder.BorderColor, localDevice.ColorBits, localDevice.ReverseColor);
				data.nPSjIiMXqJ = Convert.ToByte(windowModel.WindowBorder.BorderThickness);
				data.ohTjgv78tF = (byte)windowModel.WindowBackground.Opacity;

				data.YpUjopgaUo = GroupWindowActions(window, context);
				data.VeijxUKLnK = BuildTimerAndDataItems(window, context, layoutService);

				var titleSetting = (TitleSettingModel)windowModel.TitleSettingInfo;

				// When the title has its own background colour, both colour fields get the same
				// converted value, and TRckvN1Hj4 is set to 1. ApplyWindowEffects sets bit 65536
				// on the same condition.
				if (titleSetting.IsUseBackgroundColor)
				{
					data.aMNj3kpEgb = new ColorSettings
					{
						TRckvN1Hj4 = 1u,
						YL0kVGuRk9 = ColorHelper.ToColor(titleSetting.BackgroundColor, localDevice.ColorBits, localDevice.ReverseColor),
						uA8kBKNX4H = ColorHelper.ToColor(titleSetting.BackgroundColor, localDevice.ColorBits, localDevice.ReverseColor)
					};
				}

				return data;
			}
			catch (LocationException ex)
			{
				if ((ComponentLocationFrame)ex.qutrsIbOjd() == null)
				{
					ex.RR6rKYb9eR(WindowLocationTable.ProperitesTable.Normal);
				}

				ex.M4Lr6pqyyb((WindowLocationFrame)HmiWindowHelper.GetLocationFrame((IHmiWindowModel)window));
				throw ex;
			}
			catch (Exception)
			{
				var ex = new LocationException();
				ex.RR6rKYb9eR(WindowLocationTable.ProperitesTable.Normal);
				ex.M4Lr6pqyyb((WindowLocationFrame)HmiWindowHelper.GetLocationFrame((IHmiWindowModel)window));
				throw ex;
			}
		}

		public static FenviDor.Build.Common.Structs.Text BuildTitleText(this object window, object context)
		{
			var windowModel = (HmiWindowModel)window;
			var buildContext = (BuildContext)context;
			FenviDor.Build.Common.Structs.Text text = null;

			// Returns null for a non-popup window or a popup without a title bar, so WindowData
			// then carries no title text.
			if (!windowModel.IsPopup || !windowModel.ShowTitleBar)
			{
				return text;
			}

			text = new FenviDor.Build.Common.Structs.Text();

			var titleSetting = (TitleSettingModel)windowModel.TitleSettingInfo;

			// Only Custom and TextLibrary set mOse4QEVSY; any other type leaves it unset but still
			// adds fonts and borders.
			if (titleSetting.Type == TitleSettingType.Custom)
			{
				text.mOse4QEVSY = ((ITextLookup)buildContext.Services.ProjectStore).GetTStr((TextLibraryItem)TextLibraryHelper.jaOvyY8yOs(titleSetting, buildContext));
			}
			else if (titleSetting.Type == TitleSettingType.TextLibrary)
			{
				text.mOse4QEVSY = ((ITextLookup)buildContext.Services.ProjectStore).GetTStr(titleSetting.TextLibID);
			}

			// Adds exactly one font and one default border per configured language, in the
			// language service's order. The font comes from the title content whose LanguageSN
			// equals the language Id; if there is none, the language's own font is used.
			foreach (var languageInfo in ((IReadonlyLanguageConfigService)buildContext.Services.UnitStore).Languages)
			{
				var textContent = titleSetting.TitleSettingContentInfos.FirstOrDefault(t => t.LanguageSN == languageInfo.Id);

				text.Fonts.Add((FileBrowserPartItem)(textContent == null
					? FontFactory.FLCLMYwUdv(languageInfo.Font, buildContext)
					: FontFactory.FLCLMYwUdv(textContent.FontInfo, buildContext)));
				text.U0netX2kaR().Add(CreateDefaultBorder());
			}

			return text;
		}

		/// <summary>
		/// Calls BitHelper.SetBits on O9r0LmtZD1 twice, with arguments (8, 3, 1) and (12, 3, 1).
		/// Every language's title border gets this same value.
		/// </summary>
		private static BorderOptions CreateDefaultBorder()
		{
			var result = new BorderOptions();
			Torvoto.BitHelper.SetBits(ref result.O9r0LmtZD1, 8, 3, 1);
			Torvoto.BitHelper.SetBits(ref result.O9r0LmtZD1, 12, 3, 1);
			return result;
		}

		public static LayoutMetrics ComputePopupLocation(this object window, Vector offset = default(Vector))
		{
			var windowModel = (HmiWindowModel)window;
			var result = new LayoutMetrics();

			// Width and height are clamped to at least 2 for the right and bottom edges, so right
			// is always at least left + 1. The centring below uses the unclamped size.
			double width = Math.Max(2d, windowModel.Width);
			double height = Math.Max(2d, windowModel.Height);

			if (!windowModel.IsPopup)
			{
				result.GGeWxbxEwP = 0;
				result.WYEWXXxXya = 0;
			}
			else
			{
				var popupPosition = windowModel.PopupPosition;

				// Example: a 800x480 display and a 400x200 window give left 200 and top 140, then
				// right 599 and bottom 339. Convert.ToInt16 rounds to the nearest even value on .5
				// and throws OverflowException outside the short range.
				if (popupPosition == HMIWindowPopupPosition.Center)
				{
					var displayX = Torvoto.Core.AppService.Invoke<int>("GetCurrentDisplayX", new object[0]);
					var displayY = Torvoto.Core.AppService.Invoke<int>("GetCurrentDisplayY", new object[0]);
					result.GGeWxbxEwP = Convert.ToInt16((displayX - windowModel.Width) / 2d + offset.X);
					result.WYEWXXxXya = Convert.ToInt16((displayY - windowModel.Height) / 2d + offset.Y);
				}
				else if (popupPosition == HMIWindowPopupPosition.Custom)
				{
					result.GGeWxbxEwP = Convert.ToInt16(windowModel.PopupX + offset.X);
					result.WYEWXXxXya = Convert.ToInt16(windowModel.PopupY + offset.Y);
				}
				else
				{
					// Any popup position other than Center or Custom is rejected.
					throw new InvalidOperationException("弹出位置异常:" + windowModel.PopupPosition);
				}
			}

			// Right and bottom are inclusive edges: left + width - 1. A non-popup window at 0,0
			// with width 800 ends at 799.
			result.bVXW36MFkK = Convert.ToInt16(result.GGeWxbxEwP + width - 1d);
			result.ou2Wby4AkJ = Convert.ToInt16(result.WYEWXXxXya + height - 1d);

			return result;
		}

		public static ActionResultGroup GroupWindowActions(this object window, object context)
		{
			var result = new ActionResultGroup();

			// One ActionGroupItem is built per distinct ActionType. A window with no actions gives
			// null, not an empty group.
			var actionGroups = ((HmiWindowModel)window).Actions.GroupBy(t => t.ActionType).ToList();
			var actionGroupCount = actionGroups.Count();

			if (actionGroupCount < 1)
			{
				return null;
			}

			for (int i = 0; i < actionGroupCount; i++)
			{
				var group = actionGroups.ElementAt(i);
				var actionItem = new ActionGroupItem();

				// Each known type ORs a fixed code into a fresh item's m6n00bMT3C. Types not
				// listed leave it 0 but still produce an item.
				switch (group.Key)
				{
					case HMIWindowActionType.Open:
						actionItem.m6n00bMT3C |= 0x0101u;
						break;
					case HMIWindowActionType.Close:
						actionItem.m6n00bMT3C |= 0x0102u;
						break;
					case HMIWindowActionType.SlideLeft:
						actionItem.m6n00bMT3C |= 0x0203u;
						break;
					case HMIWindowActionType.SlideRight:
						actionItem.m6n00bMT3C |= 0x0204u;
						break;
					case HMIWindowActionType.SlideUp:
						actionItem.m6n00bMT3C |= 0x0201u;
						break;
					case HMIWindowActionType.SlideDown:
						actionItem.m6n00bMT3C |= 0x0202u;
						break;
				}

				actionItem.KO10jnwrWd = new ActionPayload
				{
					D2wTH8ZkAN = BuildActionCollection(window, context, group)
				};

				result.xpTA67BVBB().Add(actionItem);
			}

			return result;
		}

		private static ActionCollection BuildActionCollection(object window, object context, IEnumerable<HMIWindowActionModel> actions)
		{
			var buildContext = (BuildContext)context;
			var myList = new ActionCollection();
			var selfWindowId = ComputeWindowId(window);
			// The window's position among Main windows sorted by Id; the Next and Last targets are
			// resolved from this index.
			var myIndex = buildContext.Services.DeviceStore.GetWindows(WindowType.Main).OrderBy(t => t.Id).ToList().IndexOf((HmiWindowModel)window);

			foreach (var item in actions)
			{
				// Non-switch actions target the window itself. SwitchPage actions are added only
				// for Main windows when IsDefaultSlidingAround is set; otherwise they are dropped.
				if (item.ExecuteType != HMIWindowExecuteType.SwitchPage)
				{
					myList.xpTA67BVBB().Add(ActionFactory.HLtHuq6XD0(item, buildContext, selfWindowId));
				}
				else if (((HmiWindowModel)window).Type == WindowType.Main && buildContext.Services.ExtendedPropertyInfoService.IsDefaultSlidingAround)
				{
					AddSwitchPageAction(buildContext, item, myList, myIndex, selfWindowId);
				}
			}

			return myList;
		}

		private static void AddSwitchPageAction(BuildContext context, HMIWindowActionModel action, ActionCollection actions, int index, uint selfWindowId)
		{
			switch (action.SwitchPageType)
			{
				case HMIWindowSwitchPageType.Next:
					actions.xpTA67BVBB().Add(ResolveSwitchTarget(context, index, action, selfWindowId));
					break;
				case HMIWindowSwitchPageType.Last:
					actions.xpTA67BVBB().Add(ResolvePreviousItem(context, index, action, selfWindowId));
					break;
				case HMIWindowSwitchPageType.Assigned:
					// Adds one action per Main window whose UniqueId matches. No match adds
					// nothing; several matches add several actions.
					foreach (var basicWindow in ((IWindowCatalog)context.Services.DeviceStore).GetWindows(WindowType.Main).Where(m => m.UniqueId == action.SwitchPage))
					{
						actions.xpTA67BVBB().Add(ActionFactory.HLtHuq6XD0(action, context, ComputeWindowId(basicWindow)));
					}
					break;
				default:
					throw new InvalidEnumArgumentException("Invalid enum type:" + action.SwitchPageType);
			}
		}

		/// <summary>
		/// The last Main window targets itself. Otherwise it targets the next window by Id, unless
		/// that window's Id exceeds 29000. Example: Ids 1, 2, 29001 with index 1 picks windows[1],
		/// the current window.
		/// </summary>
		private static ResolvedAction ResolveSwitchTarget(BuildContext context, int index, HMIWindowActionModel action, uint selfWindowId)
		{
			if (index == ((IWindowCatalog)context.Services.DeviceStore).GetWindows(WindowType.Main).Count() - 1)
			{
				return ActionFactory.HLtHuq6XD0(action, context, selfWindowId);
			}

			var windows = ((IWindowCatalog)context.Services.DeviceStore).GetWindows(WindowType.Main).OrderBy(t => t.Id).ToArray();
			var window = windows[index + 1].Id > 29000 ? windows[index] : windows[index + 1];

			return ActionFactory.HLtHuq6XD0(action, context, ComputeWindowId(window));
		}

		private static ResolvedAction ResolvePreviousItem(BuildContext context, int index, HMIWindowActionModel action, uint selfWindowId)
		{
			// The first Main window targets itself; any other targets the window just before it in
			// Id order.
			if (index == 0)
			{
				return ActionFactory.HLtHuq6XD0(action, context, selfWindowId);
			}

			var window = ((IWindowCatalog)context.Services.DeviceStore).GetWindows(WindowType.Main).OrderBy(t => t.Id).ToArray()[index - 1];

			return ActionFactory.HLtHuq6XD0(action, context, ComputeWindowId(window));
		}

		public static PartItemList BuildTimerAndDataItems(this object window, object context, object layoutService)
		{
			var settings = new PartItemList();

			try
			{
				var buildContext = (BuildContext)context;
				var windowModel = (HmiWindowModel)window;

				// Parts are added in a fixed order: graphic parts with their own ids first, then
				// every timer, then every data-transmission item. Timers and data-transmission
				// items share the id 0x0801.
				foreach (Tuple<uint, ComponentPart> destinationGraphic in ((GraphicLayoutService)layoutService).GgV2GLZXZa((IGraphicModel)window).LKC2002JeZ(default(Vector), buildContext).ToList())
				{
					settings.To0AWyavvp().Add(new IdValuePair<ComponentPart>(destinationGraphic.Item1, destinationGraphic.Item2));
				}

				foreach (TimerItemModel timerItemModel in ((TimerListModel)windowModel.TimerList).Timers)
				{
					settings.To0AWyavvp().Add(new IdValuePair<ComponentPart>(0x0801u, (ComponentPart)TimerItemFactory.Fg1vx8G4TN(timerItemModel, buildContext)));
				}

				foreach (DataTransmissionItemModel dataTransmissionItemModel in ((DataTransmissionListModel)windowModel.DataTransmissionListInfo).DataTransmission)
				{
					settings.To0AWyavvp().Add(new IdValuePair<ComponentPart>(0x0801u, (ComponentPart)DataItemFactory.tsYLvIumPK(dataTransmissionItemModel, buildContext)));
				}

				return settings;
			}
			catch (LocationException ex)
			{
				ex.M4Lr6pqyyb((WindowLocationFrame)HmiWindowHelper.GetLocationFrame((IHmiWindowModel)window));
				throw ex;
			}
		}

		public static uint ComputeWindowId(this object window)
		{
			// Each window type is shifted into its own range. Example: Popup Id 5 gives 30005 and
			// Keyboard Id 5 gives 50205. A null window or an unlisted type gives 0.
			int id = 0;

			if (window != null)
			{
				var windowModel = (IHmiWindowModel)window;

				switch (windowModel.Type)
				{
					case WindowType.Main:
						id = windowModel.Id;
						break;
					case WindowType.Flow:
						id = windowModel.Id + 50000;
						break;
					case WindowType.Popup:
						id = windowModel.Id + 30000;
						break;
					case WindowType.Cascaded:
						id = windowModel.Id + 40000;
						break;
					case WindowType.FlowDecoration:
						id = windowModel.Id + 50100;
						break;
					case WindowType.Keyboard:
						id = windowModel.Id + 50200;
						break;
				}
			}

			// Convert.ToUInt32 throws OverflowException if the shifted id is negative.
			return Convert.ToUInt32(id);
		}

		private static void ApplyWindowEffects(object window, object windowData, object context)
		{
			var windowModel = (HmiWindowModel)window;
			var data = (WindowData)windowData;
			var buildContext = (BuildContext)context;

			if (windowModel.SwitchSecurityLevel)
			{
				data.YkQ0KUA9Lt |= 1u;
			}

			// Bits 2, 4, 8, 16 and 32 are only set for popups. Bit 8 requires the title bar as
			// well. Example: a centred popup with a title bar and close button gets 2|4|8 = 14.
			if (windowModel.IsPopup)
			{
				if (windowModel.PopupPosition == HMIWindowPopupPosition.Center)
				{
					data.YkQ0KUA9Lt |= 2u;
				}

				if (windowModel.ShowTitleBar)
				{
					data.YkQ0KUA9Lt |= 4u;

					if (windowModel.ShowCloseButton)
					{
						data.YkQ0KUA9Lt |= 8u;
					}
				}

				if (windowModel.IsMonopolistic)
				{
					data.YkQ0KUA9Lt |= 16u;
				}

				if (windowModel.IsTransparentPng)
				{
					data.YkQ0KUA9Lt |= 32u;
				}
			}

			var localDevice = (ILocalDevice)((IReadonlyDeviceService)buildContext.Services.TagStore).GetLocalDevice();

			// Effect bits 256 and 512 are set only when the device configuration's TpType is
			// Advanced. Repeated effects of one type just set the same bit again.
			if (((IHmiConfiguration)localDevice.GetConfiguration()).TpType == TPType.Advanced)
			{
				foreach (var effect in windowModel.WindowEffects)
				{
					var effectType = effect.EffectType;

					if (effectType == HMIWindowEffectType.Shark)
					{
						data.YkQ0KUA9Lt |= 256u;
					}
					else if (effectType == HMIWindowEffectType.Rotation)
					{
						data.YkQ0KUA9Lt |= 512u;
					}
				}
			}

			if (((TitleSettingModel)windowModel.TitleSettingInfo).IsUseBackgroundColor)
			{
				data.YkQ0KUA9Lt |= 65536u;
			}
		}
	}
}
