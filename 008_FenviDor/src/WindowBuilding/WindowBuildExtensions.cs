/*
 * Turns a window model into the build records for its window, covering title text, bounds, flags,
 * cascaded window ids, background, action groups and child items. CreateWindowSettings is the main
 * entry: it fills a new WindowSettings by calling the other helpers, which read the shared
 * BuildContext services (window manager, text library, device and language config).
 * ComputeWindowCode maps a window to a numeric code, and that code is used for cascaded windows,
 * action targets and the window itself. Build failures are caught and rethrown as BuildException
 * carrying the window's location frame.
 */
namespace WindowBuilding
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using Torvoto;
    using Torvoto.Core;
    using Torvoto.Presentation;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
    using FenviDor.Hmi.Models.Components.Parts.TimerPart;
    using FenviDor.Hmi.Models.Window;
    using FenviDor.Hmi.Models.Window.Action;
    using FenviDor.Hmi.TextLibrary;
    using FenviDor.Hmi.Window;
    using ActionBuilding;
    using ActionGroupLists;
    using ActionGroups;
    using BackgroundMapping;
    using BuildContexts;
    using BuildErrors;
    using CellLists;
    using Cells;
    using ChildRecords;
    using ComponentBuilding;
    using DataTransmissionPartMapping;
    using FontCreation;
    using FontInfos;
    using ListSerializers;
    using Localization;
    using RecordGeometry;
    using Records;
    using Records.Sequence;
    using ResultLists;
    using Results;
    using Serialization.Fields;
    using ServiceHosting;
    using TextResolving;
    using TextStyles;
    using TimerPartMapping;
    using TitleTexts;
    using WindowRecords;

	internal static class WindowBuildExtensions
	{
		/// <summary>
		/// Lazily yields one FontText per title content entry, so the missing text library entry
		/// exception is raised only when enumeration starts, not at the call. DefaultFont reads
		/// from the library item's first status text only, and DynamicFont uses each entry's own
		/// label. Any other title type yields nothing.
		/// </summary>
		public static IEnumerable<FontText> EnumerateTitleTexts(this object a, object b)
		{
			HmiWindowModel info = (HmiWindowModel)a;
			BuildContext buildContext = (BuildContext)b;
			TitleSettingModel titleSetting = info.TitleSettingInfo;
			TitleSettingType e = titleSetting.Type;
			if (e == TitleSettingType.DefaultFont)
			{
				ITextLibraryItem item = ((IReadonlyTextLibraryService)buildContext.Services.TextLibraryService).Items.TryGetValue(titleSetting.TextLibID);
				if (item == null)
				{
					throw new InvalidOperationException("找不到编码为：" + titleSetting.TextLibID + "的文本库条目。");
				}

				foreach (TitleSettingContentModel g in titleSetting.TitleSettingContentInfos)
				{
					// An item with no status texts still yields an entry with empty text, so the
					// count of results always matches the content entries.
					ITextLibraryStatusItem i = item.StatusTexts.FirstOrDefault();
					if (i == null)
					{
						yield return new FontText(g.FontInfo, string.Empty);
						continue;
					}

					ITextLibraryLanguageTextItem o = i.LanguageTexts.TryGetValue(g.LanguageSN);
					yield return new FontText(g.FontInfo, o == null ? string.Empty : o.Text);
				}
			}
			else if (e == TitleSettingType.DynamicFont)
			{
				foreach (TitleSettingContentModel p in titleSetting.TitleSettingContentInfos)
				{
					yield return new FontText(p.FontInfo, p.LabelContent);
				}
			}
		}

		/// <summary>
		/// The argument e is passed on to BuildWindowItems as the ComponentBuilderProvider.
		/// ApplyWindowFlags runs first on the fresh settings so its ORed bits start from the
		/// object's initial Flags value.
		/// </summary>
		public static WindowSettings CreateWindowSettings(this object a, object b, object e)
		{
			try
			{
				HmiWindowModel window = (HmiWindowModel)a;
				ServiceContainer services = ((BuildContext)b).Services;
				WindowSettings g = new WindowSettings();
				ApplyWindowFlags(a, g, b);
				g.Bounds = CalculatePopupPosition(a);
				g.SecurityLevel = (byte)window.SecurityLevel;
				g.NewSecurityLevel = (byte)window.NewSecurityLevel;
				g.WindowCode = ComputeWindowCode(a);
				// Slots 0, 1 and 2 hold the bottom, middle and top cascaded windows. An empty GUID
				// stores 0 instead of asking the window manager for a build id.
				g.CascadedWindowIds[0] = (int)(GuidExtension.IsEmpty(window.BottomCascadedWindow) ? 0U : services.WindowManager.GetWindowBuildId(window.BottomCascadedWindow));
				g.CascadedWindowIds[1] = (int)(GuidExtension.IsEmpty(window.MiddleCascadedWindow) ? 0U : services.WindowManager.GetWindowBuildId(window.MiddleCascadedWindow));
				g.CascadedWindowIds[2] = (int)(GuidExtension.IsEmpty(window.TopCascadedWindow) ? 0U : services.WindowManager.GetWindowBuildId(window.TopCascadedWindow));
				g.Title = BuildTitleText(a, b);
				g.Background = BackgroundBuilder.BuildBrush(window.WindowBackground, b);
				g.SizedBackground = BackgroundBuilder.BuildSized(window.WindowBackground, b, new Size(window.Width, window.Height));
				ILocalDevice i = (ILocalDevice)((IReadonlyDeviceService)services.DeviceService).GetLocalDevice();
				g.BorderColor = ColorHelper.ToColor(window.WindowBorder.BorderColor, i.ColorBits, i.ReverseColor);
				g.BorderThickness = Convert.ToByte(window.WindowBorder.BorderThickness);
				g.Opacity = (byte)window.WindowBackground.Opacity;
				g.ActionGroups = GroupWindowActions(a, b);
				g.Items = BuildWindowItems(a, b, e);
				// Kept in step with ApplyWindowFlags, which sets bit 65536 under the same
				// condition. Both colour fields get the same converted colour.
				if (window.TitleSettingInfo.IsUseBackgroundColor)
				{
					g.TitleBackground = new FieldSection
					{
						FirstField = 1U,
						ThirdField = ColorHelper.ToColor(window.TitleSettingInfo.BackgroundColor, i.ColorBits, i.ReverseColor),
						SecondField = ColorHelper.ToColor(window.TitleSettingInfo.BackgroundColor, i.ColorBits, i.ReverseColor)
					};
				}

				return g;
			}
			catch (BuildException t)
			{
				// Inner builders may already have set a tab location, and that one is kept.
				// Otherwise it defaults to the normal properties table, and the window location is
				// always added before rethrowing.
				if (t.GetTabLocationFrame() == null)
				{
					t.SetTabLocationFrame(WindowLocationTable.ProperitesTable.Normal);
				}

				t.SetWindowLocationFrame(HmiWindowHelper.GetLocationFrame((IHmiWindowModel)a));
				throw;
			}
			catch (Exception)
			{
				// Any other exception is replaced by a new BuildException that carries only
				// location frames, so callers see a single exception type.
				BuildException ex = new BuildException();
				ex.SetTabLocationFrame(WindowLocationTable.ProperitesTable.Normal);
				ex.SetWindowLocationFrame(HmiWindowHelper.GetLocationFrame((IHmiWindowModel)a));
				throw ex;
			}
		}

		public static FenviDor.Build.Common.Structs.Text BuildTitleText(this object a, object b)
		{
			HmiWindowModel window = (HmiWindowModel)a;
			ServiceContainer services = ((BuildContext)b).Services;
			FenviDor.Build.Common.Structs.Text e = null;
			// Only a popup that shows its title bar gets a title, and every other window returns
			// null.
			if (!window.IsPopup || !window.ShowTitleBar)
			{
				return e;
			}

			e = new FenviDor.Build.Common.Structs.Text();
			TitleSettingModel titleSetting = window.TitleSettingInfo;
			if (titleSetting.Type == TitleSettingType.DynamicFont)
			{
				e.Content = ((LocalizationService)services.TextLibraryService).GetTStr((SequenceRecord)TextResolver.Resolve(titleSetting, b));
			}
			else if (titleSetting.Type == TitleSettingType.DefaultFont)
			{
				e.Content = ((LocalizationService)services.TextLibraryService).GetTStr(titleSetting.TextLibID);
			}

			// One font and one style are added per configured language, keeping the Fonts and
			// Styles lists the same length and in language order. A language without a matching
			// content entry falls back to the language's default font.
			foreach (IReadonlyLanguageConfigItem language in ((IReadonlyLanguageConfigService)services.LanguageConfigService).Languages)
			{
				TitleSettingContentModel content = titleSetting.TitleSettingContentInfos.FirstOrDefault(t => t.LanguageSN == language.Id);
				e.Fonts.Add((DefaultFontInfo)(content == null ? FontFactory.Create(language.Font, b) : FontFactory.Create(content.FontInfo, b)));
				e.GetStyles().Add(BuildFontStyle());
			}

			return e;
		}

		/// <summary>
		/// Every title language gets an identical style: SetBits writes value 1 at positions 8 and
		/// 12, with 3 as the other argument both times.
		/// </summary>
		private static TextStyle BuildFontStyle()
		{
			TextStyle a = new TextStyle();
			BitHelper.SetBits(ref a.Bits, 8, 3, 1);
			BitHelper.SetBits(ref a.Bits, 12, 3, 1);
			return a;
		}

		/// <summary>
		/// Non-popup windows sit at 0,0. Width and height are clamped to at least 2 for Right and
		/// Bottom, but centring uses the raw size. Example with zero offset: an 800x480 display and
		/// a 400x200 centred popup give Left 200, Top 140, Right 599, Bottom 339.
		/// </summary>
		public static ShortRect CalculatePopupPosition(this object a, Vector b = default(Vector))
		{
			HmiWindowModel window = (HmiWindowModel)a;
			ShortRect e = new ShortRect();
			double g = Math.Max(2d, window.Width);
			double i = Math.Max(2d, window.Height);
			if (window.IsPopup)
			{
				HMIWindowPopupPosition o = window.PopupPosition;
				if (o == HMIWindowPopupPosition.Center)
				{
					int p = AppService.Invoke<int>("GetCurrentDisplayX");
					int t = AppService.Invoke<int>("GetCurrentDisplayY");
					// Convert.ToInt16 throws OverflowException if the result falls outside the
					// short range.
					e.Left = Convert.ToInt16((p - window.Width) / 2d + b.X);
					e.Top = Convert.ToInt16((t - window.Height) / 2d + b.Y);
				}
				else if (o == HMIWindowPopupPosition.Manual)
				{
					e.Left = Convert.ToInt16(window.PopupX + b.X);
					e.Top = Convert.ToInt16(window.PopupY + b.Y);
				}
				else
				{
					throw new InvalidOperationException("弹出位置异常:" + window.PopupPosition);
				}
			}
			else
			{
				e.Left = 0;
				e.Top = 0;
			}

			e.Right = Convert.ToInt16(e.Left + b.X + g - 1d);
			e.Bottom = Convert.ToInt16(e.Top + b.Y + i - 1d);
			return e;
		}

		/// <summary>
		/// Returns null rather than an empty list when the window has no actions. Groups follow the
		/// order in which each action type first appears, and an unlisted type leaves the group's
		/// Flags untouched.
		/// </summary>
		public static ActionGroupList GroupWindowActions(this object a, object b)
		{
			ActionGroupList e = new ActionGroupList();
			List<IGrouping<HMIWindowActionType, HMIWindowActionModel>> g = ((HmiWindowModel)a).Actions.GroupBy(x => x.ActionType).ToList();
			int i = g.Count();
			if (i < 1)
			{
				return null;
			}

			for (int o = 0; o < i; o++)
			{
				IGrouping<HMIWindowActionType, HMIWindowActionModel> p = g.ElementAt(o);
				ActionGroup t = new ActionGroup();
				switch (p.Key)
				{
					case HMIWindowActionType.Button:
						t.Flags |= 513U;
						break;
					case HMIWindowActionType.Pswd:
						t.Flags |= 514U;
						break;
					case HMIWindowActionType.Delay:
						t.Flags |= 515U;
						break;
					case HMIWindowActionType.Corr:
						t.Flags |= 516U;
						break;
					case HMIWindowActionType.Show:
						t.Flags |= 257U;
						break;
					case HMIWindowActionType.Hide:
						t.Flags |= 258U;
						break;
				}

				t.Children = new ChildRecord
				{
					Items = BuildActionItems(a, b, p)
				};
				e.GetItems().Add(t);
			}

			return e;
		}

		/// <summary>
		/// o is this window's index among basic windows sorted by Id, and it is -1 for other window
		/// types. It is only used in the switch effect branch, which requires a basic window.
		/// </summary>
		private static BitFuncResultList BuildActionItems(object a, object b, IEnumerable<HMIWindowActionModel> e)
		{
			BitFuncResultList g = new BitFuncResultList();
			uint i = ComputeWindowCode(a);
			BuildContext context = (BuildContext)b;
			int o = context.Services.WindowManager.GetWindows(WindowType.BasicWindow).OrderBy(w => w.Id).ToList().IndexOf((HmiWindowModel)a);
			foreach (HMIWindowActionModel t in e)
			{
				// Ordinary actions target this window's own code.
				if (t.ExecuteType != HMIWindowExecuteType.WindowSwitchEffect)
				{
					g.GetItems().Add(ActionItemBuilder.Create(t, b, i));
				}
				else if (((HmiWindowModel)a).Type == WindowType.BasicWindow && context.Services.Options.IsDefaultSlidingAround)
				{
					AddSwitchEffectItems(b, t, g, o, i);
				}
			}

			return g;
		}

		private static void AddSwitchEffectItems(object a, object b, object e, int g, uint i)
		{
			HMIWindowActionModel action = (HMIWindowActionModel)b;
			ListSerializer<BitFuncResult> items = (ListSerializer<BitFuncResult>)e;
			// Default targets the next basic window, OnlySelf targets the previous one, and
			// BothSides adds one item per basic window whose UniqueId equals the action's
			// SwitchPage, which may be none or several.
			switch (action.SwitchPageType)
			{
				case HMIWindowSwitchPageType.Default:
					items.GetItems().Add(BuildNextWindowItem(a, g, b, i));
					break;
				case HMIWindowSwitchPageType.OnlySelf:
					items.GetItems().Add(BuildPreviousWindowItem(a, g, b, i));
					break;
				case HMIWindowSwitchPageType.BothSides:
					foreach (HmiWindowModel x in ((BuildContext)a).Services.WindowManager.GetWindows(WindowType.BasicWindow).Where(w => w.UniqueId == action.SwitchPage))
					{
						items.GetItems().Add((BitFuncResult)ActionItemBuilder.Create(b, a, ComputeWindowCode(x)));
					}

					break;
				default:
					throw new InvalidEnumArgumentException("Invalid enum type:" + action.SwitchPageType);
			}
		}

		/// <summary>
		/// The last window in the list targets itself. Otherwise the next window by Id is chosen,
		/// unless its Id exceeds 29000, in which case the current window is used. Example: sorted
		/// Ids 1, 2 and 29001 with index 1 target window 2.
		/// </summary>
		private static BitFuncResult BuildNextWindowItem(object a, int b, object e, uint g)
		{
			ServiceContainer services = ((BuildContext)a).Services;
			if (b == services.WindowManager.GetWindows(WindowType.BasicWindow).Count() - 1)
			{
				return (BitFuncResult)ActionItemBuilder.Create(e, a, g);
			}

			HmiWindowModel[] i = services.WindowManager.GetWindows(WindowType.BasicWindow).OrderBy(t => t.Id).ToArray();
			HmiWindowModel o = i[b + 1].Id > 29000 ? i[b] : i[b + 1];
			return (BitFuncResult)ActionItemBuilder.Create(e, a, ComputeWindowCode(o));
		}

		private static BitFuncResult BuildPreviousWindowItem(object a, int b, object e, uint g)
		{
			// The first window has no predecessor, so it targets its own code.
			if (b == 0)
			{
				return (BitFuncResult)ActionItemBuilder.Create(e, a, g);
			}

			HmiWindowModel i = ((BuildContext)a).Services.WindowManager.GetWindows(WindowType.BasicWindow).OrderBy(t => t.Id).ToArray()[b - 1];
			return (BitFuncResult)ActionItemBuilder.Create(e, a, ComputeWindowCode(i));
		}

		public static CellList BuildWindowItems(this object a, object b, object e)
		{
			CellList g = new CellList();
			try
			{
				// The component builder's records come first with their own index keys. Timers and
				// data transmissions follow, all under the fixed key 2049.
				foreach (Tuple<uint, RecordBase> p in ((ComponentBuilderProvider)e).GetBuilder((IGraphicModel)a).Build(default(Vector), (BuildContext)b).ToList())
				{
					g.GetCells().Add(new IndexedCell<RecordBase>(p.Item1, p.Item2));
				}

				foreach (TimerItemModel u in ((HmiWindowModel)a).TimerList.Timers)
				{
					g.GetCells().Add(new IndexedCell<RecordBase>(2049U, (RecordBase)TimerItemMapper.Create(u, b)));
				}

				foreach (DataTransmissionItemModel y in ((HmiWindowModel)a).DataTransmissionListInfo.DataTransmission)
				{
					g.GetCells().Add(new IndexedCell<RecordBase>(2049U, (RecordBase)DataTransmissionItemMapper.Create(y, b)));
				}

				return g;
			}
			catch (BuildException v)
			{
				v.SetWindowLocationFrame(HmiWindowHelper.GetLocationFrame((IHmiWindowModel)a));
				throw;
			}
		}

		/// <summary>
		/// Offsets the Id by window type. For example, a DialogWindow with Id 3 gives 50003 and a
		/// SubWindow with Id 3 gives 30003. A null model or an unlisted type gives 0, and a
		/// negative sum makes Convert.ToUInt32 throw OverflowException.
		/// </summary>
		public static uint ComputeWindowCode(this object a)
		{
			int b = 0;
			if (a != null)
			{
				IHmiWindowModel window = (IHmiWindowModel)a;
				switch (window.Type)
				{
					case WindowType.BasicWindow:
						b = window.Id;
						break;
					case WindowType.DialogWindow:
						b = window.Id + 50000;
						break;
					case WindowType.SubWindow:
						b = window.Id + 30000;
						break;
					case WindowType.CtrlWindow:
						b = window.Id + 40000;
						break;
					case WindowType.SnapshotWindow:
						b = window.Id + 50100;
						break;
				}
			}

			return Convert.ToUInt32(b);
		}

		private static void ApplyWindowFlags(object a, object b, object e)
		{
			HmiWindowModel window = (HmiWindowModel)a;
			WindowSettings settings = (WindowSettings)b;
			// Bit 1 is set for any window. Bits 2, 4, 8, 16 and 32 are set only for popups, and 8
			// requires the title bar bit as well.
			if (window.SwitchSecurityLevel)
			{
				settings.Flags = settings.Flags | 1U;
			}

			if (window.IsPopup)
			{
				if (window.PopupPosition == HMIWindowPopupPosition.Center)
				{
					settings.Flags = settings.Flags | 2U;
				}

				if (window.ShowTitleBar)
				{
					settings.Flags = settings.Flags | 4U;
					if (window.ShowCloseButton)
					{
						settings.Flags = settings.Flags | 8U;
					}
				}

				if (window.IsMonopolistic)
				{
					settings.Flags = settings.Flags | 16U;
				}

				if (window.IsTransparentPng)
				{
					settings.Flags = settings.Flags | 32U;
				}
			}

			ILocalDevice device = (ILocalDevice)((IReadonlyDeviceService)((BuildContext)e).Services.DeviceService).GetLocalDevice();
			// Fade bits are added only for the HMC4300 touch panel type, and effect entries on
			// other devices have no flag.
			if (device.GetConfiguration().TpType == TPType.HMC4300)
			{
				foreach (HMIWindowEffectItemModel effect in window.WindowEffects)
				{
					HMIWindowEffectType i = effect.EffectType;
					if (i == HMIWindowEffectType.FadeIn)
					{
						settings.Flags = settings.Flags | 256U;
					}
					else if (i == HMIWindowEffectType.FadeOut)
					{
						settings.Flags = settings.Flags | 512U;
					}
				}
			}

			if (window.TitleSettingInfo.IsUseBackgroundColor)
			{
				settings.Flags = settings.Flags | 65536U;
			}
		}
	}
}
