namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    using Torvoto.Obdetor.Commons.Windows;

    /// <summary>
    ///     表示警报组件中不同的显示类型。
    /// </summary>
    public enum AlarmCategory
    {
        /// <summary>
        /// Each ResourceKey names the localized display text for that member; all keys share the
        /// same prefix plus the member name.
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.AlarmCategory.Marquee")]
        Marquee = 0,
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.AlarmCategory.History")]
        History = 1,
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.AlarmCategory.Latest")]
        Latest = 2,
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.AlarmCategory.Statistics")]
        Statistics = 3,
        /// <summary>
        /// This value combines the History and Statistics views.
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.AlertAndEventPart.AlarmCategory.HistoryWithStatistics")]
        HistoryWithStatistics = 4,
        /// <summary>
        /// No category chosen (the window helper then gathers no query addresses).
        /// </summary>
        None = 5
    }
}
