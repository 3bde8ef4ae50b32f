/*
 * Holds the alarm display setting, a single flag for multiline display.
 */
namespace FenviDor.Hmi.Configurations.AlertAndEvent
{
    public interface IAlertAndEventDisplaySetModel
    {
        bool IsMultilineDisplay { get; }
    }
}
