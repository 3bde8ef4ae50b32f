/*
 * Read-only settings for a switch word function: the function type, value-source kinds, writable
 * addresses, data models for step, limits and constant, and loop flags. LoopDirectionType lists no
 * looping, forward looping or reverse looping.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun {

	public interface ISwitchWordFuncModel {

		// 個別設定項目
		// ワード関数（ぐるぐる・ループ・逆ループ）
		SwitchWordFuncType FuncType { get; }

		// ぐるぐるモードの設定（ASCII値加算減算）
		SwitchFuncValueType ASCIIValueType { get; }
		SwitchFuncValueType LogicValueType { get; }
		SwitchLogicMode LogicMode { get; }
		IWritableAddress ASCIIVariable { get; }
		IDataModel AddSubtract { get; }
		IDataModel UpperLimit { get; }
		IDataModel LowerLimit { get; }
		IDataModel ConstantValue { get; }
		IWritableAddress LogicVariable { get; }
		IWritableAddress Address { get; }


		// ループモード
		bool LoopIsEnabled { get; }
		// 逆ループモード
		bool ReverseIsEnabled { get; }
	}

	/// <summary>
	///     スイッチ機能ループ方向
	/// </summary>
	public enum LoopDirectionType {
		/// <summary>
		/// None is the enum's zero value, so an unset LoopDirectionType reads as None.
		/// </summary>
		None,
		ForwardLoop,
		ReverseLoop
	}
}
