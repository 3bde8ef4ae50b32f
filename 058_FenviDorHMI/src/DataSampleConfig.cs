/*
 * Describes the data sampling configuration entry: the constructor assigns the fixed Guid
 * identity, a name resolved from a resource key, an icon key, and the view-model and model types
 * paired with it.
 */
using System;
using ICSharpCode.Core;
using FenviDor.HMIConfiguration;
using FenviDor.Hmi.Models.Configurations.DataSample;

namespace FenviDor.HMI
{
    public class DataSampleConfig : HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("3872b68c-2e31-4cd0-9c56-6718b7835ce6");


        public DataSampleConfig()
        {
            Id = Identity;
            Name = StringParser.Parse("${res:FenviDor.HMI.DataSampleConfig_Name}");
            IconKey = "Icon.FenviDor.DataSample";
            ViewModelType = typeof(DataSampleConfigViewModel);
            ModelType = typeof(DataSampleConfigInfo);
        }

    }
}
