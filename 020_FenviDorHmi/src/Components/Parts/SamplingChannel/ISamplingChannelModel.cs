using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    /// <summary>
    /// Gets a set of sampling channel and its setting.
    /// </summary>
    public interface ISamplingChannel
    {
        /// <summary>
        /// Gets 取样设定ID
        /// </summary>
        /// <value>取样设定ID</value>
        Guid? SampleId { get; }

        /// <summary>
        /// Gets if use hiddnn reg 是否使用通道隐藏设置
        /// </summary>
        /// <value>if use hiddnn reg 是否使用通道隐藏设置</value>
        bool UseHiddenReg { get; }
        /// <summary>
        /// Gets channel hidden addr 通道隐藏地址
        /// </summary>
        /// <value>channel hidden addr 通道隐藏地址</value>
        INewAddress ChannelHiddenAddress { get; }

        /// <summary>
        /// Each configuration holds its own Id, so its position in the list does not identify the
        /// channel.
        /// </summary>
        IEnumerable<ISamplingChannelConfigure> Configures { get; }
    }

    public interface ISamplingChannelConfigure
    {
        int Id { get; }
        bool IsUse { get; }
        ISamplingChannelSetting ChannelSetting { get; }
    }

    /// <summary>
    /// LineMarkSetting is read only when IsLineMark is true, and StatisticSetting only when
    /// UseStatistics is true.
    /// </summary>
    public interface ISamplingChannelSetting
    {
        bool IsLineMark { get; }
        IDynamicLineProjection LineMarkSetting { get; }
        IVariable MinValue { get; }
        IVariable MaxValue { get; }
        bool UseStatistics { get; }
        ISamplingChannelStatistic StatisticSetting { get; }
    }

    public interface ISamplingChannelStatistic
    {
        /// <summary>
        /// These are addresses that receive the statistics, unlike the IVariable bounds in the
        /// channel settings.
        /// </summary>
        INewAddress MinValue { get; }
        INewAddress MaxValue { get; }
    }

    public interface IDynamicLineProjection
    {
        bool UseDynamicLineColor { get; }
        INewAddress DynamicLineColorAddress { get; }
    }
}
