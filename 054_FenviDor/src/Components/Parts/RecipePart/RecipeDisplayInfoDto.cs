/*
 * Defines the data contracts that store a recipe display part, from its layout, query, control and
 * button settings down to its common settings and per-item settings. They are serialized with
 * DataContractSerializer, and every member sets EmitDefaultValue to false, so false, 0, null and
 * empty Guid values are left out of the written data and come back as those same defaults on load.
 * RecipeDisplayInfoDto gathers the part's setting groups, and RecipeSettingDto holds one
 * RecipeCommonSettingDto and a list of RecipeItemSettingDto. The two static Default factories fill
 * a new common setting and a new item setting with their starting values.
 */
using System.Runtime.Serialization;

using FenviDor.Components.Common.BrowseMode;
using FenviDor.Components.Common.KeyBoardSetting;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Parts.RecipePart
{
    /// <summary>
    /// レシピ情報
    /// </summary>
    [DataContract(Name = "RecipeDisplayInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class RecipeDisplayInfoDto : ComponentBaseDto
    {
		/// <summary>
		/// 開始画面編集
		/// </summary>
        [DataMember(Name = "RecipeNormalSetting", EmitDefaultValue = false)]
        public RecipeNormalDto RecipeNormalSetting { get; set; }

        /// <summary>
		/// レシピー設定
		/// </summary>
        [DataMember(Name = "RecipeSetting", EmitDefaultValue = false)]
        public RecipeSettingDto RecipeSetting { get; set; }

        /// <summary>
        /// グラフの描画情報
        /// </summary>
        [DataMember(Name = "TableDrawingInfo", EmitDefaultValue = false)]
        public TableDrawingInfoDto TableDrawingInfo { get; set; }

        /// <summary>
        /// Query情報
        /// </summary>
        [DataMember(Name = "RecipeQuery", EmitDefaultValue = false)]
        public RecipeQueryDto RecipeQuery { get; set; }

        /// <summary>
        /// 制御設定情報
        /// </summary>
        [DataMember(Name = "ControlSettings", EmitDefaultValue = false)]
        public ControlSettingsPropertyInfoDto ControlSettings { get; set; }

        /// <summary>
        /// 表示設定情報
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// 按钮表示设置信息
        /// </summary>
        [DataMember(Name = "ButtonViewInfo", EmitDefaultValue = false)]
        public RecipeFunctionButtonViewInfoDto ButtonViewInfo { get; set; }
    }

	/// <summary>
	/// 一般設定情報
	/// </summary>
    [DataContract(Name = "RecipeItemCommon", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class RecipeCommonSettingDto
	{
		///<summary>
		/// 言語非依存（初期値 = false）
		///</summary>
        [DataMember(Name = "IsLanguageIndependent", EmitDefaultValue = false)]
        public bool IsLanguageIndependent { get; set; }

		///<summary>
		/// 表示言語番号（初期値 = 1）
		///</summary>
        [DataMember(Name = "DisplayLanguage", EmitDefaultValue = false)]
        public int DisplayLanguage { get; set; }

		///<summary>
		///使用ラベル（初期値 = true）
		///</summary>
        [DataMember(Name = "UseLabel", EmitDefaultValue = false)]
        public bool UseLabel { get; set; }

		///<summary>
		///タイトル表示（初期値 = false）
		///</summary>
        [DataMember(Name = "IsShowTitle", EmitDefaultValue = false)]
        public bool IsShowTitle { get; set; }

		///<summary>
		///一覧フォント=タイトルフォント（初期値 = false）
		///</summary>
        [DataMember(Name = "IsListFontSameAsTitle", EmitDefaultValue = false)]
        public bool IsListFontSameAsTitle { get; set; }

		///<summary>
		///タイトルフォント（初期値 = 言語番号１）
		///</summary>
        [DataMember(Name = "TitleFonts", EmitDefaultValue = false)]
        public System.Collections.Generic.List<FenviDor.Components.Common.LocalizedFont.LocalizedFontDto> TitleFonts { get; set; }

		///<summary>
		///一覧フォント（初期値 = 言語番号１）
		///</summary>
        [DataMember(Name = "ListFonts", EmitDefaultValue = false)]
        public System.Collections.Generic.List<FenviDor.Components.Common.LocalizedFont.LocalizedFontDto> ListFonts { get; set; }

		///<summary>
		///行間隔（初期値 = 5）
		///</summary>
        [DataMember(Name = "RowSpacing", EmitDefaultValue = false)]
        public int RowSpacing { get; set; }

		///<summary>
		///列間隔を同じにする（初期値 = false）
		///</summary>
        [DataMember(Name = "IsColumnSpacingSame", EmitDefaultValue = false)]
        public bool IsColumnSpacingSame { get; set; }

		///<summary>
		///Unicode使用（初期値 = false）
		///</summary>
        [DataMember(Name = "IsUseUnicode", EmitDefaultValue = false)]
        public bool IsUseUnicode { get; set; }

		///<summary>
		///上下値交換（初期値 = false）
		///</summary>
        [DataMember(Name = "IsHighLowExchange", EmitDefaultValue = false)]
        public bool IsHighLowExchange { get; set; }

		///<summary>
		///GB仕様上下値交換（初期値 = false）
		///</summary>
        [DataMember(Name = "IsGbHighLowExchange", EmitDefaultValue = false)]
        public bool IsGbHighLowExchange { get; set; }

		///<summary>
		///色（初期値 =Blue）
		///</summary>
        [DataMember(Name = "SelectedColor", EmitDefaultValue = false)]
        public string SelectedColor { get; set; }

        /// <summary>
        /// デフォルト値を生成する
        /// </summary>
        /// <returns>一般設定情報</returns>
        public static RecipeCommonSettingDto Default()
        {
            // Builds a new object on every call, with values that match the initial values given
            // in the property comments above. With EmitDefaultValue false, only the members that
            // differ from their type defaults are written: DisplayLanguage 1, UseLabel true,
            // RowSpacing 5, SelectedColor "Blue" and the two font lists. The false flags are left
            // out and read back as false, so a round trip keeps them. The serializer does not call
            // this method on load, so members missing from stored data stay 0 or null rather than
            // taking these defaults.
            return new RecipeCommonSettingDto
            {
                IsLanguageIndependent = false,

                DisplayLanguage = 1,

                UseLabel = true,

                IsShowTitle = false,

                IsListFontSameAsTitle = false,

                TitleFonts = new System.Collections.Generic.List<Components.Common.LocalizedFont.LocalizedFontDto>()
                {
                    new Components.Common.LocalizedFont.LocalizedFontDto()
                    {
                        // The title font list starts with a single entry: the result of
                        // Font.NewFontDto.Default(), paired with language 1.
                        Font = Font.NewFontDto.Default(),
                        LanguageId=1
                    }
                },

                ListFonts = new System.Collections.Generic.List<Components.Common.LocalizedFont.LocalizedFontDto>()
                {
                    new Components.Common.LocalizedFont.LocalizedFontDto()
                    {
                        // The list fonts get their own List object and their own call to
                        // Font.NewFontDto.Default(), so adding entries to one list does not change
                        // the other. Like the title fonts, the list starts with one entry for
                        // language 1.
                        Font = Font.NewFontDto.Default(),
                        LanguageId=1
                    }
                },

                RowSpacing = 5,

                IsColumnSpacingSame = false,

                IsUseUnicode = false,

                IsHighLowExchange = false,

                IsGbHighLowExchange = false,

                SelectedColor = "Blue"
            };
        }
    }

    /// <summary>
    /// データーインジケーター情報
    /// </summary>
    [DataContract(Name = "RecipeIndicatorInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class RecipeIndicatorInfoDto
    {
        /// <summary>
        /// レシピーＩＤ
        /// </summary>
        [DataMember(Name = "RecipeId", EmitDefaultValue = false)]
        public System.Guid RecipeId { get; set; }

        /// <summary>
        /// レシピーＩＤ情報のデータＩＤ
        /// </summary>
        [DataMember(Name = "RecipeIdDataId", EmitDefaultValue = false)]
        public System.Guid RecipeIdDataId { get; set; }

        /// <summary>
        /// グループキー
        /// </summary>
        [DataMember(Name = "UnionKey", EmitDefaultValue = false)]
        public string UnionKey { get; set; }

        /// <summary>
        /// レシピーインジケーターアドレス
        /// </summary>
        [DataMember(Name = "RecipeAddress", EmitDefaultValue = false)]
        public string RecipeAddress { get; set; }

        /// <summary>
        /// スイッチアドレスと同じ扱いにするか
        /// </summary>
        [DataMember(Name = "IsSameAsSwitchAddress", EmitDefaultValue = false)]
        public bool IsSameAsSwitchAddress { get; set; }

        /// <summary>
        /// ステータス一覧
        /// </summary>
        [DataMember(Name = "Statuses", EmitDefaultValue = false)]
        public System.Collections.Generic.List<FenviDor.Components.Parts.Indicator.WordStatusDto> Statuses { get; set; }

        /// <summary>
        /// 入力不可情報
        /// </summary>
        [DataMember(Name = "InvalidInput", EmitDefaultValue = false)]
        public FenviDor.Components.Common.InvalidInputDto InvalidInput { get; set; }

        /// <summary>
        /// データータイプ
        /// </summary>
        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataTypeDto DataType { get; set; }

        /// <summary>
        /// 点滅種別
        /// </summary>
        [DataMember(Name = "BlinkType", EmitDefaultValue = false)]
        public FenviDor.Components.Parts.SwitchPart.BlinkTypeDto BlinkType { get; set; }

        /// <summary>
        /// 点滅間隔(ms)
        /// </summary>
        [DataMember(Name = "BlinkRate", EmitDefaultValue = false)]
        public int BlinkRate { get; set; }

        /// <summary>
        /// ビットインジケータ状態条件
        /// </summary>
        [DataMember(Name = "ConditionType", EmitDefaultValue = false)]
        public FenviDor.Components.Parts.SwitchPart.StateConditionTypeDto ConditionType { get; set; }

        /// <summary>
        /// ワード用条件
        /// </summary>
        [DataMember(Name = "WordCondition", EmitDefaultValue = false)]
        public Common.WordConditionDto WordCondition { get; set; }

        /// <summary>
        /// ビット用条件
        /// </summary>
        [DataMember(Name = "BitCondition", EmitDefaultValue = false)]
        public FenviDor.Components.Parts.Indicator.BitConditionDto BitCondition { get; set; }
    }

    /// <summary>
    /// レシピ項目設定
    /// </summary>
    [DataContract(Name = "RecipeItemSetting", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class RecipeItemSettingDto
    {
        /// <summary>
        /// レシピー項目というプロパティは,設定したUI - Blockの自己の編号
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public System.Guid Id { get; set; }

        /// <summary>
		/// データ項目名称
		/// </summary>
        [DataMember(Name = "DataItemId", EmitDefaultValue = false)]
        public string DataItemName { get; set; }

        /// <summary>
        /// データタイプ
        /// </summary>
        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataTypeDto DataType { get; set; }

        /// <summary>
        /// 項目に使用
        /// </summary>
        [DataMember(Name = "IsUse", EmitDefaultValue = false)]
        public bool IsUse { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [DataMember(Name = "TitleDescriptionId", EmitDefaultValue = false)]
        public System.Guid TitleDescriptionId { get; set; }

        /// <summary>
        /// 言語ごとの名称表示
        /// </summary>
        [DataMember(Name = "LocalizedLanguageList", EmitDefaultValue = false)]
        public System.Collections.Generic.List<FenviDor.Components.Common.LocalizedLanguage.LocalizedLanguageDto> LocalizedLanguageList { get; set; }

        /// <summary>
        /// フォント色
        /// </summary>
        [DataMember(Name = "FontColor", EmitDefaultValue = false)]
        public string FontColor { get; set; }

        /// <summary>
        /// 整数部桁数
        /// </summary>
        [DataMember(Name = "IntergerPlace", EmitDefaultValue = false)]
        public int IntergerPlace { get; set; }

        /// <summary>
        /// 少数部桁数
        /// </summary>
        [DataMember(Name = "DecimalPlace", EmitDefaultValue = false)]
        public int DecimalPlace { get; set; }

        /// <summary>
        /// そうすると、ゼロで補完
        ///  </summary>
        [DataMember(Name = "IsLeadZero", EmitDefaultValue = false)]
        public bool IsLeadZero { get; set; }

        /// <summary>
        /// 文字間隔
        /// </summary>
        [DataMember(Name = "ColumnSpacing", EmitDefaultValue = false)]
        public int ColumnSpacing { get; set; }

        /// <summary>
        /// 設定できる上下限値を示すプロパティです
        /// </summary>
        [DataMember(Name = "NumericLimit", EmitDefaultValue = false)]
        public FenviDor.Components.Common.NumericLimit.NumericLimitDto NumericLimit { get; set; }

        /// <summary>
        /// 入力用のトーン、修正を使用して入力するかどうか
        /// </summary>
        [DataMember(Name = "IsEdit", EmitDefaultValue = false)]
        public bool IsEdit { get; set; }

        /// <summary>
		/// 押し下げのアドレス
		/// </summary>
        [DataMember(Name = "AddressData", EmitDefaultValue = false)]
        public AddressDto AddressData { get; set; }

        /// <summary>
        /// 新規作成した時のレシピー項目設定のデフォルト値を返します.
        /// </summary>
        /// <param name="id">レシピー項目の編号、対象ＵＩブロックの自己の編号</param>
        /// <param name="dataItemName">データ項目名称</param>
        /// <param name="languageCount">创建项目的时，项目名称语言种类数</param>
        /// <returns>レシピー項目設定事例</returns>
        public static RecipeItemSettingDto Default(System.Guid id, string dataItemName, FenviDor.Models.HMI.DataTypeDto dateTypeDto, int index = 0, int languageCount = 1, int IntergerPlace = 0, int DecimalPlace = 0, bool IsLeadZero = false, FenviDor.Components.Common.VariableDto UpperLimit = null, FenviDor.Components.Common.VariableDto LowerLimit = null, bool IsEdit = true)
        {
            // A null upper limit is replaced with the result of VariableDto.Default(true). The
            // NumericLimit built below wraps UpperLimit as the Constant of MaxLimit, so this fills
            // it even when the caller passes nothing.
            if (UpperLimit == null)
            {
                UpperLimit = FenviDor.Components.Common.VariableDto.Default(true);
            }

            // A null lower limit gets the same treatment, and it later becomes the Constant of
            // MinLimit. Limits that the caller supplies are kept here, but the String or Bool
            // branch below can still replace them.
            if (LowerLimit == null)
            {
                LowerLimit = FenviDor.Components.Common.VariableDto.Default(true);
            }

            // String and Bool items have no numeric format, so this branch overrides whatever the
            // caller passed for digits, zero padding and limits. For example, Default(id, "Name",
            // DataTypeDto.String, IntergerPlace: 5, IsLeadZero: true) still returns IntergerPlace
            // 0, DecimalPlace 0 and IsLeadZero false. Every other data type keeps the caller's
            // values.
            if (dateTypeDto == FenviDor.Models.HMI.DataTypeDto.String || dateTypeDto == FenviDor.Models.HMI.DataTypeDto.Bool)
            {
                // The caller's digit counts and zero-fill flag are discarded for these types. Only
                // the reassigned parameter values flow into the object built below.
                IntergerPlace = 0;
                DecimalPlace = 0;
                IsLeadZero = false;
                // The upper limit becomes a constant 0. It is flagged as a constant both through
                // VariableType and through IsConstant, and its placeholder Word address carries
                // the item's own data type. This replaces any UpperLimit that was passed in or
                // produced by the null check above.
                UpperLimit = new Components.Common.VariableDto() { Constant = 0, VariableType = Components.Common.VariableTypeDto.Constant, Variable = new Hmi.Address.AddressDto() { AddressType = FenviDor.Models.HMI.AddressTypeDto.Word, DataType = dateTypeDto }, IsConstant = true };
                // The lower limit is built the same way, so for String and Bool items both bounds
                // are 0. Each bound is a separate object, so changing one does not affect the
                // other.
                LowerLimit = new Components.Common.VariableDto() { Constant = 0, VariableType = Components.Common.VariableTypeDto.Constant, Variable = new Hmi.Address.AddressDto() { AddressType = FenviDor.Models.HMI.AddressTypeDto.Word, DataType = dateTypeDto }, IsConstant = true };
            }


            // New items start with IsUse false, and IsEdit comes from the caller (true by
            // default). They also get black text, a column spacing of 10, and overflow colours of
            // Blue below the minimum and Red above the maximum. MinLimit and MaxLimit are new
            // constant-type wrappers whose Constant holds LowerLimit and UpperLimit, each with its
            // own Word address. The wrapper addresses, unlike the String and Bool limits above,
            // set no DataType.
            RecipeItemSettingDto recipeItemSetting = new RecipeItemSettingDto()
            {
                Id = id,
                DataItemName = dataItemName,
                DataType = dateTypeDto,
                IsUse = false,
                IsEdit = IsEdit,
                LocalizedLanguageList = new System.Collections.Generic.List<FenviDor.Components.Common.LocalizedLanguage.LocalizedLanguageDto>()
                {   new FenviDor.Components.Common.LocalizedLanguage.LocalizedLanguageDto()
                    {
                        LanguageId = 1, Text = dataItemName
                    }
                 },
                FontColor = "Black",
                IsLeadZero = IsLeadZero,
                IntergerPlace = IntergerPlace,
                ColumnSpacing = 10,
                DecimalPlace = DecimalPlace,

                NumericLimit = new Components.Common.NumericLimit.NumericLimitDto()
                {
                    MinLimit = new Components.Common.VariableDto() { VariableType = Components.Common.VariableTypeDto.Constant, Constant = LowerLimit, Variable = new Hmi.Address.AddressDto() { AddressType = FenviDor.Models.HMI.AddressTypeDto.Word } },
                    MaxLimit = new Components.Common.VariableDto() { VariableType = Components.Common.VariableTypeDto.Constant, Constant = UpperLimit, Variable = new Hmi.Address.AddressDto() { AddressType = FenviDor.Models.HMI.AddressTypeDto.Word } },
                    OverflowMinColor = "Blue",
                    OverflowMaxColor = "Red"
                }
            };


            // Builds one localized name entry for each display language that the new item will
            // have.
            System.Collections.Generic.List<FenviDor.Components.Common.LocalizedLanguage.LocalizedLanguageDto> localizedLanguageList = new System.Collections.Generic.List<FenviDor.Components.Common.LocalizedLanguage.LocalizedLanguageDto>();

            // Language IDs run from 1 up to languageCount inclusive, so there is one entry per
            // language. With the default languageCount of 1 the list has a single entry. A
            // languageCount of 0 or less skips the loop and leaves the list empty.
            for (int i = 1; i <= languageCount; i++)
            {
                FenviDor.Components.Common.LocalizedLanguage.LocalizedLanguageDto localizedLanguageDto = new FenviDor.Components.Common.LocalizedLanguage.LocalizedLanguageDto() { LanguageId = i, Text = dataItemName };

                // Only language 1 gets dataItemName as its text, and every later language starts
                // with an empty string. For example, languageCount 3 and dataItemName "Temp" give
                // the entries (1, "Temp"), (2, "") and (3, "").
                if (i > 1)
                {
                    localizedLanguageDto.Text = string.Empty;
                }
                // Entries are added in ascending language ID order. Each entry is a new object, so
                // editing one language's text does not change the others.
                localizedLanguageList.Add(localizedLanguageDto);
            }


            // Assigns the list built by the loop as the item's LocalizedLanguageList. The item's
            // name entries therefore follow languageCount.
            recipeItemSetting.LocalizedLanguageList = localizedLanguageList;

            // Returns a new, separate instance on each call. The caller then owns it, for example
            // to add it to RecipeSettingDto.RecipeItemSettingList.
            return recipeItemSetting;
        }
    }

    /// <summary>
    /// レシピー通常設定
    /// </summary>
    [DataContract(Name = "RecipeNormal", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class RecipeNormalDto
    {
        /// <summary>
        /// 表示モード情報
        /// </summary>
        [DataMember(Name = "BrowseMode", EmitDefaultValue = false)]
        public BrowseModeDto BrowseMode { get; set; }
        /// <summary>
        /// テンキー情報
        /// </summary>
        [DataMember(Name = "NumberKeyBoardConfig", EmitDefaultValue = false)]
        public KeyBoardConfigDto KeyBoardConfig { get; set; }
        /// <summary>
        /// データ表示情報
        /// </summary>
        [DataMember(Name = "ShowDataConfig", EmitDefaultValue = false)]
        public ShowModelDataDto ShowDataConfig { get; set; }
        /// <summary>
        /// データ唯一情報
        /// </summary>
        [DataMember(Name = "DataSourceAddress", EmitDefaultValue = false)]
        public AddressDto DataSourceAddress { get; set; }
        /// <summary>
        /// checkbox是否可见
        /// </summary>
        [DataMember(Name = "CheckbokVisible", EmitDefaultValue = false)]
        public string CheckbokVisible { get; set; }
        /// <summary>
        /// 是否输入地址
        /// </summary>
        [DataMember(Name = "IsEnterAddress", EmitDefaultValue = false)]
        public bool IsEnterAddress { get; set; }
    }

    /// <summary>
    /// レシピQuery情報
    /// </summary>
    [DataContract(Name = "RecipeQuery", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class RecipeQueryDto
    {
        /// <summary>
		/// 画面クエリ情報
		/// </summary>
        [DataMember(Name = "GuiQuery", EmitDefaultValue = false)]
        public FenviDor.Components.Common.GuiQuery.GuiQueryDto GuiQuery { get; set; }

        /// <summary>
        /// 画面インポート情報
        /// </summary>
        [DataMember(Name = "GuiImport", EmitDefaultValue = false)]
        public FenviDor.Components.Common.GuiImport.GuiImportDto GuiImport { get; set; }

        /// <summary>
        /// 画面エクスポート情報
        /// </summary>
        [DataMember(Name = "GuiExport", EmitDefaultValue = false)]
        public FenviDor.Components.Common.GuiExport.GuiExportDto GuiExport { get; set; }
    }

    /// <summary>
    /// レシピ選択情報
    /// </summary>
    [DataContract(Name = "RecipeSelectionInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class RecipeSelectionInfoDto
    {
        /// <summary>
        /// レシピの ID。
        /// </summary>
        [DataMember(Name = "RecipeId", EmitDefaultValue = false)]
        public System.Guid RecipeId { get; set; }

        /// <summary>
        /// グループキー
        /// </summary>
        [DataMember(Name = "UnionKey", EmitDefaultValue = false)]
        public string UnionKey { get; set; }

        /// <summary>
        /// 選択ＩＤアドレス
        /// </summary>
        [DataMember(Name = "RecipeAddress", EmitDefaultValue = false)]
        public string RecipeAddress { get; set; }

        /// <summary>
        /// データ型
        /// </summary>
        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public FenviDor.Models.HMI.DataTypeDto DataType { get; set; }

        /// <summary>
        /// レシピー ID アドレスのデータ ID.
        /// </summary>
        [DataMember(Name = "RecipeIdDataId", EmitDefaultValue = false)]
        public System.Guid RecipeIdDataId { get; set; }

        /// <summary>
        /// アドレスを保存
        /// </summary>
        [DataMember(Name = "RecipePath", EmitDefaultValue = false)]
        public string RecipePath { get; set; }
    }

    /// <summary>
    /// レシピー設定
    /// </summary>
    [DataContract(Name = "RecipeSetting", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class RecipeSettingDto
    {
        /// <summary>
        /// レシピー ID。
        /// </summary>
        [DataMember(Name = "RecipeId", EmitDefaultValue = false)]
        public System.Guid? RecipeId { get; set; }

        /// <summary>
        /// 一般設定
        /// </summary>
        [DataMember(Name = "RecipeCommonSetting", EmitDefaultValue = false)]
        public RecipeCommonSettingDto RecipeCommonSetting { get; set; }

        /// <summary>
        /// レシピー項目一覧
        /// </summary>
        [DataMember(Name = "RecipeItemSettingList", EmitDefaultValue = false)]
        public System.Collections.Generic.List<RecipeItemSettingDto> RecipeItemSettingList { get; set; }

        /// <summary>
        /// レシピー値の表示形式 (0 : 10 進数 ; 1 : 16 進数).
        /// </summary>
        [DataMember(Name = "DisplayFormat", EmitDefaultValue = false)]
        public int DisplayFormat { get; set; }

        /// <summary>
        /// データバージョン
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false)]
        public int Version { get; set; }
    }

}
