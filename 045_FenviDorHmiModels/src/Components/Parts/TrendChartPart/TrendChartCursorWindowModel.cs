/*
 * Holds the cursor-window settings of a trend chart and converts them to and from
 * TrendChartCursorWindowDto. Load builds an instance, and LoadCore copies the DTO fields, turning
 * address, font and table-drawing DTOs into models. When the DTO has no table drawing, LoadCore
 * fills in default colours. When it has no cursor terms, LoadCore adds six default term rows named
 * from resource strings and copies each name into every configured language. These defaults are
 * written into the DTO passed in, so loading also changes that DTO. Save writes the values back
 * into a DTO supplied by the caller, and creates nested DTOs only where the model holds a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart
{
    /// <summary>
    /// ウィンドウ操作のモデル
    /// </summary>
    public class TrendChartCursorWindowModel : ModelBaseModel, ITrendChartCursorWindowModel
    {
        /// <summary>
        /// These resource strings are resolved once per instance through StringParser. In order,
        /// they become the DataItemName of the six default term rows, and they are also the text
        /// stored for every configured language when LoadCore has to build those rows.
        /// </summary>
        private readonly string curveColor = StringParser.Parse("${res:FenviDor.Cursor.Curve.color}");
        private readonly string curveName = StringParser.Parse("${res:FenviDor.Cursor.Curve.Name}");
        private readonly string miniValue = StringParser.Parse("${res:FenviDor.Cursor.minimum.value}");
        private readonly string maxValue = StringParser.Parse("${res:FenviDor.Cursor.Maximum.value}");
        private readonly string currentValue = StringParser.Parse("${res:FenviDor.Cursor.Current.value}");
        private readonly string unit = StringParser.Parse("${res:FenviDor.Cursor.unit}");

        /// <summary>
        /// ウィンドウ表示
        /// </summary>
        public bool IsUseCursor { get; set; }

        /// <summary>
        /// 表示/非表示
        /// </summary>
        public AddressModel CursorVisibility { get; set; }

        /// <summary>
        /// カーソル線色
        /// </summary>
        public string CursorColor { get; set; }

        /// <summary>
        /// カーソル位置制御
        /// </summary>
        public AddressModel CursorDataArea { get; set; }

        /// <summary>
        /// ウィンドウ情報エリア使用
        /// </summary>
        public bool UseWindowInfo { get; set; }

        /// <summary>
        /// 移動時表示設定
        /// </summary>
        public CursorMoveType CursorMoveType { get; set; }

        /// <summary>
        /// 表示対象名表示
        /// </summary>
        public bool IsUseDisplayTitle { get; set; }

        /// <summary>
        /// 表示対象名の言語
        /// </summary>
        public bool IsLanguageIndependent { get; set; }

        /// <summary>
        /// 表示対象名の表示言語
        /// </summary>
        public int DisplayLanguage { get; set; }

        /// <summary>
        /// フォント幅
        /// </summary>
        public bool IsUseFontFit { get; set; }

        /// <summary>
        /// ラベル
        /// </summary>
        public bool IsUseLable { get; set; }

        /// <summary>
        /// 項目
        /// </summary>
        public List<TrendChartCursorTermDto> TrendChartCursorTerm { get; set; }

        /// <summary>
        /// ウィンドウ情報表示部分フォント
        /// </summary>
        public Dictionary<int, FontModel> TitleFontCollection { get; set; }

        /// <summary>
        /// テーブル部分フォント
        /// </summary>
        public Dictionary<int, FontModel> TableFontCollection { get; set; }
        
        /// <summary>
        /// 行間隔
        /// </summary>
        public int RowSpace { get; set; }

        /// <summary>
        /// ウィンドウ全行を同じ表示幅にする
        /// </summary>
        public bool UseCommonWidth { get; set; }
        
        /// <summary>
        /// 各行一段目に表示する項目
        /// </summary>
        public Dictionary<int, string> FirstLineDisplay { get; set; }

        /// <summary>
        /// テーブル描画
        /// </summary>
        public TableDrawingModel TableDrawing { get; set; }

        /// <summary>
        /// This explicit interface view exposes the AddressModel as IWritableAddress. It is null
        /// when the loaded DTO carried no visibility address.
        /// </summary>
        IWritableAddress ITrendChartCursorWindowModel.CursorVisibility
        {
            get { return CursorVisibility; }
        }

        IWritableAddress ITrendChartCursorWindowModel.CursorDataArea
        {
            get { return CursorDataArea; }
        }

        #region ロード＆セーブ

        /// <summary>
        /// カーソルモデルクラスの生成.
        /// </summary>
        /// <param name="trendChartCursorWindowInfo">構成情報.</param>
        /// <returns>生成したインスタンス</returns>
        internal static TrendChartCursorWindowModel Load(TrendChartCursorWindowDto trendChartCursorWindowInfo)
        {
            // Load needs a DTO, because LoadCore reads and writes its members without further null
            // checks on the object itself.
            if (trendChartCursorWindowInfo == null)
            {
                throw new ArgumentNullException("trendChartCursorWindowInfo");
            }

            // Construction and loading are split, so LoadCore can assign properties on a fresh
            // instance whose collections all start as null.
            var trendChartCursorWindowModel = new TrendChartCursorWindowModel();
            trendChartCursorWindowModel.LoadCore(trendChartCursorWindowInfo);
            return trendChartCursorWindowModel;
        }

        /// <summary>
        /// カーソル情報のロード
        /// </summary>
        /// <param name="trendChartChannelInfoDto">グラフプロパティ情報</param>
        private void LoadCore(TrendChartCursorWindowDto trendChartChannelInfoDto)
        {
            this.IsUseCursor = trendChartChannelInfoDto.IsUseCursor;

            // The address is loaded only when the DTO has one. Otherwise the property stays null,
            // and Save then leaves the target DTO's address untouched.
            if (trendChartChannelInfoDto.CursorVisibility != null)
            {
                this.CursorVisibility = AddressModel.Load(trendChartChannelInfoDto.CursorVisibility);
            }

            this.CursorColor = trendChartChannelInfoDto.CursorColor;

            if (trendChartChannelInfoDto.CursorDataArea != null)
            {
                this.CursorDataArea = AddressModel.Load(trendChartChannelInfoDto.CursorDataArea);
            }

            this.UseWindowInfo = trendChartChannelInfoDto.UseWindowInfo;

            // Only Flow and Fixed are mapped. Any other DTO value leaves CursorMoveType at its
            // default value.
            switch (trendChartChannelInfoDto.CursorMoveType)
            {
                case CursorMoveTypeDto.Flow:
                    this.CursorMoveType = CursorMoveType.Flow;
                    break;
                case CursorMoveTypeDto.Fixed:
                    this.CursorMoveType = CursorMoveType.Fixed;
                    break;
            }

            this.IsUseDisplayTitle = trendChartChannelInfoDto.IsUseDisplayTitle;
            this.IsLanguageIndependent = trendChartChannelInfoDto.IsLanguageIndependent;
            this.DisplayLanguage = trendChartChannelInfoDto.DisplayLanguage;
            this.IsUseFontFit = trendChartChannelInfoDto.IsUseFontFit;
            this.IsUseLable = trendChartChannelInfoDto.IsUseLable;

            // This guarantees a non-null list for the Count check further down, even when the DTO
            // has no terms.
            if (this.TrendChartCursorTerm == null)
            {
                this.TrendChartCursorTerm = new List<TrendChartCursorTermDto>();
            }

            // The DTO's list reference is taken as is, so the model and the DTO share one list,
            // and later edits through either one show in both.
            if (trendChartChannelInfoDto.TrendChartCursorTerm != null)
            {
                this.TrendChartCursorTerm = trendChartChannelInfoDto.TrendChartCursorTerm;
            }

            // TitleFontCollection stays null when the DTO has none. Otherwise each entry is
            // converted with FontModel.Load under the same key.
            if (trendChartChannelInfoDto.TitleFontCollection != null)
            {
                this.TitleFontCollection = trendChartChannelInfoDto.TitleFontCollection.ToDictionary(
                    t => t.Key, t => FontModel.Load(t.Value));
            }

            // The DTO gets an empty dictionary here, so the next check always passes. After
            // loading, TableFontCollection is never null, and it is empty when nothing was stored.
            if (trendChartChannelInfoDto.TableFontCollection == null)
            {
                trendChartChannelInfoDto.TableFontCollection = new Dictionary<int, FenviDor.Models.HMI.FontInfoDto>();
            }

            if (trendChartChannelInfoDto.TableFontCollection != null)
            {
                this.TableFontCollection = trendChartChannelInfoDto.TableFontCollection.ToDictionary(
                    t => t.Key, t => FontModel.Load(t.Value));
            }

            this.RowSpace = trendChartChannelInfoDto.RowSpace;
            this.UseCommonWidth = trendChartChannelInfoDto.UseCommonWidth;

            // When no table drawing was stored, default ARGB colours are written into the DTO and
            // then loaded. These are a white table background, a light grey title background, a
            // black outline and a grey split line. The DTO keeps these defaults afterwards.
            if (trendChartChannelInfoDto.TableDrawing != null)
            {
                this.TableDrawing = TableDrawingModel.Load(trendChartChannelInfoDto.TableDrawing);
            }
            else
            {
                // デフォルト値
                trendChartChannelInfoDto.TableDrawing = new TableDrawingInfoDto();
                trendChartChannelInfoDto.TableDrawing.TableBackgroundColor = "#FFFFFFFF";
                trendChartChannelInfoDto.TableDrawing.TitleBackgroundColor = "#FFC0C0C0";
                trendChartChannelInfoDto.TableDrawing.OutlineBorderColor = "#FF000000";
                trendChartChannelInfoDto.TableDrawing.SplitlineColor = "#FF808080";
                this.TableDrawing = TableDrawingModel.Load(trendChartChannelInfoDto.TableDrawing);
            }

            // FirstLineDisplay is shared by reference with the DTO. It stays null when the DTO has
            // none.
            if (trendChartChannelInfoDto.FirstLineDisplay != null)
            {
                this.FirstLineDisplay = trendChartChannelInfoDto.FirstLineDisplay;
            }

            //TrendChartCursorTermが正常に挿入されたかどうかのチェックです。
            //及び古いプロジェクトファイルのエラー対策
            if (this.TrendChartCursorTerm.Count < 1)
            {
                // This branch runs when the DTO had no term list or an empty one. In the empty
                // case, the model already points at that same DTO list. Creating the list ensures
                // the default rows can be appended to the DTO.
                if (trendChartChannelInfoDto.TrendChartCursorTerm == null)
                {
                    trendChartChannelInfoDto.TrendChartCursorTerm = new List<TrendChartCursorTermDto>();
                }

                // These values replace the display settings just loaded: language 1, title and
                // labels shown, font fitting on, and a row spacing of 5.
                this.DisplayLanguage = 1;
                this.IsUseDisplayTitle = true;
                this.IsUseLable = true;
                this.IsUseFontFit = true;
                this.RowSpace = 5;
                // Six rows are created, one for each resource string. Each row gets a new Guid and
                // is enabled, with an empty name, black font, column spacing 10, an empty
                // localized list, no text library id and its label shown.
                for (int i = 0; i < 6; i++)
                {
                    TrendChartCursorTermDto trendChartCursorTermDto = new TrendChartCursorTermDto();
                    trendChartCursorTermDto.Id = Guid.NewGuid();
                    trendChartCursorTermDto.IsUse = true;
                    trendChartCursorTermDto.DataItemName = "";
                    trendChartCursorTermDto.FontColor = "Black";
                    trendChartCursorTermDto.ColumnSpacing = 10;
                    trendChartCursorTermDto.LocalizedLanguageList = new Dictionary<int, string>();
                    trendChartCursorTermDto.TitleTxtLibId = Guid.Empty;
                    trendChartCursorTermDto.IsUseLabel = true;

                    trendChartChannelInfoDto.TrendChartCursorTerm.Add(trendChartCursorTermDto);
                }

                // The rows are named by position in a fixed order: curve colour, curve name,
                // minimum, maximum, current value, unit. Each row gets a fresh localized
                // dictionary, which the loop below fills.
                trendChartChannelInfoDto.TrendChartCursorTerm[0].DataItemName = this.curveColor;
                trendChartChannelInfoDto.TrendChartCursorTerm[0].LocalizedLanguageList =
                    new Dictionary<int, string>();

                trendChartChannelInfoDto.TrendChartCursorTerm[1].DataItemName = this.curveName;
                trendChartChannelInfoDto.TrendChartCursorTerm[1].LocalizedLanguageList = new Dictionary<int, string>();

                trendChartChannelInfoDto.TrendChartCursorTerm[2].DataItemName = this.miniValue;
                trendChartChannelInfoDto.TrendChartCursorTerm[2].LocalizedLanguageList = new Dictionary<int, string>();

                trendChartChannelInfoDto.TrendChartCursorTerm[3].DataItemName = this.maxValue;
                trendChartChannelInfoDto.TrendChartCursorTerm[3].LocalizedLanguageList = new Dictionary<int, string>();

                trendChartChannelInfoDto.TrendChartCursorTerm[4].DataItemName = this.currentValue;
                trendChartChannelInfoDto.TrendChartCursorTerm[4].LocalizedLanguageList = new Dictionary<int, string>();

                trendChartChannelInfoDto.TrendChartCursorTerm[5].DataItemName = this.unit;
                trendChartChannelInfoDto.TrendChartCursorTerm[5].LocalizedLanguageList = new Dictionary<int, string>();

                // The null-conditional chain yields null when there is no current project or no
                // services. In that case the loop below adds nothing, and every localized list
                // stays empty.
                var languageConfigurations = HmiServices.ProjectService.CurrentProject?.Services
                    ?.LanguageConfigurationService;

                // index counts rows in step with the string list. It advances only inside the
                // non-null branch, which is the only place it is used. For example, with languages
                // 1 and 2 configured, row 0 gets {1: curveColor, 2: curveColor}. The ContainsKey
                // check stops a repeated language id from throwing on Add.
                int index = 0;
                foreach (string item in new List<string> { this.curveColor, this.curveName, this.miniValue,
                         this.maxValue, this.currentValue, this.unit })
                {
                    if (languageConfigurations != null)
                    {
                        foreach (ILanguageConfigItem languageConfiguration in languageConfigurations.Configurations)
                        {
                            if (!trendChartChannelInfoDto.TrendChartCursorTerm[index].LocalizedLanguageList
                                    .ContainsKey(languageConfiguration.Id))
                            {
                                trendChartChannelInfoDto.TrendChartCursorTerm[index].LocalizedLanguageList
                                    .Add(languageConfiguration.Id, item);
                            }
                        }

                        index++;
                    }
                }

                // The model points at the DTO's list, so the default rows are shared with the DTO
                // just like loaded ones.
                this.TrendChartCursorTerm = trendChartChannelInfoDto.TrendChartCursorTerm;
            }
        }

        /// <summary>
        /// カーソル情報のセーブ
        /// </summary>
        /// <param name="trendChartChannelInfoDto">グラフプロパティ情報</param>
        internal void Save(TrendChartCursorWindowDto trendChartChannelInfoDto)
        {
            // Save fills a DTO supplied by the caller instead of creating one, so fields the model
            // does not own keep their existing values.
            trendChartChannelInfoDto.IsUseCursor = this.IsUseCursor;

            // A nested AddressInfoDto is created only when needed, and the model then writes into
            // it. A null model address leaves the DTO's address as it was.
            if (this.CursorVisibility != null)
            {
                if (trendChartChannelInfoDto.CursorVisibility == null)
                {
                    trendChartChannelInfoDto.CursorVisibility = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.CursorVisibility.Save(trendChartChannelInfoDto.CursorVisibility);
            }

            trendChartChannelInfoDto.CursorColor = this.CursorColor;

            if (this.CursorDataArea != null)
            {
                if (trendChartChannelInfoDto.CursorDataArea == null)
                {
                    trendChartChannelInfoDto.CursorDataArea = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.CursorDataArea.Save(trendChartChannelInfoDto.CursorDataArea);
            }

            trendChartChannelInfoDto.UseWindowInfo = this.UseWindowInfo;
            // CursorMoveTypeExtension.ToDto converts the model enum into its DTO counterpart,
            // which is the reverse of the switch in LoadCore.
            trendChartChannelInfoDto.CursorMoveType = CursorMoveTypeExtension.ToDto(this.CursorMoveType);

            trendChartChannelInfoDto.IsUseDisplayTitle = this.IsUseDisplayTitle;
            trendChartChannelInfoDto.IsLanguageIndependent = this.IsLanguageIndependent;
            trendChartChannelInfoDto.DisplayLanguage = this.DisplayLanguage;
            trendChartChannelInfoDto.IsUseFontFit = this.IsUseFontFit;
            trendChartChannelInfoDto.IsUseLable = this.IsUseLable;

            // The DTO always ends up with a non-null list. The model's list replaces it only when
            // it has entries, and it does so by reference. An empty model list leaves the DTO's
            // previous or newly created list in place.
            if (trendChartChannelInfoDto.TrendChartCursorTerm == null)
            {
                trendChartChannelInfoDto.TrendChartCursorTerm = new List<TrendChartCursorTermDto>();
            }

            if (this.TrendChartCursorTerm.Count > 0)
            {
                trendChartChannelInfoDto.TrendChartCursorTerm = this.TrendChartCursorTerm;
            }

            // Each font model is saved into a new dictionary under the same key. A null collection
            // leaves the DTO's fonts unchanged.
            if (this.TitleFontCollection != null)
            {
                trendChartChannelInfoDto.TitleFontCollection = this.TitleFontCollection.ToDictionary(t => t.Key,
                    t => t.Value.Save());
            }

            if (this.TableFontCollection != null)
            {
                trendChartChannelInfoDto.TableFontCollection = this.TableFontCollection.ToDictionary(t => t.Key,
                    t => t.Value.Save());
            }

            trendChartChannelInfoDto.RowSpace = this.RowSpace;
            trendChartChannelInfoDto.UseCommonWidth = this.UseCommonWidth;

            // TableDrawing is written into an existing or newly created TableDrawingInfoDto. It is
            // skipped when the model has none.
            if (this.TableDrawing != null)
            {
                if (trendChartChannelInfoDto.TableDrawing == null)
                {
                    trendChartChannelInfoDto.TableDrawing = new TableDrawingInfoDto();
                }

                this.TableDrawing.Save(trendChartChannelInfoDto.TableDrawing);
            }

            // FirstLineDisplay is passed on by reference, and only when it is set.
            if (this.FirstLineDisplay != null)
            {
                trendChartChannelInfoDto.FirstLineDisplay = this.FirstLineDisplay;
            }
        }

        #endregion
    }
}
