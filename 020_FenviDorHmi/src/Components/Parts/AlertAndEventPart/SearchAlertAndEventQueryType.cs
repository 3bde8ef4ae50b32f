namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    /// <summary>
    ///     表示警报组件中不同查询类型的枚举。
    /// </summary>
    public enum SearchAlertAndEventQueryType
    {
        /// <summary>
        /// The values 0 to 6 are explicit; keep them stable when adding new query types.
        /// </summary>
        SearchByDate = 0,
        SearchByTimePeriod = 1,
        SearchByOrder = 2,
        SearchByNumber = 3,
        SearchByLevel = 4,
        SearchByControlRegister = 5,
        SearchByGroup = 6,
        // The register-count cases of 045's AlertAndEventModel and AlertAndEventQueryModel (3, 12 and 12 registers).
        NormalSearch = 7,
        RollingNormalSearch = 8,
        RollingPromoteAlarmSearch = 9
    }
}
