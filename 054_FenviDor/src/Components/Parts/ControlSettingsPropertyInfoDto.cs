using System;
using System.Runtime.Serialization;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;


namespace FenviDor.Components.Parts
{
    /// <summary>
    /// プロパティ画面情報
    /// </summary>
	[DataContract(Name = "ControlSettingsPropertyInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class ControlSettingsPropertyInfoDto
	{
		/// <summary>
        /// 使用可能フラグ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsEnabled")]
		public bool IsEnabled { get; set; }
		
		/// <summary>
        /// 音声再生フラグ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "PlaySound")]
		public bool PlaySound { get; set; }
		
		/// <summary>
        /// 再生音ID
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "AudioToPlay")]
		public Guid AudioToPlay { get; set; }
		
		/// <summary>
        /// 使用可能条件
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "EnableType")]
		public ControlSettingsEnableTypeDto EnableType { get; set; }
		
		/// <summary>
        /// 値が記録されていないことを指定する
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsShowDirtyMark")]
		public bool IsShowDirtyMark { get; set; }
		
		/// <summary>
        /// 条件不一致時非表示
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsHideWhenNotMatch")]
		public bool IsHideWhenNotMatch { get; set; }
		
		/// <summary>
        /// 非表示設定情報
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "VisibilityInfo")]
		public GraphicsVisibilityInfoDto VisibilityInfo { get; set; }
		
		/// <summary>
        /// パスワード入力ウィンドウを自動的に開く
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsAutoPopupPasswordWindow")]
		public bool IsAutoPopupPasswordWindow { get; set; }
		
		/// <summary>
        /// 最小押下時間[ms]
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "MinPressTime")]
		public uint MinPressTime { get; set; }
		
		/// <summary>
        /// 操作前確認
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsConfirmBeforeOperation")]
		public bool IsConfirmBeforeOperation { get; set; }
		
		/// <summary>
        /// 連続送信無効待機時間[ms]
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "WaitingTime")]
		public uint WaitingTime { get; set; }
		
		/// <summary>
        /// 操作履歴を記録
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsRecordOperation")]
		public bool IsRecordOperation { get; set; }
		
		/// <summary>
        /// 操作前確認メッセージ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "OperationMsg")]
		public TitleSettingInfoDto OperationMsg { get; set; }
		
		
		/// <summary>
        /// 最小操作間隔
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "MinInterval")]
		public uint MinInterval { get; set; }

		/// <summary>
        /// 操作前マクロ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "TriggerMacroBefore")]
		public Guid TriggerMacroBefore { get; set; }
		
		/// <summary>
        /// 操作後マクロ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "TriggerMacroAfter")]
		public Guid TriggerMacroAfter { get; set; }
		
		/// <summary>
        /// 操作前マクロ有効フラグ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsTriggerMacroBefore")]
		public bool IsTriggerMacroBefore { get; set; }
		
		/// <summary>
        /// 操作後マクロ有効フラグ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsTriggerMacroAfter")]
		public bool IsTriggerMacroAfter { get; set; }
		
		/// <summary>
        /// 操作前ビット通知アドレス有効フラグ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsNoticeBitAddressBefore")]
		public bool IsNoticeBitAddressBefore { get; set; }
		
		/// <summary>
        /// 操作後ビット通知アドレス有効フラグ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsNoticeBitAddressAfter")]
		public bool IsNoticeBitAddressAfter { get; set; }
		
		/// <summary>
        /// 操作前ワード通知アドレス有効フラグ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsNoticeWordAddressBefore")]
		public bool IsNoticeWordAddressBefore { get; set; }
		
		/// <summary>
        /// 操作後ワード通知アドレス有効フラグ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsNoticeWordAddressAfter")]
		public bool IsNoticeWordAddressAfter { get; set; }
		
		/// <summary>
        /// 操作前BITアドレス
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BeforeBitAddress")]
		public AddressInfoDto BeforeBitAddress { get; set; }
		
		/// <summary>
        /// 操作前WORDアドレス
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BeforeWordAddress")]
		public AddressInfoDto BeforeWordAddress { get; set; }
		
		/// <summary>
        /// 操作後BITアドレス
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "AfterBitAddress")]
		public AddressInfoDto AfterBitAddress { get; set; }
		
		/// <summary>
        /// 操作後WORDアドレス
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "AfterWordAddress")]
		public AddressInfoDto AfterWordAddress { get; set; }
		
		/// <summary>
        /// 操作前ON(0)のアドレスに書込を行います
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsSetOnBefore")]
		public bool IsSetOnBefore { get; set; }
		
		/// <summary>
        /// 操作後ON(0)のアドレスに書込を行います
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsSetOnAfter")]
		public bool IsSetOnAfter { get; set; }
		
		/// <summary>
        /// 操作前書込値固定値
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "WriteValueBefore")]
		public double WriteValueBefore { get; set; }
		
		/// <summary>
        /// 操作後書込値固定値
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "WriteValueAfter")]
		public double WriteValueAfter { get; set; }
		
	
		/// <summary>
        /// ソフトウェアキーボードを使用する
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsUseKeyboard",Order=1)]
		public bool IsUseKeyboard { get; set; }
		
		/// <summary>
        /// キーボードID
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "KeyId",Order=1)]
		public int KeyId { get; set; }
		
		/// <summary>
        /// フォーカスループを使用する
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsFocuseLoop",Order=1)]
		public bool IsFocuseLoop { get; set; }
		
		/// <summary>
        /// フォーカスループ値
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "LoopValue",Order=1)]
		public int LoopValue { get; set; }
		
		/// <summary>
        /// バージョン
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Version",Order=1)]
		public int Version { get; set; }
		
	
		/// <summary>
        /// 条件不一致時使用不可
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsDisableWhenNotMatch",Order=2)]
		public bool IsDisableWhenNotMatch { get; set; }
		
	
		/// <summary>
        /// 常にフォーカスを外す
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsLostFocusForever",Order=3)]
		public bool IsLostFocusForever { get; set; }
		
		/// <summary>
        /// 条件不一致時フォーカスを外す
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsLostFocusWhenNotMatch",Order=3)]
		public bool IsLostFocusWhenNotMatch { get; set; }
		
	
		/// <summary>
        /// 操作前ビット通知アドレスの動作
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BitNotifyActionBefore",Order=4)]
		public BitNotifyActionTypeDto BitNotifyActionBefore { get; set; }
		
		/// <summary>
        /// 操作後ビット通知アドレスの動作
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "BitNotifyActionAfter",Order=4)]
		public BitNotifyActionTypeDto BitNotifyActionAfter { get; set; }
		
	
		/// <summary>
        /// 操作前パルス時間
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "PulseWidthBefore",Order=5)]
		public double PulseWidthBefore { get; set; }
		
		/// <summary>
        /// 操作後パルス時間
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "PulseWidthAfter",Order=5)]
		public double PulseWidthAfter { get; set; }
		
		/// <summary>
        /// 通常表示の使用有無
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "NormalDisplay",Order=5)]
		public bool IsNormalDisplay { get; set; }

		/// <summary>
        /// 通常表示のVisibility
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "NormalDisplayVisibility", Order = 5)]
        public string NormalDisplayVisibility { get; set; } = "Collapsed";
        
        
        /// <summary>
        /// サウンドのVisibility
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "SoundVisibility", Order = 5)]
        public string SoundVisibility { get; set; } = "Visible";
        
        
        /// <summary>
        /// 操作前パルス時間の入力タイプ
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "PulseWidthBeforeSwage", Order = 5)]
        public string PulseWidthBeforeSwage { get; set; } = "Visible";
        
        
        /// <summary>
        /// 操作前パルス時間の数字のVisibility
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "PulseWidthBeforeNumber", Order = 5)]
        public string PulseWidthBeforeNumber { get; set; } = "Collapsed";
		
		
	}
}
