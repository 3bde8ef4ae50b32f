/*
 * Checks the data sample channel layout and reports errors through the rule context. First, the
 * channels' occupied word counts must add up to no more than 65535; if the total is higher, one
 * error is added at the total word count location and checking stops. Otherwise, when the
 * configured starting address resolves to a register on the device, each channel's end address is
 * compared with that register's maximum address. Every channel that runs past the maximum gets its
 * own error at its indexed address location.
 */
using System;
using System.Linq;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Utility;
using FenviDor.Services.Fs;
using Torvoto.Annotations;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
	/// <summary>
	/// 数据采集通道定义检查器
	/// </summary>
	public class DataSampleChannelModelChecker : IChecker
	{
		/// <summary>
		/// 初始化<see cref="DataSampleChannelModelChecker"/>类的新实例。
		/// </summary>
		/// <param name="model">数据采集配置的模型。</param>
		/// <exception cref="ArgumentNullException"><paramref name="model"/> 为 null。</exception>
		public DataSampleChannelModelChecker([NotNull] IDataSampleModel model)
		{
			if (model == null) throw new ArgumentNullException("model");

			_model = model;
		}

		/// <summary>
		/// 检查规则的有效性。
		/// </summary>
		/// <param name="ruleContext">规则检查上下文。</param>
		/// <param name="parentLocation">父级定位器。</param>
		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			if ( ruleContext == null ) throw new ArgumentNullException( "ruleContext" );
			if ( parentLocation == null ) throw new ArgumentNullException( "parentLocation" );

			// A null channel list counts as empty. ToArray lets the loop below index channels by
			// position and use that position in error locations.
			var channels = (_model.ChannelConfigInfo.ChannelInfos ?? Enumerable.Empty<IDataSampleChannelModel>()).ToArray();
			//检查通道占用数据之和超过65535
			if (channels.Sum(p => p.OccupiedWordCount) > 65535)
			{
				// The early return skips the per-channel address check whenever the total is too
				// high.
				var location =parentLocation.AppendNew(DataSampleConfigLocationTable.TotalWordCount);
				ruleContext.AddErrorResult(StringParser.Parse("${res:HMI_DataSample_OccupiedWordCount}"), location);

				return;
			}

			// If no register is resolved, the address check is skipped and no error is reported.
			var register = AddressHelper.TryGetRegister(_model.PropertyInfo.StartingAddress, ruleContext.Services.DeviceService);

			if(register != null)
			{
				var registerMaxAddress = register.MaxAddress;
				for (int i = 0; i < channels.Length; i++)
				{
					// n is the number of addresses the channel spans in the register's main
					// addressing mode.
					var n = AddressHelper.GetNextAddressOffsetByOccupiedWordCount(register.MainAddressingMode, (uint)channels[i].OccupiedWordCount);
					// The end is exclusive. Example: MainAddress 100 and n 10 cover up to 109;
					// with a max address of 109, 110 > 110 is false and the channel passes, but
					// with a max of 108 an error is added.
					if(channels[i].MainAddress + n > registerMaxAddress + 1)
					{
						// The location is the parent, then the channel's index frame, then the
						// Address frame, so each error points at one channel's address field.
						var index = DataSampleConfigLocationTable.GetIndexLocationFrame(i);
						var location =parentLocation.AppendNew(index).AppendNew(DataSampleConfigLocationTable.Address);
						ruleContext.AddErrorResult(ChannelAddressIllegal, location);
					}
				}
			}
		}
		/// <summary>
		/// 通道地址不合法。
		/// </summary>
		public static string ChannelAddressIllegal
		{
			// The message is parsed from the resource string on every read instead of being
			// cached.
			get { return StringParser.Parse("${res:HMI_DataSample_ChannelAddress}"); }
		}
		/// <summary>
		/// 通道不合法。
		/// </summary>
		public static string ChannelOutofRange
		{
			get { return StringParser.Parse("${res:HMI_DataSample_ChannelOutofRange}"); }
		}

		/// <summary>
		/// Set once in the constructor and never reassigned.
		/// </summary>
		readonly IDataSampleModel _model;
	}
}
