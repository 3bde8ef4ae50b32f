using System.Collections.Generic;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Parts.TimerPart;

namespace FenviDor.Hmi.Components.Parts.TouchSourcePart
{
    /// <summary>
    /// タッチ動作
    /// </summary>
    public enum TouchSimulationModes
    {
        /// <summary>
        /// 一回タッチ動作
        /// </summary>
        [ResourceKey("TouchSimulationModes.SingleTouch")]
        SingleTouch,
        /// <summary>
        /// スワイプ動作
        /// </summary>
        [ResourceKey("TouchSimulationModes.Swipe")]
        Swipe,
        /// <summary>
        /// ズーム動作
        /// </summary>
        [ResourceKey("TouchSimulationModes.Zoom")]
        Zoom,
        // Read by 056's HMI replace service, which repoints the addresses of bit- and
        // timer-triggered touch sources; no plain pairing with the touch gestures above.
        Bit,
        Timer,
    }
}
namespace FenviDor.Hmi.Components.Parts.TouchSourcePart
{
	/// <summary>
	/// Settings shared by a touch-simulation part: the mode, two control words and the trigger.
	/// </summary>
	public interface ITouchSourceGenericModel
	{
        #region タッチシミュレーションモード

        /// <summary>
        /// タッチシミュレーションモード
        /// </summary>
        TouchSimulationModes TouchSimulationMode { get; }

        #endregion

        #region 制御ワード

        /// <summary>
        /// The meaning of the two control words depends on TouchSimulationMode; both addresses are
        /// annotated never null.
        /// </summary>
        [NotNull]
        IWritableAddress WordParam1 { get; }

        [NotNull]
        IWritableAddress WordParam2 { get; }

	    #endregion

        #region トリガ条件・中断条件

        /// <summary>
        /// トリガーの条件
        /// </summary>
        TriggerCondition TriggerCondition { get; }

        /// <summary>
        /// トリガーモード（トリガーの条件がビットのステータスだった場合の設定）
        /// </summary>
        TriggerMode TriggerMode { get; }

        /// <summary>
        /// 自動でリセットするか
        /// </summary>
        bool AutoReset { get; }

        /// <summary>
        /// ビットアドレス
        /// </summary>
        [NotNull]
        IWritableAddress TriggerBitAddress { get; }

        /// <summary>
        /// トリガーの条件がワードの値だった場合の設定)ワードアドレス
        /// </summary>
        [NotNull]
        IWritableAddress TriggerWordAddress { get; }

        /// <summary>
        /// 条件がWindowsであった場合の設定)開かれるウィンドウ名
        /// </summary>
        [NotNull]
        IEnumerable<IGraphicsConditionModel> TriggerConditions { get; }

        #endregion
    }
}
