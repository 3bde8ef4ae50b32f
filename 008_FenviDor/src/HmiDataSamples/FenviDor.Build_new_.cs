/*
 * Turns each data sample in use, taken from a source on the build context's services, into an item
 * made by ItemFactory, collecting the items in a numbered DataSampleItemCollection; any exception
 * while doing so is replaced by a BuildErrorInfo.
 */
using System;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Configurations.DataSample;

namespace HmiDataSamples
{
    /// <summary>
    /// 构建数据采样表。
    /// </summary>
    internal class DataSampleTableBuilder
    {
        /// <summary>
        /// 根据上下文构建数据采样表。
        /// </summary>
        /// <param name="buildContext">构建上下文。</param>
        /// <returns>数据采样项集合。</returns>
        /// <exception cref="ArgumentNullException"><paramref name="buildContext"/>为<c>null</c>。</exception>
        [NotNull]
        public DataSampleItemCollection Build([NotNull] IBuildContext buildContext)
        {
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            try
            {
                ServiceContainer services = buildContext.Services;
                IDataSampleSource dataSampleSource = services.ryOjZ9LiKJ;

                DataSampleItemCollection result = new DataSampleItemCollection();
                // Item numbers start at 1, so three used samples get indices 1, 2 and 3 in
                // enumeration order.
                uint index = 1;

                foreach (DataSampleModel dataSample in dataSampleSource.GetUsedDataSamples())
                {
                    result.yQxcCVNkCD().Add(ItemFactory.LO17Zyw9AA(dataSample, index, buildContext));
                    index++;
                }

                return result;
            }
            catch (Exception)
            {
                // Whatever the original failure was, the error receives the data-sample
                // configuration entry and the configurations root-location entry before being
                // thrown.
                BuildErrorInfo error = new BuildErrorInfo();
                error.Bv4sdPL2fZ(HmiConfigurationLocationTable.DataSample);
                error.W0EsAXmRDk(RootLocationTable.Configurations);

                throw error;
            }
        }
    }
}
