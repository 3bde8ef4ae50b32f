/*
 * Root of the HMI configuration, with one member per section: global, extended property, plan
 * task, data sample, PLC control, alarm and event, and email. Each member is typed by an interface
 * from that section's own namespace.
 */
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Configurations.ExtendedProperty;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Configurations.PlanTask;

namespace FenviDor.Hmi.Configurations
{
    public interface IHMIConfigModel
    {
        IGlobalConfigModel GlobalConfigInfo { get; }
        IExtendedPropertyModel ExtendedPropertyInfo { get; }
        IPlanTaskConfigModel PlanTaskConfigInfo { get; }
        IDataSampleConfigModel DataSampleConfigInfo { get; }
        IPLCControlConfigModel PLCControlConfigInfo { get; }
        IAlertAndEventConfigModel AlertAndEventConfigInfo { get; }
        IEmailConfigModel EmailConfig { get; }
    }
}
