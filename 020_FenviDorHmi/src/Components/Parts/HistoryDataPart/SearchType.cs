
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
        Recipe,
        // Read by 018's history data query (automatic search, all batches, channel-list lookback, full scan, rising edge): another version's names with no plain pairing.
        自动搜索,
        所有批次,
        通道号列表回溯,
        全部扫描,
        RisingEdge
    }
}
