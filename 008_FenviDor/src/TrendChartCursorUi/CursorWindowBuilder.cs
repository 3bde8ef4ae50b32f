/*
 * Turns trend chart designer models into the build structures for a cursor, zoom control and
 * cursor window. Each public method is an extension on object that casts the model to
 * TrendChartNormalModel or TrendChartCursorWindowModel. The service argument is an IBuildContext
 * whose container supplies the device colour depth, address compilation, languages and text
 * library. BuildVernierWindowInfo fills the pen and addresses, then calls GetVernierCursorWindow
 * when UseWindowInfo is set. That method gathers flags, the rectangle, per-language fonts,
 * time-unit text, the table settings, and the cursor items from CreateCursorList and
 * CreateCursotListItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal;
using FontRecords;
using ICSharpCode.Core;
using LocalizationTables;
using TableRendering;

namespace TrendChartCursorUi
{
    /// <summary>
    /// A model of the wrong type shows up as an InvalidCastException at the first cast, because
    /// every public method takes its model as object.
    /// </summary>
    internal static class CursorWindowBuilder
    {
        /// <summary>
        /// Static backing store for TrendChartTitleString, shared by every build in the process.
        /// </summary>
        private static Dictionary<Guid, List<String>> _TrendChartTitleString;

        /// <summary>
        /// These six names are resolved once, when the class is first used. CreateCursotListItem
        /// compares each item's DataItemName against them to pick a column kind code.
        /// </summary>
        private static readonly string CurveColorItem = StringParser.Parse("${res:FenviDor.Cursor.Curve.color}");
        private static readonly string CurveNameItem = StringParser.Parse("${res:FenviDor.Cursor.Curve.Name}");
        private static readonly string MinimumValueItem = StringParser.Parse("${res:FenviDor.Cursor.minimum.value}");
        private static readonly string MaximumValueItem = StringParser.Parse("${res:FenviDor.Cursor.Maximum.value}");
        private static readonly string CurrentValueItem = StringParser.Parse("${res:FenviDor.Cursor.Current.value}");
        private static readonly string UnitItem = StringParser.Parse("${res:FenviDor.Cursor.unit}");

        #region プロパティ

        private static Dictionary<Guid, List<String>> TrendChartTitleString
        {
            get { return _TrendChartTitleString; }
            set { _TrendChartTitleString = value; }
        }

        #endregion


        #region カーソル描画処理
        /// <summary>
        /// カーソル描画部 枠描画用 ノーマルのトレンドチャート用
        /// </summary>
        public static VernierInf CreateNormalCursor(this Object thisObj, Object service)
        {

            // A disabled cursor returns null, so callers must handle that. A null thisObj passes
            // the cast and then throws when IsUseCursor is read.
            if (!((TrendChartNormalModel)thisObj).IsUseCursor)
            {
                return null;
            }

            var inf = new global::FenviDor.Build.Common.Structs.VernierInf();

            // The local device's ColorBits sets the depth the cursor colour is converted to.
            var dev =
                GetServices(service).HmiProjectService().GetLocalDevice();

            // The pen is always a width 1 line with _flag 1. Its colour is converted to BGR order
            // when the current model requires it.
            inf._pen = new TPen()
            {
                _c = ColorHelper.ToColor(
                    ((TrendChartNormalModel)thisObj).CursorColor,
                    dev.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 1,
                _width = 1
            };

            // The visibility and data-area settings are compiled into register Var values through
            // CreateVar.
            inf._dspCtrl = CreateVar(((TrendChartNormalModel)thisObj).CursorVisibility, service);

            inf._output = CreateVar(((TrendChartNormalModel)thisObj).CursorDataArea, service);

            return inf;
        }

        /// <summary>
        /// トレンドチャートズーム制御のレジスタ部分を保持する構造体作成処理 
        ///（ノーマルのトレンドチャート用）
        /// </summary>
        public static ZoomCtrl BuildZoomInfo(this Object thisObj, Object service)
        {
            ZoomCtrl ret = new global::FenviDor.Build.Common.Structs.ZoomCtrl();

            // _flag starts at 0, so a chart without zoom gets a ZoomCtrl with no bits set. Unlike
            // the cursor builders, this method never returns null.
            ret._flag = 0;

            if (!((TrendChartNormalModel)thisObj).IsUseZoom)
            {
                return ret;
            }

            //全体２タッチズーム
            if (((TrendChartNormalModel)thisObj).IsTwoTouchZoom)
            {
                // Bit 0 marks two-touch zoom and bit 1 marks register zoom, and both can be set at
                // once. For example, both enabled gives a _flag of 0x3.
                ret._flag |= 0x00000001;
            }

            //レジスタ制御ズーム
            if (((TrendChartNormalModel)thisObj).IsRegisterControlZoom)
            {
                // _zoomVal is compiled only in this branch, so it stays at its default unless
                // register zoom is on.
                ret._flag |= 0x00000002;
                ret._zoomVal = CreateVar(
                    ((TrendChartNormalModel)thisObj).RegisterControlZoom,
                    service);
            }

            return ret;
        }

        #endregion

        #region カーソルウィンドウ描画処理

        /// <summary>
        /// カーソル描画部 枠描画用 横長トレンドチャート、小窓ウィンドウ用
        /// </summary>
        public static VernierInf BuildVernierWindowInfo(this Object thisObj, Object service, Object parent,
            System.Windows.Vector vec = default(System.Windows.Vector))
        {
            // A null model yields an empty VernierInf, while a disabled cursor below yields null.
            if (thisObj == null)
            {
                return new VernierInf();
            }

            if (!((TrendChartCursorWindowModel)thisObj).IsUseCursor)
            {
                return null;
            }

            var inf = new VernierInf();

            var dev =
                GetServices(service).HmiProjectService().GetLocalDevice();

            inf._pen = new TPen()
            {
                _c = ColorHelper.ToColor(
                    ((TrendChartCursorWindowModel)thisObj).CursorColor,
                    dev.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 1,
                _width = 1
            };

            //フレーム枠
            if (((TrendChartCursorWindowModel)thisObj).UseWindowInfo)
            {
                // _wnd is filled and bit 0 of _flag is set together. Without UseWindowInfo, _wnd
                // stays default and the bit stays clear.
                inf._wnd = GetVernierCursorWindow(thisObj, service, parent, vec);
                Torvoto.BitHelper.SetBitOn(ref inf._flag, 0);
            }


            //表示データ領域
            inf._output = CreateVar(((TrendChartCursorWindowModel)thisObj).CursorDataArea, service);

            //表示連動
            inf._dspCtrl = CreateVar(((TrendChartCursorWindowModel)thisObj).CursorVisibility, service);

            return inf;
        }

        /// <summary>
        /// カーソル描画枠情報を返す（共通処理)
        /// </summary>
        private static VernierWindow GetVernierCursorWindow(
            this Object a,
            object service,
            object parent,
            System.Windows.Vector vec = default(System.Windows.Vector))
        {
            // The `as` cast gives null for other model types, and reading CursorMoveType then
            // throws. The parent cast runs in every mode, even though only Flow mode reads its
            // size.
            var model = a as TrendChartCursorWindowModel;

            var parentModel = (GraphicsPositionBaseModel)parent;

            var result = new VernierWindow();

            // The window flags combine by OR: 0x1 for flow, 0x40 for title, 0x80 for font fit and
            // 0x400000 for common width. For example, a flow window with a title and font fit
            // gives 0xC1.
            if (model.CursorMoveType == FenviDor.GraphicsDesigner.Presentation.Shapes.CursorMoveType.Flow)
            {
                result._flag |= 0x00000001;
            }

            // タイトル描画フラグ
            if (model.IsUseDisplayTitle)
            {
                result._flag |= 0x00000040;
            }

            //表内字体サイズ設定
            if (model.IsUseFontFit)
            {
                result._flag |= 0x00000080;
            }

            // 表固定長さ
            if (model.UseCommonWidth)
            {
                result._flag |= 0x00400000;
            }

            // These two values are only used by the Flow branch.
            double width = 0;
            double height = 0;

            switch (model.CursorMoveType)
            {
                case FenviDor.GraphicsDesigner.Presentation.Shapes.CursorMoveType.Flow:
                    // In flow mode the window is half the parent's size; for example, a 400 by
                    // 300 parent gives 200 by 150. Convert.ToInt16 rounds half to even and throws
                    // OverflowException above 32767.
                    width = parentModel.Width / 2.0;
                    height = parentModel.Height / 2.0;
                    result._rt = new global::FenviDor.Build.Common.Structs.Rect((short)0, (short)0,
                        Convert.ToInt16(width), // ウィンドウ範囲
                        Convert.ToInt16(height) // ウィンドウ範囲
                        );
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.CursorMoveType.Fixed:
                    // Fixed mode leaves the window rectangle empty, while any other move type
                    // leaves _rt at its default.
                    result._rt = new global::FenviDor.Build.Common.Structs.Rect((short)0, (short)0, (short)0, (short)0);
                    break;
                default:
                    break;
            }

            //表示間隔
            result._rowSpace = Convert.ToUInt32(model.RowSpace);

            // The language service must also implement IReadonlyLanguageConfigService, or this
            // cast throws.
            var languageService = (IReadonlyLanguageConfigService)GetServices(service).LanguageService();

            //メイン言語
            var mainLanguage = languageService.Languages.First(i => i.Id == 1);

            // Each configured language adds exactly one TitleFonts entry and one ColumnFonts
            // entry, in the order the languages are listed. This keeps both lists aligned by
            // language position.
            foreach (var languageInfo in languageService.Languages)
            {
                //表示名称使い回す
                if (model.IsUseDisplayTitle)
                {
                    //列名描画
                    var titleFont =
                        model.TitleFontCollection.FirstOrDefault(
                            x => x.Key == languageInfo.Id).Value;

                    // The title font is the language's entry in TitleFontCollection. When that
                    // font is null, the language's own font is used instead.
                    result.TitleFonts.Add(
                        titleFont == null
                        ? FontMapper.BuildTFont(languageInfo.Font, service)
                        : FontMapper.BuildTFont(titleFont, service));

                    //各言語のフォント取得
                    var columnFont = model.IsUseFontFit
                        ? model.TitleFontCollection.FirstOrDefault(
                            x => x.Key == languageInfo.Id).Value
                        : model.TableFontCollection.FirstOrDefault(
                            x => x.Key == languageInfo.Id).Value;

                    // With font fit, column text uses the title font. Otherwise it uses the table
                    // font, with the same fallback to the language font.
                    result.ColumnFonts.Add(
                        columnFont == null
                        ? FontMapper.BuildTFont(languageInfo.Font, service)
                        : FontMapper.BuildTFont(columnFont, service));
                }
                else
                {
                    // An empty TFont keeps TitleFonts the same length as ColumnFonts when no title
                    // is drawn.
                    result.TitleFonts.Add(new TFont());

                    //各言語のフォント取得
                    var languageFont =
                        model.TableFontCollection.FirstOrDefault(
                            x => x.Key == languageInfo.Id);

                    // Without a title, columns always take the table font, or the language font
                    // when the table font is null.
                    result.ColumnFonts.Add(
                        languageFont.Value == null
                        ? FontMapper.BuildTFont(languageInfo.Font, service)
                        : FontMapper.BuildTFont(languageFont.Value, service));
                }
            }

            //表示時刻単位
            if (model.FirstLineDisplay.Count > 0)
            {
                // Only texts for configured languages are copied, so FirstLineDisplay entries with
                // other Ids are dropped. The ContainsKey check skips a language Id that appears
                // twice.
                var localDic = new Dictionary<int, string>();

                foreach (var languageInfo in languageService.Languages)
                {
                    if (model.FirstLineDisplay.ContainsKey(languageInfo.Id) &&
                        !(localDic.ContainsKey(languageInfo.Id)))
                    {
                        localDic.Add(languageInfo.Id, model.FirstLineDisplay[languageInfo.Id]);
                    }
                }

                // The per-language texts become one text library item, and its string reference is
                // stored as _timeName. When FirstLineDisplay is empty, _timeName keeps its
                // default.
                var timeName = LocalizationTableBuilder.ToTextLibItem(localDic,
                    GetServices(service).TextLibraryContext(),
                    GetServices(service).LanguageService());

                result._timeName =
                    GetServices(service).TextLibraryService().GetTStr(timeName);
            }

            // 項目リスト
            result._title = CreateCursorList(model.TrendChartCursorTerm, model.IsUseLable,
                model.UseCommonWidth, service, model);

            // タブ設定
            result._tab =
                    TableDrawingConverter.CreateTableInfo(model.TableDrawing, service);

            // The finished window has its flags, rectangle, row space, fonts, optional time name,
            // item list and table info.
            return result;
        }

        #region サブ

        /// <summary>
        /// Adds the font as a title font every time, but as a column font only when the model uses
        /// font fit.
        /// </summary>
        private static void AddLanguageFont(
            object a,
            object outputWindow,
            object service,
            object font)
        {
            ((VernierWindow)outputWindow).TitleFonts.Add(FontMapper.BuildTFont(font, service));

            if (((TrendChartCursorWindowModel)a).IsUseFontFit)
            {
                ((VernierWindow)outputWindow).ColumnFonts.Add(FontMapper.BuildTFont(font, service));
            }
        }

        /// <summary>
        /// Every service lookup in this class passes through here, so service must be an
        /// IBuildContext.
        /// </summary>
        private static HmiServiceContainer GetServices(Object service)
        {
            return ((IBuildContext)service).Services;
        }

        /// <summary>
        /// Compiles an address setting into a Var. It uses the register table, project, address
        /// label, device tag library and session cache services of the same context.
        /// </summary>
        private static Var CreateVar(Object address, Object service)
        {
            var services = GetServices(service);

            return RegisterCompiler.BuildAddressValue(
                address,
                services.RegisterTableService(),
                services.HmiProjectService(),
                services.AddressLabelService(),
                services.DeviceTagLibraryService(),
                services.SessionCache());
        }

        #endregion

        #endregion

        #region リストアイテム作成

        /// <summary>
        /// リストアイテム作成
        /// </summary>
        private static ListItmInfOffsTab CreateCursorList(List<TrendChartCursorTermDto> list,
          bool isLabel, bool useWindow, Object service, Object thisItem)
        {
            // The list holds one entry per enabled term, in the order the model lists them.
            var ret = new ListItmInfOffsTab();


            // Only terms with IsUse true become items. GetVernierCursorWindow passes
            // UseCommonWidth as useWindow and passes the window model as thisItem.
            foreach (var item in list.Where(x => x.IsUse == true))
            {
                ret.References.Add(CreateCursotListItem(item, isLabel, service, useWindow,
                    (TrendChartCursorWindowModel)thisItem));
            }

            return ret;
        }

        /// <summary>
        /// リストアイテム作成
        /// </summary>
        private static ListItmInf CreateCursotListItem(TrendChartCursorTermDto item,
            bool isLabel, Object service, bool useWindow = true,
            TrendChartCursorWindowModel fromModel = null)
        {
            // The local device's ColorBits is used to convert the item's brush colour.
            var localDev =
                GetServices(service).HmiProjectService().GetLocalDevice();

            var columnInf = new ListItmInf();

            // Each recognised item name writes a kind code into _flag, from 1 for curve colour up
            // to 6 for unit. A name that matches none leaves the code as constructed.
            if (item.DataItemName == CurveColorItem)
            {
                Torvoto.BitHelper.SetBits(ref columnInf._flag, 0, 8, 1);
            }

            if (item.DataItemName == CurveNameItem)
            {
                Torvoto.BitHelper.SetBits(ref columnInf._flag, 0, 8, 2);
            }

            if (item.DataItemName == MinimumValueItem)
            {
                Torvoto.BitHelper.SetBits(ref columnInf._flag, 0, 8, 3);
            }

            if (item.DataItemName == MaximumValueItem)
            {
                Torvoto.BitHelper.SetBits(ref columnInf._flag, 0, 8, 4);
            }

            if (item.DataItemName == CurrentValueItem)
            {
                Torvoto.BitHelper.SetBits(ref columnInf._flag, 0, 8, 5);
            }

            if (item.DataItemName == UnitItem)
            {
                Torvoto.BitHelper.SetBits(ref columnInf._flag, 0, 8, 6);
            }

            // Bit 8 is set when useWindow is false. From CreateCursorList, that happens when the
            // model does not use a common width.
            if (!useWindow)
            {
                Torvoto.BitHelper.SetBitOn(ref columnInf._flag, 8);
            }

            var textService = GetServices(service).TextLibraryService();

            // Label mode builds the text from the item's per-language list. Otherwise the item's
            // existing text library id is looked up directly.
            if (isLabel)
            {
                columnInf._str =
                  textService.GetTStr(
                      LocalizationTableBuilder.ToTextLibItem(item.LocalizedLanguageList,
                          GetServices(service).TextLibraryContext(),
                          GetServices(service).LanguageService()));
            }
            else
            {
                columnInf._str =
              textService.GetTStr(item.TitleTxtLibId);
            }

            // Font fit takes the colour from the first TitleFontCollection entry, whatever the
            // language. It therefore needs at least one entry with a font, and fromModel must be
            // non-null.
            if (fromModel.IsUseFontFit)
            {
                var titleFont =
                     fromModel.TitleFontCollection.FirstOrDefault();

                var fc = titleFont.Value.FontColor;

                // The background and pattern colours are both set to the same converted font
                // colour.
                columnInf._brh = new TBrush()
                {
                    _flag = 1u,
                    _bk =
                              ColorHelper.ToColor(
                          fc, localDev.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat =
                              ColorHelper.ToColor(
                          fc, localDev.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                };
            }
            else
            {
                columnInf._brh = new TBrush()
                {
                    _flag = 1u,
                    _bk =
                              ColorHelper.ToColor(
                          item.FontColor, localDev.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat =
                      ColorHelper.ToColor(
                      item.FontColor, localDev.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                };
            }

            // The returned item has its kind code and flags, its text reference and its brush.
            return columnInf;

        }

        #endregion
    }

}
