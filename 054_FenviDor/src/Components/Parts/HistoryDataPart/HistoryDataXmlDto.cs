namespace FenviDor.Components.Parts.HistoryDataPart
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using FenviDor.Models.HMI;

	/// <summary>
	///  指定ヒストリアイテムソース
	/// 
	/// 本体 : HistoryDataChannelDisplayInfo
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "HistoryDataChannelDisplayInfo")]
	public class HistoryDataChannelDisplayInfoDto
	{
		/// <summary>
		///  表示するヒストリデータのチャンネルID群
		/// 
		/// 本体 : SimpleHistoryDataChannels
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SimpleHistoryDataChannels")]
		public List<SimpleHistoryDataChannelInfoDto> SimpleHistoryDataChannels { get; set; }

		/// <summary>
		/// ヒストリデータデータバージョン番号
		/// 
		/// 本体:Version
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Version")]
		public int Version { get; set; }
	}

	/// <summary>
	///  Xml設定情報 ヒストリデータ
	/// 
	/// 本体 : HistoryDataXml
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "HistoryDataXml")]
	public class HistoryDataXmlDto
	{
		/// <summary>
		///  データ収集パーツ 固有ID
		/// 
		/// 本体 : UniqueId
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UniqueId")]
		public Guid UniqueId { get; set; }

		/// <summary>
		///  データ収集パーツが配置されている図形の名前
		/// 
		/// 本体 : GraphicsName
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "GraphicsName")]
		public string GraphicsName { get; set; }

		/// <summary>
		///  HMI_IDT_CMPONENT_ID 11122
		/// 
		/// 本体 : ComponentId
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ComponentId")]
		public int ComponentId { get; set; }

		/// <summary>
		///  データソース識別子
		/// 
		/// 本体 : DataSourceId
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "DataSourceId")]
		public UInt32 DataSourceId { get; set; }

		/// <summary>
		///  データソース名
		/// 
		/// 本体 : DataSourceName
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "DataSourceName")]
		public string DataSourceName { get; set; }

		/// <summary>
		///  ウィンドウ 固有ID
		/// 
		/// 本体 : WindowId
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "WindowId")]
		public Guid WindowId { get; set; }

		/// <summary>
		///  ウィンドウ No
		/// 
		/// 本体 :WindowNo
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "WindowNo")]
		public int WindowNo { get; set; }

		/// <summary>
		///  HMI_IDT_DATA_WINDOW_NAME 11202
		/// 
		/// 本体 : WindowName
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "WindowName")]
		public string WindowName { get; set; }

		/// <summary>
		///  ヒストリデータ設定
		/// 
		/// 本体 : HistoryDataColumnInfoList
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "HistoryDataColumnInfoList")]
		public List<HistoryDataColumnDto> HistoryDataColumnInfoList { get; set; }

		/// <summary>
		///  検索制御 使用するか
		/// 
		/// 本体 : EnableSearch
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "EnableSearch")]
		public bool EnableSearch { get; set; }

		/// <summary>
		///  検索種類 1:日時 2:連続データ
		/// 
		/// 本体 : SearchType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SearchType")]
		public int SearchType { get; set; }

		/// <summary>
		///  検索制御 トリガー
		/// 
		/// 本体 : SearchTriggerAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SearchTriggerAddress")]
		public XmlVarDto SearchTriggerAddress { get; set; }

		/// <summary>
		///  検索制御 レジスタ
		/// 
		/// 本体 : SearchRegisterAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SearchRegisterAddress")]
		public XmlVarDto SearchRegisterAddress { get; set; }

		/// <summary>
		///  CSVファイルを出力する
		/// 
		/// 本体 : IsExportCSV
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsExportCSV")]
		public bool IsExportCSV { get; set; }

		/// <summary>
		///  トリガーレジスタ
		/// 
		/// 本体 : TriggerRegisterAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "TriggerRegisterAddress")]
		public XmlVarDto TriggerRegisterAddress { get; set; }

		/// <summary>
		///  CSVファイル出力先参照先の種類
		/// 
		/// 本体 : CSVExportLocationType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "CSVExportLocationType")]
		public int CSVExportLocationType { get; set; }

		/// <summary>
		///  HMI_IDT_EXPORT_CSV_SAVE_TARGET 2613 (0,1,2)
		/// 
		/// 本体 : SaveTarget
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SaveTarget")]
		public int SaveTarget { get; set; }

		/// <summary>
		///  HMI_IDT_EXPORT_CSV_REGISTER_LOCATION_ADDR 2615 フォルダパス格納アドレス
		/// 
		/// 本体 : RegisterLocationAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "RegisterLocationAddress")]
		public XmlVarDto RegisterLocationAddress { get; set; }

		/// <summary>
		///  サブアドレスのフォルダを使用
		/// 
		/// 本体 : IsUseSubAddressDirectory
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsUseSubAddressDirectory")]
		public bool IsUseSubAddressDirectory { get; set; }

		/// <summary>
		///  HMI_IDT_EXPORT_CSV_SUB_DIRECTORY 2616 サブアドレスのフォルダ
		/// 
		/// 本体 : SubDirectory
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SubDirectory")]
		public string SubDirectory { get; set; }

		/// <summary>
		///  HMI_IDT_EXPORT_CSV_SUB_ADDRESS 2621 サブアドレス
		/// 
		/// 本体 : SubDirectoryAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SubDirectoryAddress")]
		public XmlVarDto SubDirectoryAddress { get; set; }

		/// <summary>
		///  進捗レジスタを使用
		/// 
		/// 本体 : IsUseProgressReg
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsUseProgressReg")]
		public bool IsUseProgressReg { get; set; }

		/// <summary>
		///  進捗レジスタ
		/// 
		/// 本体 : ExportProgressAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ExportProgressAddress")]
		public XmlVarDto ExportProgressAddress { get; set; }

		/// <summary>
		///  保存方法 0 : 上書き/1 : 新規ファイルを作成, 2 : 新規フォルダを作成
		/// 
		/// 本体 : SaveMethod
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SaveMethod")]
		public int SaveMethod { get; set; }

		/// <summary>
		///  ファイル名を指定する
		/// 
		/// 本体 : IsCustomFileName
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsCustomFileName")]
		public bool IsCustomFileName { get; set; }

		/// <summary>
		///  指定したファイル名を格納するアドレス
		/// 
		/// 本体 : CustomFileNameAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "CustomFileNameAddress")]
		public XmlVarDto CustomFileNameAddress { get; set; }

		/// <summary>
		///  出力ファイルにパスワードをかけるか
		/// 
		/// 本体 : UsePassword
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UsePassword")]
		public bool UsePassword { get; set; }

		/// <summary>
		///  出力ファイルパスワード
		/// 
		/// 本体 : Password
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Password")]
		public string Password { get; set; }

		/// <summary>
		///  PDFファイルを出力する
		/// 
		/// 本体 : IsExportPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsExportPDF")]
		public bool IsExportPDF { get; set; }

		/// <summary>
		///  トリガーレジスタ
		/// 
		/// 本体 : TriggerRegisterAddressPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "TriggerRegisterAddressPDF")]
		public XmlVarDto TriggerRegisterAddressPDF { get; set; }

		/// <summary>
		///  PDFファイル出力先参照先の種類
		/// 
		/// 本体 : PDFExportLocationType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "PDFExportLocationType")]
		public int PDFExportLocationType { get; set; }

		/// <summary>
		///  HMI_IDT_EXPORT_CSV_SAVE_TARGET 2613 (0,1,2)
		/// 
		/// 本体 : SaveTargetPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SaveTargetPDF")]
		public int SaveTargetPDF { get; set; }

		/// <summary>
		///  HMI_IDT_EXPORT_CSV_REGISTER_LOCATION_ADDR 2615 フォルダパス格納アドレス
		/// 
		/// 本体 : RegisterLocationAddressPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "RegisterLocationAddressPDF")]
		public XmlVarDto RegisterLocationAddressPDF { get; set; }

		/// <summary>
		///  サブアドレスのフォルダを使用
		/// 
		/// 本体 : IsUseSubAddressDirectoryPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsUseSubAddressDirectoryPDF")]
		public bool IsUseSubAddressDirectoryPDF { get; set; }

		/// <summary>
		///  HMI_IDT_EXPORT_CSV_SUB_DIRECTORY 2616 サブアドレスのフォルダ
		/// 
		/// 本体 : SubDirectoryPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SubDirectoryPDF")]
		public string SubDirectoryPDF { get; set; }

		/// <summary>
		///  HMI_IDT_EXPORT_CSV_SUB_ADDRESS 2621 サブアドレス
		/// 
		/// 本体 : SubDirectoryAddressPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SubDirectoryAddressPDF")]
		public XmlVarDto SubDirectoryAddressPDF { get; set; }

		/// <summary>
		///  進捗レジスタを使用
		/// 
		/// 本体 : IsUseProgressRegPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsUseProgressRegPDF")]
		public bool IsUseProgressRegPDF { get; set; }

		/// <summary>
		///  進捗レジスタ
		/// 
		/// 本体 : ExportProgressAddressPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ExportProgressAddressPDF")]
		public XmlVarDto ExportProgressAddressPDF { get; set; }

		/// <summary>
		///  保存方法 0 : 上書き/1 : 新規ファイルを作成, 2 : 新規フォルダを作成
		/// 
		/// 本体 : SaveMethodPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SaveMethodPDF")]
		public int SaveMethodPDF { get; set; }

		/// <summary>
		///  ファイル名を指定する
		/// 
		/// 本体 : IsCustomFileNamePDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsCustomFileNamePDF")]
		public bool IsCustomFileNamePDF { get; set; }

		/// <summary>
		///  指定したファイル名を格納するアドレス
		/// 
		/// 本体 : CustomFileNameAddressPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "CustomFileNameAddressPDF")]
		public XmlVarDto CustomFileNameAddressPDF { get; set; }

		/// <summary>
		///  出力ファイルにパスワードをかけるか
		/// 
		/// 本体 : UsePasswordPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UsePasswordPDF")]
		public bool UsePasswordPDF { get; set; }

		/// <summary>
		///  出力ファイルパスワード
		/// 
		/// 本体 : PasswordPDF
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "PasswordPDF")]
		public string PasswordPDF { get; set; }
	}

	/// <summary>
	///  Xml設定情報 ヒストリデータ->ヒストリデータ設定
	/// 
	/// 本体 : HistoryDataColumnXml
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "HistoryDataColumnXml")]
	public class HistoryDataColumnDto
	{
		/// <summary>
		///  収集する列のチャンネルID
		/// 
		/// 本体 : ChannelId
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ChannelId")]
		public int ChannelId { get; set; }

		/// <summary>
		///  ヒストリデータテーブルタイプ and	HMI_IDT_HIST_TBL_TYPE 2658 テーブルタイプ #0:1000行/#1:500行/#2:数値データ
		/// 
		/// 本体 : HistoryDataTableType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "HistoryDataTableType")]
		public int HistoryDataTableType { get; set; }

		/// <summary>
		///  HMI_IDT_HIST_DETAIL_CONTENT 2814 表示出力
		/// 
		/// 本体 : TitleDescribeCollection
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "TitleDescribeCollection")]
		public Dictionary<string, string> TitleDescribeCollection { get; set; }

		/// <summary>
		///  文字色
		/// 
		/// 本体 : FontColor
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "FontColor")]
		public string FontColor { get; set; }

		/// <summary>
		///  計算データタイプ
		/// 
		/// 本体 :DataType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "DataType")]
		public DataTypeDto DataType { get; set; }

		/// <summary>
		///  小数点以上の桁数
		/// 
		/// 本体 :Integer
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Integer")]
		public int Integer { get; set; }

		/// <summary>
		///  小数点以下の桁数
		/// 
		/// 本体 :Decimal
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Decimal")]
		public int Decimal { get; set; }

		/// <summary>
		///  0を埋める
		/// 
		/// 本体 :IsUseLeadZero
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsUseLeadZero")]
		public bool IsUseLeadZero { get; set; }

		/// <summary>
		///  下限値を定数で設定するかどうか  TRUE:定数 FALSE:レジスタ
		/// 
		/// 本体 : IsMinValueConstant
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsMinValueConstant")]
		public bool IsMinValueConstant { get; set; }

		/// <summary>
		///  下限値 定数
		/// 
		/// 本体 : MinValueConstant
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "MinValueConstant")]
		public double MinValueConstant { get; set; }

		/// <summary>
		///  下限値レジスタアドレス:フラグ/下限値変数識別ID
		/// 
		/// 本体 : MinValueAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "MinValueAddress")]
		public XmlVarDto MinValueAddress { get; set; }

		/// <summary>
		///  下限値を使用する
		/// 
		/// 本体 : IsLowerLowerLimit
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsLowerLowerLimit")]
		public bool IsLowerLowerLimit { get; set; }

		/// <summary>
		///  下限値のグラフの線色
		/// 
		/// 本体 : LowerLimitColor
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "LowerLimitColor")]
		public string LowerLimitColor { get; set; }

		/// <summary>
		///  上限値を定数で設定するかどうか TRUE:定数 FALSE:レジスタ
		/// 
		/// 本体 : IsMaxValueConstant
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsMaxValueConstant")]
		public bool IsMaxValueConstant { get; set; }

		/// <summary>
		///  上限値 定数
		/// 
		/// 本体 : MaxValueConstant
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "MaxValueConstant")]
		public double MaxValueConstant { get; set; }

		/// <summary>
		///  上限値レジスタアドレス:フラグ/上限値変数識別ID
		/// 
		/// 本体 : MaxValueAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "MaxValueAddress")]
		public XmlVarDto MaxValueAddress { get; set; }

		/// <summary>
		///  上限値を使用する
		/// 
		/// 本体 : IsExceedUpperLimit
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsExceedUpperLimit")]
		public bool IsExceedUpperLimit { get; set; }

		/// <summary>
		///  上限値のグラフの線色
		/// 
		/// 本体 : UpperLimitColor
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UpperLimitColor")]
		public string UpperLimitColor { get; set; }

		/// <summary>
		///  統計処理出力
		/// 
		/// 本体 : UseStatistics
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UseStatistics")]
		public bool UseStatistics { get; set; }

		/// <summary>
		///  現工程の変数より取得する生産データ最低許容値
		/// 
		/// 本体 : MinAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "MinAddress")]
		public XmlVarDto MinAddress { get; set; }

		/// <summary>
		///  現工程の変数より取得する生産データ最高許容値
		/// 
		/// 本体 : MaxAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "MaxAddress")]
		public XmlVarDto MaxAddress { get; set; }

		/// <summary>
		///  現工程の変数より取得する生産データ平均値
		/// 
		/// 本体 : AvgAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "AvgAddress")]
		public XmlVarDto AvgAddress { get; set; }

		/// <summary>
		///  画面に表示するデータタイプを指定して、指定されたタイプに変換して表示する
		/// 
		/// 本体 : IsDisplayDataType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsDisplayDataType")]
		public bool IsDisplayDataType { get; set; }

		/// <summary>
		///  表示するデータタイプ
		/// 
		/// 本体 : DisplayDataType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "DisplayDataType")]
		public int DisplayDataType { get; set; }

		/// <summary>
		///  表示するデータタイプが整数の場合、少数表示を切り捨てて表示する
		/// 
		/// 本体 : IntgerValue
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IntgerValue")]
		public int IntgerValue { get; set; }

		/// <summary>
		///  保存前にデータを計算する
		/// 
		/// 本体 : UseCalculate
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UseCalculate")]
		public bool UseCalculate { get; set; }

		/// <summary>
		///  拡大ゲインを定数で設定するかどうか TRUE:定数 FALSE:レジスタ
		/// 
		/// 本体 : IsZoomGainValueConstant
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsZoomGainValueConstant")]
		public bool IsZoomGainValueConstant { get; set; }

		/// <summary>
		///  拡大ゲイン 定数
		/// 
		/// 本体 :ZoomGainConstant
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ZoomGainConstant")]
		public double ZoomGainConstant { get; set; }

		/// <summary>
		///  拡大ゲインレジスタアドレス:フラグ/拡大ゲイン変数識別ID
		/// 
		/// 本体 :ZoomGainAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ZoomGainAddress")]
		public XmlVarDto ZoomGainAddress { get; set; }

		/// <summary>
		///  拡大オフセットを定数で設定するかどうか TRUE:定数 FALSE:レジスタ
		/// 
		/// 本体 : IsZoomOffsetValueConstant
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsZoomOffsetValueConstant")]
		public bool IsZoomOffsetValueConstant { get; set; }

		/// <summary>
		///  拡大オフセット 定数
		/// 
		/// 本体 : ZoomOffsetValueConstant
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ZoomOffsetValueConstant")]
		public double ZoomOffsetValueConstant { get; set; }

		/// <summary>
		///  拡大オフセットレジスタアドレス:フラグ/拡大オフセット変数識別ID
		/// 
		/// 本体 : ZoomOffsetValueAddress
		/// 
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ZoomOffsetValueAddress")]
		public XmlVarDto ZoomOffsetValueAddress { get; set; }
	}

	/// <summary>
	///  レジスタ
	/// 
	/// 本体 : var
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "Var")]
	public class XmlVarDto
	{
		/// <summary>
		///  フラグ
		/// 
		/// 本体 : Flag
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Flag")]
		public UInt32 Flag { get; set; }

		/// <summary>
		///  変数情報
		/// 
		/// 本体 : VarArray
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "VarArray")]
		public RegisterParameterDto[] VarArray { get; set; }

		/// <summary>
		///  VarArrayのオフセット
		/// 
		/// 本体 : Offset
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Offset")]
		public int Offset { get; set; }
	}

	/// <summary>
	///  レジスタ情報
	/// 
	/// 本体 : RegisterParameter
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "RegisterParameter")]
	public class RegisterParameterDto
	{
		/// <summary>
		///  フラグ
		/// 
		/// 本体 : Flag
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Flag")]
		public UInt32 Flag { get; set; }

		/// <summary>
		///  フラグ2
		/// 
		/// 本体 : Flag2
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Flag2")]
		public UInt16 Flag2 { get; set; }

		/// <summary>
		///  サーバーID
		/// 
		/// 本体 : ServerId
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ServerId")]
		public UInt16 ServerId { get; set; }

		/// <summary>
		///  ポート番号
		/// 
		/// 本体 : PortNo
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "PortNo")]
		public UInt16 PortNo { get; set; }

		/// <summary>
		///  plcNo
		/// 
		/// 本体 : PlcNo
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "PlcNo")]
		public byte PlcNo { get; set; }

		/// <summary>
		///  レジスターの種類
		/// 
		/// 本体 : RegType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "RegType")]
		public byte RegType { get; set; }

		/// <summary>
		///  レジスターの識別ID
		/// 
		/// 本体 : RegId
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "RegId")]
		public UInt16 RegId { get; set; }

		/// <summary>
		///  レジスターの幅（アドレス占有幅）
		/// 
		/// 本体 : Width
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Width")]
		public UInt16 Width { get; set; }

		/// <summary>
		///  レジスターのアドレス
		/// 
		/// 本体 : Addr
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Addr")]
		public UInt32 Addr { get; set; }

		/// <summary>
		///  追加レジスタのレジスタ番号
		/// 
		/// 本体 : SubRegId
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SubRegId")]
		public UInt16 SubRegId { get; set; }

		/// <summary>
		///  追加レジスタのアドレス
		/// 
		/// 本体 : SubAddr
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SubAddr")]
		public UInt16 SubAddr { get; set; }
	}
}
