/*
 * Holds the stopwatch's plain settings and copies them to and from StopWatchNormalInfoDto. These
 * are the addresses that start/stop and reset it, a result address with its own flag, and its
 * font. Load checks for null and has LoadCore build each nested address or font model only when
 * the DTO holds one. Save updates a caller-supplied DTO in place, creating any missing nested DTOs
 * before filling them.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 秒表通常模型
    /// </summary>
    [Serializable]
    public class StopWatchNormalModel : ModelBaseModel
    {
        /// <summary>
        /// 秒表启停
        /// </summary>
        public AddressModel StartStopAddress { get; set; }

        /// <summary>
        /// 秒表复位
        /// </summary>
        public AddressModel ResetAddress { get; set; }

        /// <summary>
        /// 使用结果保存地址，是否勾选
        /// </summary>
        public bool IsResultAddress { get; set; }

        /// <summary>
        /// 结果保存地址
        /// </summary>
        public AddressModel ResultAddress { get; set; }

        /// <summary>
        /// 字体设定
        /// </summary>
        public FontModel FontSetting { get; set; }

        /// <summary>
        /// Loads the specified stop watch normal information dto.
        /// </summary>
        /// <param name="stopWatchNormalInfoDto">The stop watch normal information dto.</param>
        /// <returns>加载的对象</returns>
        [NotNull]
        public static StopWatchNormalModel Load(StopWatchNormalInfoDto stopWatchNormalInfoDto)
        {
            // Rejecting null here lets LoadCore read the DTO without a check of its own.
            if (stopWatchNormalInfoDto == null)
            {
                throw new ArgumentNullException("stopWatchNormalInfoDto");
            }

            var stopWatchNormalModel = new StopWatchNormalModel();
            stopWatchNormalModel.LoadCore(stopWatchNormalInfoDto);
            return stopWatchNormalModel;
        }

        /// <summary>
        /// Loads the core.
        /// </summary>
        /// <param name="stopWatchNormalInfoDto">The stop watch normal information dto.</param>
        private void LoadCore(StopWatchNormalInfoDto stopWatchNormalInfoDto)
        {
            // Every nested member is optional: a missing address or font in the DTO leaves the
            // matching model property null.
            if (stopWatchNormalInfoDto.StartStopAddress != null)
            {
                StartStopAddress = AddressModel.Load(stopWatchNormalInfoDto.StartStopAddress);
            }
            if (stopWatchNormalInfoDto.ResetAddress != null)
            {
                ResetAddress = AddressModel.Load(stopWatchNormalInfoDto.ResetAddress);
            }
            // IsResultAddress and ResultAddress are copied separately and not checked against each
            // other. A result address can therefore be loaded while the flag is false, and the
            // flag can be true with no address.
            IsResultAddress = stopWatchNormalInfoDto.IsResultAddress;
            if (stopWatchNormalInfoDto.ResultAddress != null)
            {
                ResultAddress = AddressModel.Load(stopWatchNormalInfoDto.ResultAddress);
            }
            if (stopWatchNormalInfoDto.FontSetting != null)
            {
                FontSetting = FontModel.Load(stopWatchNormalInfoDto.FontSetting);
            }
        }

        /// <summary>
        /// Saves the specified stop watch normal information dto.
        /// </summary>
        /// <param name="stopWatchNormalInfoDto">The stop watch normal information dto.</param>
        /// <exception cref="System.ArgumentNullException">stopWatchNormalInfoDto</exception>
        public void Save(StopWatchNormalInfoDto stopWatchNormalInfoDto)
        {
            if (stopWatchNormalInfoDto == null)
            {
                throw new ArgumentNullException("stopWatchNormalInfoDto");
            }
            // For each nested object present on the model, an empty AddressInfoDto is added to the
            // DTO if it has none, and then the model saves into it. Nested objects that are null
            // on the model leave the DTO's existing values as they were.
            if (StartStopAddress != null)
            {
                if (stopWatchNormalInfoDto.StartStopAddress == null)
                {
                    stopWatchNormalInfoDto.StartStopAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                StartStopAddress.Save(stopWatchNormalInfoDto.StartStopAddress);
            }
            // The reset address is saved the same way as the start/stop address, independently of
            // it.
            if (ResetAddress != null)
            {
                if (stopWatchNormalInfoDto.ResetAddress == null)
                {
                    stopWatchNormalInfoDto.ResetAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                ResetAddress.Save(stopWatchNormalInfoDto.ResetAddress);
            }
            // The flag is written unconditionally, so the DTO's flag matches the model even when
            // ResultAddress is skipped below.
            stopWatchNormalInfoDto.IsResultAddress = IsResultAddress;
            if (ResultAddress != null)
            {
                if (stopWatchNormalInfoDto.ResultAddress == null)
                {
                    stopWatchNormalInfoDto.ResultAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                ResultAddress.Save(stopWatchNormalInfoDto.ResultAddress);
            }
            // The font follows the same pattern, with a FontInfoDto created on demand as its
            // container.
            if (FontSetting != null)
            {
                if (stopWatchNormalInfoDto.FontSetting == null)
                {
                    stopWatchNormalInfoDto.FontSetting = new FenviDor.Models.HMI.FontInfoDto();
                }
                FontSetting.Save(stopWatchNormalInfoDto.FontSetting);
            }
        }
    }
}
