/*
 * Defines the four tab frames that name the sections of a disk curve component; the provider,
 * checker and location manager all compare against these same static instances.
 */
namespace FenviDor.Hmi.Models.Components.Parts.DiskCurvePart
{
    using FenviDor.Locating;

    public static class DiskCurveLocationTable
    {
        public static TabItemLocationFrame NormalInfo = new TabItemLocationFrame("NormalInfo");

        public static TabItemLocationFrame TrendChartChannelInfo = new TabItemLocationFrame("TrendChartChannelInfo");

        public static TabItemLocationFrame HistoryDataQueryInfo = new TabItemLocationFrame("HistoryDataQueryInfo");

        public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");
    }
}
