using System;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;

namespace FenviDor.Hmi.Components.Parts.TimerPart {
	/// <summary>
	///     ステータスを個別に設定
	/// </summary>
	public enum SettingBitAndWordType {
		/// <summary>
		///     ビットとして設定
		/// </summary>
		BitSetting,

		/// <summary>
		///     ワードとして設定
		/// </summary>
		WordSetting
	}

	/// <summary>
	/// The resource keys do not all follow one naming pattern; look each key up exactly as written.
	/// </summary>
	public enum SettingWayType {
		/// <summary>
		///     ON
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.SettingWayType.SetON" )]
		SetON,

		/// <summary>
		///     OFF
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.TimerFunctionView.SettingWay.SetOFF" )]
		SetOFF,

		/// <summary>
		///     サイクルスイッチ
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.SettingWayType.CycleSwitch" )]
		CycleSwitch
	}

	/// <summary>
	///     タイマーファンクション ステータスの設定information
	/// </summary>
	public enum TimerFunctionSettingType {
		/// <summary>
		///     設定値を加算
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.TimerFunctionSettingType.Add" )]
		Add,

		/// <summary>
		///     設定値を減算
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.TimerFunctionSettingType.Minus" )]
		Minus,

		/// <summary>
		///     定数を設定
		/// </summary>
		[ResourceKey( "FenviDor.Components.Parts.TimerPart.TimerFunctionSettingType.Constant" )]
		Constant
	}

	/// <summary>
	/// A timer's action: it may run a macro, set statuses as bits or words, and play a sound.
	/// </summary>
	public interface ITimerFunctionModel {
		bool RunMacro { get; }

		// macro・notification
		Guid MacroSetting { get; }

		// ステータスの設定を行うならtrue
		bool StatusSetting { get; }

		// ステータスを個別に設定
		SettingBitAndWordType SettingBitAndWord { get; }

		/// <summary>
		/// Add, Minus and Constant select which value set below applies.
		/// </summary>
		TimerFunctionSettingType TimerFunctionSetting { get; }

		// ビットの設定 - ビット
		// ワードの設定 - ビット
		IWritableAddress BitAddress { get; }

		// 設定開始位置
		IWritableAddress WordAddress { get; }

		// 設定値
		IDataModel SettingValue { get; }

		// 減算値
		IDataModel SubtractionValue { get; }

		/// <summary>
		/// The Minus values are kept apart from the add-mode values so that switching modes does
		/// not overwrite either set.
		/// </summary>
		IDataModel MinusSubtractionValue { get; }

		// 最大値
		IDataModel MaxValue { get; }

		/// <summary>
		/// Upper bound used in subtract mode.
		/// </summary>
		IDataModel MinusMaxValue { get; }

		// 最小値
		IDataModel MinValue { get; }

		/// <summary>
		/// Lower bound used in subtract mode.
		/// </summary>
		IDataModel MinusMinValue { get; }

		// 音を再生する／再生しない
		bool IsAudioPlay { get; }

		/// <summary>
		/// Sound played when IsAudioPlay is true.
		/// </summary>
		Guid AudioID { get; }
	}
}
