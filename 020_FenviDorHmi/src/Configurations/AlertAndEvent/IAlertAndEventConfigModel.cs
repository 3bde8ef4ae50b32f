/*
 * Groups the alarm and event items with the global alarm settings.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Configurations.AlertAndEvent
{
    public interface IAlertAndEventConfigModel
    {
        IEnumerable<IAlertAndEventItemModel> AlertAndEventItems { get; }
        IAlertAndEventSetModel AlertAndEventGlobalSet { get; }
    }
}
