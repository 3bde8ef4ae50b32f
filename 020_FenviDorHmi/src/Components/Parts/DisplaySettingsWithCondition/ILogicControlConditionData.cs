/*
 * Holds the logic control's conditions as a read-only sequence of items.
 */
namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition
{
    using System.Collections.Generic;

    
    /// <summary>
    ///     表示逻辑控制设定接口。
    /// </summary>
    public interface ILogicControlConditionData
    {
        IEnumerable<ILogicConditionItemData> LogicConditionItems
        {
            get;
        }
    }
}
