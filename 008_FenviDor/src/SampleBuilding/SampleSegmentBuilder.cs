/*
 * Builds an SmpSeg from the data samples that the build context's data sample service reports as
 * used, adding one SmpLog reference per non-null sample. Each reference combines the sample, the
 * value the DAL stores for that sample's id converted to UInt32, and the context. The loop also
 * sums channel counts, and the total is reported to usage info before the sample metadata is
 * saved. Any exception inside the try is swapped for a location exception that points at the data
 * sample configuration.
 */
using System;
using System.Linq;
using WindowMetadata;
using LocationState;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using Torvoto.Core;
using FenviDor.Build.Common;
using BuildContexts;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Locating;
using FenviDor.DAL;
using FenviDor.Utility;
using CsvExportBuilder;
using FenviDor.Locating;

namespace SampleBuilding
{
    internal class SampleSegmentBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [NotNullAttribute]
        public SmpSeg Build([NotNullAttribute]IBuildContext buildContext)
        {
            // Checked outside the try, so this ArgumentNullException reaches the caller unchanged.
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            try
            {
                var services = buildContext.Services;
                var dataSampleInfoManagement = services.DataSampleService();
                
                var retVal = new SmpSeg();

                var dataSamples = dataSampleInfoManagement.GetUsedDataSamples(); //get all data samples from data sample configuration
                var dataSampleChannelTotalCount = 0;

                foreach (var sample in dataSamples)
                {
                    if (sample == null)
                        continue;

                    // Samples without channel info still get a reference and add zero; samples
                    // with 3 and 5 channels give a total of 8.
                    if (sample.ChannelConfigInfo != null &&
                        sample.ChannelConfigInfo.ChannelInfos != null)
                    {
                        //increase dataSampleChannelTotalCount with the number of data sample channel
                        dataSampleChannelTotalCount = dataSampleChannelTotalCount + sample.ChannelConfigInfo.ChannelInfos.Count;
                    }

                    //get all data sample file through data sample id
                    var sampleId = sample.Id;
                    var dataSampleFile = DataSampleInfoDAL.GetDataSampleByDataId(sampleId.ToString());

                    // A null DAL result converts to 0, while an out-of-range or unparsable value
                    // throws and ends up in the catch.
                    retVal.References.Add(SmpLogBuilder.BuildSmpLog(sample, Convert.ToUInt32(dataSampleFile), buildContext));
                }
                // Runs only after every sample is built, so a failure partway records no count.
                UsageInfoHelper.UpdateUsageInfoResCount(UsageInfoHelper.ResType.UserDataSampleCount, dataSampleChannelTotalCount);

                WindowMetadataManager.GetInstance().SaveLibSmpMetadata(dataSamples.ToList());
                return retVal;
            }
            catch (Exception)
            {
                // The caught exception is dropped; the thrown frames only name the configuration
                // tab and root location.
                LocationFrames exp = new LocationFrames();
                exp.TabItemLocationFrame = HmiConfigurationLocationTable.DataSample;
                exp.IdentityLocationFrame = RootLocationTable.Configurations;
                throw exp;
            }
        }
    }
}
