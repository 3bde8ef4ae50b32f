namespace FenviDor.Components.Parts.Indicator
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using FenviDor.Components.Common;
	using FenviDor.Components.Parts.SwitchPart;
	using FenviDor.Hmi.Address;
	using FenviDor.Models.HMI;

	/// <summary>
	///  表示するステータスビット情報
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "BitStatus")]
	public class BitStatusDto
	{
		/// <summary>
		///  論理ステータス
		/// 
		/// 本体 : LogicalStatus
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsNegativeLogic")]
		public bool IsNegativeLogic { get; set; }

		/// <summary>
		///  点滅種別
		/// 
		/// 本体 : BlinkType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BlinkType")]
		public BlinkTypeDto BlinkType { get; set; }

		/// <summary>
		///  点滅回数
		/// 
		/// 本体 : BlinkRate
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BlinkRate")]
		public int BlinkRate { get; set; }
	}

	/// <summary>
	///  ステータス情報ビット処理パーツ
	/// 
	/// 本体 : CombinedStatus
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "CombinedStatus")]
	public class CombinedStatusDto
	{
		/// <summary>
		///  ワードの条件
		/// 
		/// 本体 : Condition
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Condition")]
		public WordConditionDto Condition { get; set; }

		/// <summary>
		///  点滅種別
		/// 
		/// 本体 : BlinkType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BlinkType")]
		public BlinkTypeDto BlinkType { get; set; }

		/// <summary>
		///  点滅回数
		/// 
		/// 本体 : BlinkRate
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BlinkRate")]
		public int BlinkRate { get; set; }
	}

	/// <summary>
	///  複合読み込み表示パーツ Reg(Read)
	/// 
	/// 本体 : IndicatorCombined
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "IndicatorCombined")]
	public class IndicatorCombinedDto
	{
		/// <summary>
		///  データ入力のアドレス
		/// 
		/// 本体 : Address
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Address")]
		public AddressDto Address { get; set; }

		/// <summary>
		///  アドレス入力とスイッチのアドレスを同じにするか
		/// 
		/// 本体 : IsSameAsSwitchAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsSameAsSwitchAddress")]
		public bool IsSameAsSwitchAddress { get; set; }

		/// <summary>
		///  連続データビット数
		/// 
		/// 本体 : BitCount
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BitCount")]
		public int BitCount { get; set; }

		/// <summary>
		///  入力のデータタイプ
		/// 
		/// 本体 : DataType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "DataType")]
		public MultiBitCombineDataTypeDto DataType { get; set; }

		/// <summary>
		///  ステータス情報条件 HMI依存状態
		/// 
		/// 本体 : Statuses
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Statuses")]
		public List<CombinedStatusDto> Statuses { get; set; }

		/// <summary>
		///  不正な入力値時の状態
		/// 
		/// 本体 : InvalidInput
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "InvalidInput")]
		public InvalidInputDto InvalidInput { get; set; }
	}

	/// <summary>
	///  ワード表示パーツ Reg(Write)
	/// 
	/// 本体 : MonitorWord
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "IndicatorWord")]
	public class IndicatorWordDto
	{
		/// <summary>
		///  ワード入力のアドレス
		/// 
		/// 本体 : Address
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Address")]
		public AddressDto Address { get; set; }

		/// <summary>
		///  アドレス入力とスイッチアドレスを同じにするか
		/// 
		/// 本体 : IsSameAsSwitchAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsSameAsSwitchAddress")]
		public bool IsSameAsSwitchAddress { get; set; }

		/// <summary>
		///  表示する値の状態
		/// 
		/// 本体 : Statuses
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Statuses")]
		public List<WordStatusDto> Statuses { get; set; }

		/// <summary>
		///  不正な入力値時の状態
		/// 
		/// 本体 : InvalidInput
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "InvalidInput")]
		public InvalidInputDto InvalidInput { get; set; }
	}

	/// <summary>
	/// レシピ参照表示パーツ
	/// 
	/// 本体 : RecipeSelectionInfoDto
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "RecipeIndicator")]
	public class RecipeIndicatorDto
	{
		/// <summary>
		///  スイッチ アドレス
		/// 
		/// 本体 : Address
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Address")]
		public AddressDto Address { get; set; }

		/// <summary>
		///  アドレス入力とスイッチアドレスを同じにするか
		/// 
		/// 本体 : IsSameAsSwitchAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsSameAsSwitchAddress")]
		public bool IsSameAsSwitchAddress { get; set; }

		/// <summary>
		///  レシピIDに対する表示条件のリスト
		/// 
		/// 本体 : WordStatusList
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "WordStatusList")]
		public List<WordStatusDto> WordStatusList { get; set; }

		/// <summary>
		///  不正な入力値時の状態
		/// 
		/// 本体 : InvalidInput
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "InvalidInput")]
		public InvalidInputDto InvalidInput { get; set; }

		/// <summary>
		///  読み込みレシピのアドレス
		/// 
		/// 本体 : RecipeAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "RecipeAddress")]
		public string RecipeAddress { get; set; }

		/// <summary>
		///  読み込みレシピのアドレスに使用している変数ID
		/// 
		/// 本体 : RecipeId
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "RecipeId")]
		public Guid RecipeId { get; set; }

		/// <summary>
		///  読み込みレシピのデータIDに使用している変数ID
		/// 
		/// 本体 : RecipeIdDataId
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "RecipeIdDataId")]
		public Guid RecipeIdDataId { get; set; }

		/// <summary>
		///  データタイプ
		/// 
		/// 本体 : DataType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "DataType")]
		public DataTypeDto DataType { get; set; }

		/// <summary>
		///  反転表示
		/// 
		/// 本体 : IsNegativeLogic
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsNegativeLogic", Order = 1)]
		public bool IsNegativeLogic { get; set; }

		/// <summary>
		///  点滅種別
		/// 
		/// 本体 : BlinkType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BlinkType")]
		public BlinkTypeDto BlinkType { get; set; }

		/// <summary>
		///  点滅回数
		/// 
		/// 本体 : BlinkRate
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BlinkRate")]
		public int BlinkRate { get; set; }

		/// <summary>
		///  点灯条件リスト
		/// 
		/// 本体 : BitStatusList
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BitStatusList")]
		public List<BitStatusDto> BitStatusList { get; set; }
	}

	/// <summary>
	///  値条件
	/// 
	/// 本体 : WordStatus
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "WordStatus")]
	public class WordStatusDto
	{
		/// <summary>
		///  条件種別
		/// 
		/// 本体 : ConditionType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ConditionType")]
		public StateConditionTypeDto ConditionType { get; set; }

		/// <summary>
		///  値の条件
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "WordCondition")]
		public WordConditionDto WordCondition { get; set; }

		/// <summary>
		///  ビット状態の条件
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BitCondition")]
		public BitConditionDto BitCondition { get; set; }

		/// <summary>
		///  点滅種別
		/// 
		/// 本体 : BlinkType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BlinkType")]
		public BlinkTypeDto BlinkType { get; set; }

		/// <summary>
		///  点滅回数
		/// 
		/// 本体 : BlinkRate
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BlinkRate")]
		public int BlinkRate { get; set; }
	}

	/// <summary>
	///  シンプルビット表示パーツ Reg(Read)
	/// 
	/// 本体 : IndicatorBit
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "IndicatorBit")]
	public class IndicatorBitDto
	{
		/// <summary>
		///  データ入力のアドレス
		/// 
		/// 本体 : Address
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Address")]
		public AddressDto Address { get; set; }

		/// <summary>
		///  アドレス入力とスイッチアドレスを同じにするか
		/// 
		/// 本体 : IsSameAsSwitchAddress
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsSameAsSwitchAddress")]
		public bool IsSameAsSwitchAddress { get; set; }

		/// <summary>
		///  ステータス情報条件
		/// 
		/// 本体 : Statuses
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Statuses")]
		public List<BitStatusDto> Statuses { get; set; }

		/// <summary>
		///  データ入力の反転表示
		/// 
		/// 本体 : IsNegativeLogic
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsNegativeLogic", Order = 1)]
		public bool IsNegativeLogic { get; set; }

		/// <summary>
		///  HMI データバージョン番号
		/// 
		/// 本体 : Version
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Version", Order = 1)]
		public int Version { get; set; }
	}

	/// <summary>
	///  表示パーツ Part
	/// 
	/// 本体 :Indicator
	/// 
	/// DTO :HMI.IndicatorDto
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "Indicator")]
	public class IndicatorDto
	{
		/// <summary>
		///  ランプ表示パーツ関連を有効にするかを決める変数
		/// 
		/// 本体 : UseIndicator
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UseIndicator")]
		public bool UseIndicator { get; set; }

		/// <summary>
		///  ランプ表示パーツの用途
		/// 
		/// 本体 : Usage
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Usage")]
		public IndicatorUsageDto Usage { get; set; }
	}

	/// <summary>
	///  レジスタ制御ランプ表示パーツ
	/// 
	/// 本体 : IndicatorRegisterControl
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "IndicatorRegisterControl")]
	public class IndicatorRegisterControlDto
	{
		/// <summary>
		///  表示種類
		/// 
		/// 本体 : ControlType
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ControlType")]
		public RegisterControlTypeDto ControlType { get; set; }

		/// <summary>
		///  シンプルビット表示
		/// 
		/// 本体 : Bit
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Bit")]
		public IndicatorBitDto Bit { get; set; }

		/// <summary>
		///  ワード表示
		/// 
		/// 本体 : Word
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Word")]
		public IndicatorWordDto Word { get; set; }

		/// <summary>
		/// 複合読込み表示
		/// 
		/// 本体 : Combined
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Combined")]
		public IndicatorCombinedDto Combined { get; set; }

		/// <summary>
		///  レシピ選択表示
		/// 
		/// 本体 : RecipeIndicator
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "RecipeSelectionInfoDto")]
		public RecipeIndicatorDto RecipeSelectionInfo { get; set; }
	}

	/// <summary>
	///  ランプ表示パーツ用途
	/// 
	/// 本体 :IndicatorUsage
	/// 
	/// DTO :HMI.IndicatorUsageDto
	/// </summary>
	[DataContract(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "IndicatorUsage")]
	public class IndicatorUsageDto
	{
		/// <summary>
		///  ランプ表示パーツ表示形式
		/// 
		/// 本体 : DisplayType;
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "DisplayType")]
		public IndicatorDisplayTypeDto DisplayType { get; set; }

		/// <summary>
		///  ランプ表示パーツ設定 レジスタ制御
		/// 
		/// 本体 : RegisterControl
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "RegisterControl")]
		public IndicatorRegisterControlDto RegisterControl { get; set; }

		/// <summary>
		///  ランプ表示パーツ設定 手動プレイあり
		/// 
		/// 本体 : AutoLoop
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "AutoLoop")]
		public AutoLoopDto AutoLoop { get; set; }
	}
}
