/*
 * Converts trend-chart cursor settings from designer models into build structures. It produces a
 * cursor description (VernierInf) with a pen and two Vars, a zoom control with flag bits, and, for
 * the cursor-window model, a VernierWindow holding per-language fonts, a localized first-line name
 * and a title table of list items. The public builders take the model as `a` and a BuildContext as
 * `b`, and reach every service through GetServices and the StudioServiceContainer accessors below.
 * Most helpers are a single cast plus a property read, so an argument of the wrong runtime type
 * throws InvalidCastException.
 */
using System;
using System.Collections.Generic;

namespace CursorLayoutBuilder
{
	internal static class CursorConfigBuilder
	{
		/// <summary>
		/// These resource strings are resolved once, when the type is first initialized, through
		/// StringParser.Parse. BuildListItem compares each term's DataItemName against them to pick
		/// a column kind code, so a term only gets a kind when its name equals the parsed text
		/// exactly.
		/// </summary>
		private static readonly object CurveColorText = ParseResourceString("${res:FenviDor.Cursor.Curve.color}");

		private static readonly object CurveNameText = ParseResourceString("${res:FenviDor.Cursor.Curve.Name}");

		private static readonly object MinimumValueText = ParseResourceString("${res:FenviDor.Cursor.minimum.value}");

		private static readonly object MaximumValueText = ParseResourceString("${res:FenviDor.Cursor.Maximum.value}");

		private static readonly object CurrentValueText = ParseResourceString("${res:FenviDor.Cursor.Current.value}");

		private static readonly object UnitText = ParseResourceString("${res:FenviDor.Cursor.unit}");

		/// <summary>
		/// Returns null when the normal model has its cursor turned off, so callers must handle a
		/// missing cursor. Otherwise both Vars come from CreateVar with the same five services
		/// taken from the context. The pen color comes from the model's color string, converted
		/// using the local device's color bits and the build service's BGR setting.
		/// </summary>
		public static FenviDor.Build.Common.Structs.VernierInf BuildCursorInfo(this object a, object b)
		{
			if (!IsNormalCursorUsed(a))
			{
				return null;
			}
			FenviDor.Hmi.Device.ILocalDevice localDevice = (FenviDor.Hmi.Device.ILocalDevice)ResolveLocalDevice(GetDeviceHost(GetServices(b)));
			FenviDor.Build.Common.Structs.VernierInf vernierInf = new FenviDor.Build.Common.Structs.VernierInf();
			vernierInf._dspCtrl = (FenviDor.Build.Common.Structs.Var)CreateVar(GetNormalCursorVisibility(a), GetChartLayoutSource(GetServices(b)), GetDeviceHost(GetServices(b)), GetChartStyleSource(GetServices(b)), GetChartBorderSource(GetServices(b)), GetChartTextSource(GetServices(b)));
			vernierInf._output = (FenviDor.Build.Common.Structs.Var)CreateVar(GetNormalDataArea(a), GetChartLayoutSource(GetServices(b)), GetDeviceHost(GetServices(b)), GetChartStyleSource(GetServices(b)), GetChartBorderSource(GetServices(b)), GetChartTextSource(GetServices(b)));
			vernierInf._pen = new FenviDor.Build.Common.Structs.TPen
			{
				_c = ToColor(GetNormalCursorColor(a), GetColorBits(localDevice), IsBuildReady(GetBuildService())),
				_flag = 1,
				_width = 1,
			};
			return vernierInf;
		}

