using System.Collections.Generic;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Number;

namespace FenviDor.Hmi.Components.Parts.TimerPart {
	/// <summary>
	///     トリガーの条件
	/// </summary>
	public enum TriggerCondition {
		/// <summary>
		///     ビットのステータス
		/// </summary>
		[ResourceKey( "TriggerCondition.BitStatus" )]
		BitStatus,

		/// <summary>
		///     ワードの値
		/// </summary>
		[ResourceKey( "TriggerCondition.WordValue" )]
		WordValue,

		/// <summary>
		///     条件
		/// </summary>
		[ResourceKey( "TriggerCondition.Condition" )]
		Condition,

		/// <summary>
		///     ウィンドゥ画面が開かれた
		/// </summary>
		[ResourceKey( "TriggerCondition.WindowOpened" )]
		WindowsOpened,

		/// <summary>
		///     ウィンドゥ画面が閉じられた
		/// </summary>
		[ResourceKey( "TriggerCondition.WindowClosed" )]
		WindowsClosed
	}

	/// <summary>
	///     トリガーモード（トリガーの条件がビットのステータスだった場合の設定）
	/// </summary>
	public enum TriggerMode {
		/// <summary>
		///     OFF→ON
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.TriggerMode.OffToOn" )]
		OffToOn,

		/// <summary>
		///     ON→OFF
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.TriggerMode.OnToOff" )]
		OnToOff,

		/// <summary>
		///     ON/OFF
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.TriggerMode.OnOff" )]
		OnOff
	}

	/// <summary>
	///     クローズ条件
	/// </summary>
	public enum CloseCondition {
		/// <summary>
		///     ウィンドが閉じる
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.CloseCondition.WindowsClose" )]
		WindowsClose,

		/// <summary>
		///     条件不成立
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.CloseCondition.InsufficientCondition" )]
		InsufficientCondition,

		/// <summary>
		///     条件
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.CloseCondition.Condition" )]
		Condition,

		/// <summary>
		///     指定回数経過
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.CloseCondition.ExceedFrequency" )]
		ExceedFrequency
	}

	/// <summary>
	///     トリガー条件/ブレーク条件information
	/// </summary>
	public interface ITimerTriggerAndBreakModel {
		// トリガーの条件
		TriggerCondition TriggerCondition { get; }

		// ビットアドレス
		IWritableAddress TriggerBitAddress { get; }

		// トリガーの条件がワードの値だった場合の設定)ワードアドレス
		IWritableAddress TriggerWordAddress { get; }

		// 条件がWindowsであった場合の設定)開かれるウィンドウ名
		IEnumerable<IGraphicsConditionModel> TriggerConditionCollection { get; }

		// 繰り返し回数（「指定された回数が経過」の時に利用するモジュール
		INumberModel RepeatFrequency { get; }

		// 測定終了条件の設定
		CloseCondition CloseCondition { get; }
		/// <summary>
		/// Conditions checked when CloseCondition is Condition.
		/// </summary>
		IEnumerable<IGraphicsConditionModel> CloseConditionCollection { get; }

		//履歴データ登録条件使用时--0bit为trigger，1bit为break
		IWritableAddress StatusRegisterAddress { get; }

		//是否使用了履历注册寄存器操作
		bool IsStatusRegister { get; }
	}
}
