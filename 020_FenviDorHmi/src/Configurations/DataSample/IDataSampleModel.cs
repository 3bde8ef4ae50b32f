/*
 * Joins one sample's serial channel settings, its properties and its non-serial channel settings.
 */
namespace FenviDor.Hmi.Configurations.DataSample
{
    public interface IDataSampleModel
    {
        IDataSampleChannelSettingModel ChannelConfigInfo { get; }

        IDataSamplePropertyModel PropertyInfo { get; }

        IDataSampleChannelNonSerialModel NonSerialInfo { get; }
    }
}