		/// <summary>
		/// Unlike BuildCursorInfo, a disabled zoom still returns an empty ZoomCtrl rather than
		/// null. Bit 0 marks two-touch zoom and bit 1 marks register-controlled zoom, so enabling
		/// both gives a flag of 3. The zoom Var is set only together with bit 1.
		/// </summary>
		public static FenviDor.Build.Common.Structs.ZoomCtrl BuildZoomControl(this object a, object b)
		{
			FenviDor.Build.Common.Structs.ZoomCtrl result = new FenviDor.Build.Common.Structs.ZoomCtrl();
			if (!IsNormalZoomUsed(a))
			{
				return result;
			}
			if (IsTwoTouchZoomUsed(a))
			{
				result._flag |= 1U;
			}
			if (IsRegisterControlZoomUsed(a))
			{
				result._flag |= 2U;
				result._zoomVal = (FenviDor.Build.Common.Structs.Var)CreateVar(GetRegisterControlZoom(a), GetChartLayoutSource(GetServices(b)), GetDeviceHost(GetServices(b)), GetChartStyleSource(GetServices(b)), GetChartBorderSource(GetServices(b)), GetChartTextSource(GetServices(b)));
			}
			return result;
		}

		/// <summary>
		/// A null model returns an empty VernierInf, while a model with its cursor turned off
		/// returns null, so the two cases stay distinguishable to the caller. The window section is
		/// filled only when UseWindowInfo is set, and bit 0 of the flag is turned on to mark that
		/// it is present. `c` must be a GraphicsPositionBaseModel, because BuildVernierWindow reads
		/// its size from it.
		/// </summary>
		public static FenviDor.Build.Common.Structs.VernierInf BuildVernierInfo(this object a, object b, object c, System.Windows.Vector vec = default(System.Windows.Vector))
		{
			if (a == null)
			{
				return new FenviDor.Build.Common.Structs.VernierInf();
			}
			if (!IsCursorWindowUsed(a))
			{
				return null;
			}
			FenviDor.Hmi.Device.ILocalDevice localDevice = (FenviDor.Hmi.Device.ILocalDevice)ResolveLocalDevice(GetDeviceHost(GetServices(b)));
			FenviDor.Build.Common.Structs.VernierInf vernierInf = new FenviDor.Build.Common.Structs.VernierInf();
			vernierInf._dspCtrl = (FenviDor.Build.Common.Structs.Var)CreateVar(GetWindowCursorVisibility(a), GetChartLayoutSource(GetServices(b)), GetDeviceHost(GetServices(b)), GetChartStyleSource(GetServices(b)), GetChartBorderSource(GetServices(b)), GetChartTextSource(GetServices(b)));
			vernierInf._output = (FenviDor.Build.Common.Structs.Var)CreateVar(GetWindowDataArea(a), GetChartLayoutSource(GetServices(b)), GetDeviceHost(GetServices(b)), GetChartStyleSource(GetServices(b)), GetChartBorderSource(GetServices(b)), GetChartTextSource(GetServices(b)));
			vernierInf._pen = new FenviDor.Build.Common.Structs.TPen
			{
				_c = ToColor(GetWindowCursorColor(a), GetColorBits(localDevice), IsBuildReady(GetBuildService())),
				_flag = 1,
				_width = 1,
			};
			// Setting the flag bit and assigning the window belong together; a reader of the
			// structure relies on bit 0 to tell whether the window data holds content.
			if (IsWindowInfoUsed(a))
			{
				vernierInf._wnd = BuildVernierWindow(a, b, c, vec);
				Torvoto.BitHelper.SetBitOn(ref vernierInf._flag, 0);
			}
			return vernierInf;
		}

