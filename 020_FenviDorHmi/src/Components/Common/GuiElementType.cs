/*
 * Two enums of GUI element kinds; each starts at zero, the rest follow.
 */
namespace FenviDor.Hmi.Components.Common
{
    public enum GuiElementType
    {
        Recipe=0,
        DbOperation
    }

    public enum GuiQueryElementType
    {
        TrendChart=0,
        HistoryData,
        OperateLog,
        Recipe
    }
}
