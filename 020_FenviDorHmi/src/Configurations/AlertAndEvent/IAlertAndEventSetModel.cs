/*
 * Bundles the global alarm settings into four parts: history saving, counters, printing and
 * display.
 */
namespace FenviDor.Hmi.Configurations.AlertAndEvent
{
    public interface IAlertAndEventSetModel
    {
        IHistoryDataSaveModel HisDataSaveSet { get; }
        IAlertAndEventCounterSetModel EventCounterSet { get; }
        IAlertAndEventPrintSetModel EventPrintSet { get; }
        IAlertAndEventDisplaySetModel EventDisplaySet { get; }
    }
}