		/// <summary>
		/// Builds the popup window description. It gathers the mode flags, sizes the rectangle from
		/// the graphic `c`, then adds one title font and one column font per configured language.
		/// Finally it adds the localized first-line name, the title table and the table style.
		/// </summary>
		private static FenviDor.Build.Common.Structs.VernierWindow BuildVernierWindow(this object a, object b, object c, System.Windows.Vector f = default(System.Windows.Vector))
		{
			FenviDor.Build.Common.Structs.VernierWindow result = new FenviDor.Build.Common.Structs.VernierWindow();
			FenviDor.GraphicsDesigner.Presentation.Media.CursorMoveType cursorMoveType = GetCursorMoveType(a);
			// The flag bits here are Follow = 1, display title = 64, font fit = 128 and common
			// width = 4194304 (bit 22). For example, a Follow window that shows its title gets 1 |
			// 64 = 65.
			if (cursorMoveType == FenviDor.GraphicsDesigner.Presentation.Media.CursorMoveType.Follow)
			{
				result._flag |= 1U;
			}
			if (IsDisplayTitleUsed(a))
			{
				result._flag |= 64U;
			}
			if (IsFontFitUsed(a))
			{
				result._flag |= 128U;
			}
			if (IsCommonWidthUsed(a))
			{
				result._flag |= 4194304U;
			}
			double num = 0.0;
			double num2 = 0.0;
			cursorMoveType = GetCursorMoveType(a);
			// For Follow, the rectangle is half the graphic's size. A 300×200 graphic gives
			// Rect(0, 0, 150, 100). Convert.ToInt16 rounds to the nearest integer, with halves
			// going to even, and throws OverflowException outside the short range. Fixed gives an
			// all-zero rectangle, and any other move type leaves the default one.
			if (cursorMoveType == FenviDor.GraphicsDesigner.Presentation.Media.CursorMoveType.Follow)
			{
				num = GetGraphicWidth(c) / 2.0;
				num2 = GetGraphicHeight(c) / 2.0;
				result._rt = new FenviDor.Build.Common.Structs.Rect(0, 0, ToShortValue(num), ToShortValue(num2));
			}
			else if (cursorMoveType == FenviDor.GraphicsDesigner.Presentation.Media.CursorMoveType.Fixed)
			{
				GetGraphicX(c);
				GetGraphicY(c);
				result._rt = new FenviDor.Build.Common.Structs.Rect(0, 0, 0, 0);
			}
			// Convert.ToUInt32 throws OverflowException when RowSpace is negative.
			result._rowSpace = ToUIntValue(GetRowSpace(a));
			System.Linq.Enumerable.First<FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem>(((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)GetLanguageConfig(GetServices(b))).Languages, (FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem t) => t.Id == 1);
			// Each language adds exactly one entry to TitleFonts and one to ColumnFonts, in the
			// order of the language configuration. Index i in both lists therefore matches
			// language i.
			foreach (FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem languageInfo in ((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)GetLanguageConfig(GetServices(b))).Languages)
			{
				// With a displayed title, the title font comes from TitleFontCollection for this
				// language's id, and falls back to the language's default font when that id has no
				// entry. With font fit, the column font is taken from the title collection as
				// well; without it, the column font comes from the table collection.
				if (IsDisplayTitleUsed(a))
				{
					FenviDor.Hmi.Models.FontModel fontModel = System.Linq.Enumerable.FirstOrDefault<KeyValuePair<int, FenviDor.Hmi.Models.FontModel>>(((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).TitleFontCollection, (KeyValuePair<int, FenviDor.Hmi.Models.FontModel> t) => t.Key == languageInfo.Id).Value;
					result.TitleFonts.Add((FenviDor.Build.Common.Structs.TFont)((fontModel == null) ? ResolveFont(GetItemFont(languageInfo), b) : ResolveFont(fontModel, b)));
					FenviDor.Hmi.Models.FontModel fontModel2 = IsFontFitUsed(a)
						? System.Linq.Enumerable.FirstOrDefault<KeyValuePair<int, FenviDor.Hmi.Models.FontModel>>(((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).TitleFontCollection, (KeyValuePair<int, FenviDor.Hmi.Models.FontModel> t) => t.Key == languageInfo.Id).Value
						: System.Linq.Enumerable.FirstOrDefault<KeyValuePair<int, FenviDor.Hmi.Models.FontModel>>(((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).TableFontCollection, (KeyValuePair<int, FenviDor.Hmi.Models.FontModel> t) => t.Key == languageInfo.Id).Value;
					result.ColumnFonts.Add((FenviDor.Build.Common.Structs.TFont)((fontModel2 == null) ? ResolveFont(GetItemFont(languageInfo), b) : ResolveFont(fontModel2, b)));
				}
				else
				{
					// Without a displayed title, an empty TFont still takes this language's slot,
					// so TitleFonts keeps the same length and order as ColumnFonts.
					result.TitleFonts.Add(new FenviDor.Build.Common.Structs.TFont());
					FenviDor.Hmi.Models.FontModel fontModel3 = System.Linq.Enumerable.FirstOrDefault<KeyValuePair<int, FenviDor.Hmi.Models.FontModel>>(((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).TableFontCollection, (KeyValuePair<int, FenviDor.Hmi.Models.FontModel> t) => t.Key == languageInfo.Id).Value;
					result.ColumnFonts.Add((FenviDor.Build.Common.Structs.TFont)((fontModel3 == null) ? ResolveFont(GetItemFont(languageInfo), b) : ResolveFont(fontModel3, b)));
				}
			}
			// The first-line name is built only when FirstLineDisplay has entries; otherwise the
			// time name keeps its default value.
			if (GetCount(((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).FirstLineDisplay) > 0)
			{
				Dictionary<int, string> dictionary = new Dictionary<int, string>();
				foreach (FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem readonlyLanguageConfigItem in ((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)GetLanguageConfig(GetServices(b))).Languages)
				{
					// Only languages that exist in the configuration are copied, and a repeated id
					// is added once. The first text found wins, which protects Dictionary.Add from
					// a duplicate-key exception.
					if (((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).FirstLineDisplay.ContainsKey(GetItemId(readonlyLanguageConfigItem)) && !dictionary.ContainsKey(GetItemId(readonlyLanguageConfigItem)))
					{
						dictionary.Add(GetItemId(readonlyLanguageConfigItem), ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).FirstLineDisplay[GetItemId(readonlyLanguageConfigItem)]);
					}
				}
				FenviDor.Build.Common.Structs.TxtLibItm txtLibItm = LocalizationKeys.ToTextLibraryItem(dictionary, GetLanguageItems(GetServices(b)), GetLanguageConfig(GetServices(b)));
				result._timeName = ((TextLibraries.TextLibrary2)GetTextResolver(GetServices(b))).GetTStr(txtLibItm);
			}
			// IsUseLable and UseCommonWidth are passed to BuildTitleTable as `b` and `c`.
			// BuildTitleTable then passes `c` to BuildListItem's parameter `f`, which means common
			// width ends up controlling bit 8 of each list item.
			result._title = BuildTitleTable(((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).TrendChartCursorTerm, IsLabelUsed(a), IsCommonWidthUsed(a), b, a);
			result._tab = (FenviDor.Build.Common.Structs.ListTableInf)BuildTable(GetTableDrawing(a), b);
			return result;
		}

		/// <summary>
		/// Only terms with IsUse set become list items, and they keep their order in `arr`. An
		/// all-unused list gives an empty table. `g` must be the cursor-window model, because it is
		/// cast and handed on for the font-fit check.
		/// </summary>
		private static FenviDor.Build.Common.Structs.ListItmInfOffsTab BuildTitleTable(List<FenviDor.Components.Parts.TrendChartPart.TrendChartCursorTermDto> arr, bool b, bool c, object f, object g)
		{
			FenviDor.Build.Common.Structs.ListItmInfOffsTab listItmInfOffsTab = new FenviDor.Build.Common.Structs.ListItmInfOffsTab();
			foreach (FenviDor.Components.Parts.TrendChartPart.TrendChartCursorTermDto arg in System.Linq.Enumerable.Where<FenviDor.Components.Parts.TrendChartPart.TrendChartCursorTermDto>(arr, (FenviDor.Components.Parts.TrendChartPart.TrendChartCursorTermDto x) => x.IsUse))
			{
				((FenviDor.Build.Common.ReferenceList<FenviDor.Build.Common.Structs.ListItmInf>)listItmInfOffsTab).References.Add(BuildListItem(arg, b, f, c, (FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)g));
			}
			return listItmInfOffsTab;
		}

		/// <summary>
		/// The low 8 bits of the flag hold a column kind code: curve color 1, curve name 2, minimum
		/// 3, maximum 4, current 5, unit 6. A name that matches none of them leaves the code at 0.
		/// `f` is false when common width is off, and in that case bit 8 is set, so a unit column
		/// without common width gets 6 | 256 = 262.
		/// </summary>
		private static FenviDor.Build.Common.Structs.ListItmInf BuildListItem(object a, bool b, object c, bool f = true, FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel g = null)
		{
			FenviDor.Hmi.Device.ILocalDevice localDevice = (FenviDor.Hmi.Device.ILocalDevice)ResolveLocalDevice(GetDeviceHost(GetServices(c)));
			FenviDor.Build.Common.Structs.ListItmInf result = new FenviDor.Build.Common.Structs.ListItmInf();
			if (IsSameString(GetDataItemName(a), CurveColorText))
			{
				Torvoto.BitHelper.SetBits(ref result._flag, 0, 8, 1);
			}
			if (IsSameString(GetDataItemName(a), CurveNameText))
			{
				Torvoto.BitHelper.SetBits(ref result._flag, 0, 8, 2);
			}
			if (IsSameString(GetDataItemName(a), MinimumValueText))
			{
				Torvoto.BitHelper.SetBits(ref result._flag, 0, 8, 3);
			}
			if (IsSameString(GetDataItemName(a), MaximumValueText))
			{
				Torvoto.BitHelper.SetBits(ref result._flag, 0, 8, 4);
			}
			if (IsSameString(GetDataItemName(a), CurrentValueText))
			{
				Torvoto.BitHelper.SetBits(ref result._flag, 0, 8, 5);
			}
			if (IsSameString(GetDataItemName(a), UnitText))
			{
				Torvoto.BitHelper.SetBits(ref result._flag, 0, 8, 6);
			}
			if (!f)
			{
				Torvoto.BitHelper.SetBitOn(ref result._flag, 8);
			}
			// With labels on (`b`), the text comes from the term's LocalizedLanguageList,
			// converted into a text library item. Otherwise it is looked up in the text library by
			// the term's TitleTxtLibId.
			result._str = (FenviDor.Build.Common.Structs.TStr)(b ? ((TextLibraries.TextLibrary2)GetTextResolver(GetServices(c))).GetTStr(LocalizationKeys.ToTextLibraryItem(((FenviDor.Components.Parts.TrendChartPart.TrendChartCursorTermDto)a).LocalizedLanguageList, GetLanguageItems(GetServices(c)), GetLanguageConfig(GetServices(c)))) : GetTextById(GetTextResolver(GetServices(c)), GetTitleTextId(a)));
			// `g` must not be null here, because IsFontFitUsed reads a property from it. The only
			// caller in this file always passes the model.
			if (IsFontFitUsed(g))
			{
				// With font fit, every item takes its color from the first pair in
				// TitleFontCollection, whatever its language. That collection needs at least one
				// entry with a font, because an empty one yields a default pair whose null Value
				// GetFontColor cannot read.
				KeyValuePair<int, FenviDor.Hmi.Models.FontModel> keyValuePair = System.Linq.Enumerable.FirstOrDefault<KeyValuePair<int, FenviDor.Hmi.Models.FontModel>>(g.TitleFontCollection);
				string text = (string)GetFontColor(keyValuePair.Value);
				result._brh = new FenviDor.Build.Common.Structs.TBrush
				{
					_flag = 1U,
					_bk = ToColor(text, GetColorBits(localDevice), IsBuildReady(GetBuildService())),
					_pat = ToColor(text, GetColorBits(localDevice), IsBuildReady(GetBuildService())),
				};
			}
			else
			{
				// Without font fit, each term uses its own FontColor. In both branches the
				// background and pattern get the same converted color and the brush flag is 1.
				result._brh = new FenviDor.Build.Common.Structs.TBrush
				{
					_flag = 1U,
					_bk = ToColor(GetTermFontColor(a), GetColorBits(localDevice), IsBuildReady(GetBuildService())),
					_pat = ToColor(GetTermFontColor(a), GetColorBits(localDevice), IsBuildReady(GetBuildService())),
				};
			}
			return result;
		}

		internal static bool IsNormalCursorUsed(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal.TrendChartNormalModel)a).IsUseCursor;
		}

		internal static object GetServices(object a)
		{
			return ((BuildContexts.BuildContext)a).Services;
		}

		/// <summary>
		/// Returns the project builder, which ResolveLocalDevice then casts to
		/// IReadonlyDeviceService. CreateVar also receives it directly as its third argument.
		/// </summary>
		internal static object GetDeviceHost(object a)
		{
			return ((DeviceHosting.StudioServiceContainer)a).GetHmiProjectBuilder();
		}

		internal static object ResolveLocalDevice(object a)
		{
			return ((FenviDor.Hmi.Device.IReadonlyDeviceService)a).GetLocalDevice();
		}

		internal static object GetNormalCursorVisibility(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal.TrendChartNormalModel)a).CursorVisibility;
		}

		internal static object GetChartLayoutSource(object a)
		{
			return ((DeviceHosting.StudioServiceContainer)a).GetTempStore();
		}

		internal static object GetChartStyleSource(object a)
		{
			return ((DeviceHosting.StudioServiceContainer)a).GetAddressLabelService();
		}

		internal static object GetChartBorderSource(object a)
		{
			return ((DeviceHosting.StudioServiceContainer)a).GetVariableService();
		}

		internal static object GetChartTextSource(object a)
		{
			return ((DeviceHosting.StudioServiceContainer)a).GetTagLibraryUpdater();
		}

		/// <summary>
		/// Passes its arguments unchanged, in the same order, to RegisterAddressBuilder.CreateVar.
		/// Every Var in this file is built with the same order: model value, temp store, project
		/// builder, address label service, variable service and tag library updater.
		/// </summary>
		internal static object CreateVar(object a, object b, object c, object f, object g, object i)
		{
			return VariableFactories.RegisterAddressBuilder.CreateVar(a, b, c, f, g, i);
		}

		internal static object GetNormalDataArea(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal.TrendChartNormalModel)a).CursorDataArea;
		}

