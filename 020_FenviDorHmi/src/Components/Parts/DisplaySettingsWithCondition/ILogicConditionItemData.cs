/*
 * Describes one logic condition: LogicCondition gives its kind, and the item offers both a bit and
 * a word logic setting.
 */
namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition
{
    using FenviDor.Hmi.ConditionControl;

    /// <summary>
    ///     表示逻辑控制设定的一个逻辑条件的接口。
    /// </summary>
    public interface ILogicConditionItemData
    {
        LogicConditionType LogicCondition
        {
            get;
        }

        IBitLogicConditionData BitLogic
        {
            get;
        }

        IWordLogicConditionData WordLogic
        {
            get;
        }
    }
}
