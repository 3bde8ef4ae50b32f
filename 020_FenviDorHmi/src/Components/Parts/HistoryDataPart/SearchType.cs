
namespace FenviDor.Hmi.Components.Parts.HistoryDataPart {
    /// <summary>
    /// Selects which search the query runs. Only some kinds use the register or keyword addresses
    /// of IHistoryDataQueryModel.
    /// </summary>
    public enum SearchType {
        Date,
        Time,
        Order,
        Register,
        Keyword,
        Group,
        UserName,
        Range,
        ByRegisterNameAndDate,
        ByPeriodDateTime,
        ByDateTimeRelation,
        ByDateTimeRelation2,
        ByAlarmEdge,
        AreaSearch,
        JobDisplay,
        MultiSearchCondition,
        Recipe
    }
}