		internal static object GetNormalCursorColor(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal.TrendChartNormalModel)a).CursorColor;
		}

		internal static int GetColorBits(object a)
		{
			return ((FenviDor.Hmi.Device.ILocalDevice)a).ColorBits;
		}

		internal static object GetBuildService()
		{
			return FenviDor.Build.BuildService.Instance;
		}

		/// <summary>
		/// The result is used as the third argument of ToColor, together with the device's color
		/// bits.
		/// </summary>
		internal static bool IsBuildReady(object a)
		{
			return ((FenviDor.Build.BuildService)a).UseBgrForCurrentModel();
		}

		/// <summary>
		/// `a` must be a string, or null, because it is cast before ColorHelper.ToColor is called.
		/// </summary>
		internal static uint ToColor(object a, int b, bool c)
		{
			return Torvoto.Presentation.ColorHelper.ToColor((string)a, b, c);
		}

		internal static bool IsNormalZoomUsed(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal.TrendChartNormalModel)a).IsUseZoom;
		}

		internal static bool IsTwoTouchZoomUsed(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal.TrendChartNormalModel)a).IsTwoTouchZoom;
		}

		internal static bool IsRegisterControlZoomUsed(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal.TrendChartNormalModel)a).IsRegisterControlZoom;
		}

		internal static object GetRegisterControlZoom(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal.TrendChartNormalModel)a).RegisterControlZoom;
		}

		internal static bool IsCursorWindowUsed(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).IsUseCursor;
		}

		internal static object GetWindowCursorVisibility(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).CursorVisibility;
		}

		internal static object GetWindowDataArea(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).CursorDataArea;
		}

		internal static object GetWindowCursorColor(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).CursorColor;
		}

		internal static bool IsWindowInfoUsed(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).UseWindowInfo;
		}

		internal static FenviDor.GraphicsDesigner.Presentation.Media.CursorMoveType GetCursorMoveType(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).CursorMoveType;
		}

		internal static bool IsDisplayTitleUsed(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).IsUseDisplayTitle;
		}

		internal static bool IsFontFitUsed(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).IsUseFontFit;
		}

		internal static bool IsCommonWidthUsed(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).UseCommonWidth;
		}

		internal static double GetGraphicWidth(object a)
		{
			return ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)a).Width;
		}

		internal static double GetGraphicHeight(object a)
		{
			return ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)a).Height;
		}

		/// <summary>
		/// Convert.ToInt16 rounds halves to even, so 150.5 becomes 150 and 151.5 becomes 152.
		/// Values outside −32768..32767 throw.
		/// </summary>
		internal static short ToShortValue(double a)
		{
			return System.Convert.ToInt16(a);
		}

		internal static double GetGraphicX(object a)
		{
			return ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)a).X;
		}

		internal static double GetGraphicY(object a)
		{
			return ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)a).Y;
		}

		internal static int GetRowSpace(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).RowSpace;
		}

		internal static uint ToUIntValue(int a)
		{
			return System.Convert.ToUInt32(a);
		}

		internal static object GetLanguageConfig(object a)
		{
			return ((DeviceHosting.StudioServiceContainer)a).GetLanguageServiceInstance();
		}

		internal static object ResolveFont(object a, object b)
		{
			return FontRecords.ReadonlyFontMapper.ToBuildFont(a, b);
		}

		internal static object GetItemFont(object a)
		{
			return ((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem)a).Font;
		}

		/// <summary>
		/// `a` must be a Dictionary&lt;int, string&gt;, such as FirstLineDisplay; any other type
		/// throws InvalidCastException.
		/// </summary>
		internal static int GetCount(object a)
		{
			return ((Dictionary<int, string>)a).Count;
		}

		internal static int GetItemId(object a)
		{
			return ((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem)a).Id;
		}

		internal static object GetLanguageItems(object a)
		{
			return ((DeviceHosting.StudioServiceContainer)a).GetTextLibraryData();
		}

		internal static object GetTextResolver(object a)
		{
			return ((DeviceHosting.StudioServiceContainer)a).GetTextLibService();
		}

		internal static bool IsLabelUsed(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).IsUseLable;
		}

		internal static object GetTableDrawing(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartCursorWindowModel)a).TableDrawing;
		}

		internal static object BuildTable(object a, object b)
		{
			return TableStyling.TableStyleBuilder.BuildTableStyle(a, b);
		}

		internal static object GetDataItemName(object a)
		{
			return ((FenviDor.Components.Parts.TrendChartPart.TrendChartCursorTermDto)a).DataItemName;
		}

		/// <summary>
		/// This is ordinal string equality. Two nulls compare equal, and null never equals a
		/// non-null string.
		/// </summary>
		internal static bool IsSameString(object a, object b)
		{
			return (string)a == (string)b;
		}

		internal static Guid GetTitleTextId(object a)
		{
			return ((FenviDor.Components.Parts.TrendChartPart.TrendChartCursorTermDto)a).TitleTxtLibId;
		}

		/// <summary>
		/// This uses the Guid overload of GetTStr, while BuildListItem's label branch uses the
		/// overload that takes a text library item.
		/// </summary>
		internal static object GetTextById(object a, Guid b)
		{
			return ((TextLibraries.TextLibrary2)a).GetTStr(b);
		}

		internal static object GetFontColor(object a)
		{
			return ((FenviDor.Hmi.Models.FontModel)a).FontColor;
		}

		internal static object GetTermFontColor(object a)
		{
			return ((FenviDor.Components.Parts.TrendChartPart.TrendChartCursorTermDto)a).FontColor;
		}

		/// <summary>
		/// `a` must be a string; StringParser.Parse expands the ${res:...} references it contains.
		/// </summary>
		internal static object ParseResourceString(object a)
		{
			return ICSharpCode.Core.StringParser.Parse((string)a);
		}
	}
}
