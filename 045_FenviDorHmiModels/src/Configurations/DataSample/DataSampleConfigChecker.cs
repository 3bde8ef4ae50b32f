/*
 * Runs the validation rules for every data sample and reports each problem at a location built
 * from the sample index and the page it belongs to. Every sample gets a property page check and a
 * limit on its serial channel count. It then gets either the non-serial channel check or the
 * serial channel check, depending on UseSerialAddress.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    /// <summary>
    /// 数据采样配置检查器
    /// </summary>
    public class DataSampleConfigChecker : IChecker
    {
        /// <summary>
        /// The model
        /// </summary>
        private readonly IDataSampleConfigModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSampleConfigChecker" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DataSampleConfigChecker([NotNull]IDataSampleConfigModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Checks the specified rule context.
        /// 检测
        /// </summary>
        /// <param name="ruleContext">The rule context.</param>
        /// <param name="parentLocation">The parent location.</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            // The list is copied so that index i matches the IndexLocationFrame used in each
            // reported location.
            var models = _model.DataSampleInfos.ToList(); ;
            for (var i = 0; i < models.Count; i++)
            {
                new DataSamplePropertyChecker(models[i].PropertyInfo).Check(ruleContext,
                    parentLocation.AppendNew(DataSampleConfigLocationTable.GetIndexLocationFrame(i))
                    .AppendNew(DataSampleConfigLocationTable.PropertyInfo));
                // The serial channel count limit applies whether or not the sample uses serial
                // addresses. A count of 401 gives an error, 400 does not, and a null list is
                // skipped.
                if (models[i].ChannelConfigInfo.ChannelInfos != null && models[i].ChannelConfigInfo.ChannelInfos.Count() > 400)
                {
                    // The error is placed at Index(i)/SerialChannel, a tab frame that
                    // DataSampleConfigLocationManager accepts without reading any further frames.
                    ruleContext.AddErrorResult(DataSampleChannelModelChecker.ChannelOutofRange, parentLocation.AppendNew(DataSampleConfigLocationTable.GetIndexLocationFrame(i)).AppendNew(DataSampleConfigLocationTable.SerialChannel));
                }

                if (!models[i].PropertyInfo.UseSerialAddress)
                {
                    // With serial addressing off, only the non-serial list is checked. It is
                    // rooted at Index(i)/NonSerialChannel so its errors match the locations the
                    // address provider builds.
                    new DataSampleChannelNonSerialChecker(models[i].NonSerialInfo).Check(ruleContext,
                        parentLocation.AppendNew(DataSampleConfigLocationTable.GetIndexLocationFrame(i)).AppendNew(DataSampleConfigLocationTable.NonSerialChannel));
                }
                else
                {
                    // Otherwise the serial channel checker receives the whole sample and reports
                    // under Index(i)/ChannelModels.
                    new DataSampleChannelModelChecker(models[i]).Check(ruleContext,
                        parentLocation.AppendNew(DataSampleConfigLocationTable.GetIndexLocationFrame(i)).AppendNew(DataSampleConfigLocationTable.ChannelModels));
                }
            }
        }
    }
}
