/*
 * Validates a non-serial channel list. It first limits the summed occupied word count of all
 * channels, then checks each channel address at the location the matching address provider gives
 * it. An exceeded total ends the check, so address errors are reported only once the total fits.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    /// <summary>
    /// 数据采样非串口通道检测器
    /// </summary>
    public class DataSampleChannelNonSerialChecker : IChecker
    {
        /// <summary>
        /// The model
        /// </summary>
        private readonly IDataSampleChannelNonSerialModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSampleChannelNonSerialChecker"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DataSampleChannelNonSerialChecker([NotNull]IDataSampleChannelNonSerialModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Checks the specified rule context.
        /// 检测
        /// </summary>
        /// <param name="ruleContext">用于检测的信息.</param>
        /// <param name="parentLocation">地址的父位置.</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            // 所有累加和不大于65535
            if (_model.ChannelInfos.Sum(p => p.OccupiedWordCount) > 65535)
            {
                // Example: three channels of 30000 occupied words each sum to 90000, which is over
                // 65535. One error is recorded at parent/TotalWordCount and the address checks
                // below are skipped.
                ruleContext.AddErrorResult(StringParser.Parse("${res:HMI_DataSample_OccupiedWordCount}"), parentLocation.AppendNew(DataSampleConfigLocationTable.TotalWordCount));
                return;
            }

            // 检测所有地址
            foreach (var addressLocation in new DataSampleChannelNonSerialAddressProvider(_model).GetAddresses(parentLocation))
            {
                // Each address is checked at the location the provider built for it, so a reported
                // error leads back to its channel index and NonSerialAddress frame.
                AddressUtils.Check(addressLocation.Address, ruleContext, addressLocation.Location, false);
            }
        }
    }
}
