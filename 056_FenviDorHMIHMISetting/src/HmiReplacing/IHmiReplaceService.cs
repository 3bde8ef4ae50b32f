/*
 * Defines a service that replaces a project's HMI, taking the old configuration and display type,
 * the new configuration, and the new6300features flag.
 */
namespace FenviDor.HMI.HMISetting.HmiReplacing
{
    using Torvoto.Annotations;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Project;
    
    public interface IHmiReplaceService
    {
        void Replace(
            [NotNull]IHmiProject projectContext,
            [NotNull]IHmiConfiguration oldHmi,
            [NotNull]DisplayType oldDisplayType,
            [NotNull]IHmiConfiguration newHmi,
            bool new6300features);
    }
}
