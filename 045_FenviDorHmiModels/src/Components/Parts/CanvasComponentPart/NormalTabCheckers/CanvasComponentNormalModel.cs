/*
 * Holds the normal-info tab of a canvas (colors, the canvas address, and the timed, delayed and
 * triggered refresh settings) and copies it to and from CanvasComponentNormalInfoDto. Load and
 * Save map the same fields in both directions. They convert the two addresses through AddressModel
 * and the trigger mode through its DTO conversions. AddressLength is neither read nor written
 * here: CanvasComponentModel sets it from the canvas size after loading, and
 * CanvasComponentNormalChecker reads it.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart.NormalTabCheckers
{
    /// <summary>
    ///正常信息标签模型
    /// </summary>
    [Serializable]
    public class CanvasComponentNormalModel : ModelBaseModel, ICanvasComponentNormalModel
    {
        /// <summary>
        /// IsSingleColor and IsMixtureColor are separate flags, and nothing here keeps them
        /// exclusive.
        /// </summary>
        public bool IsSingleColor { get; set; }

        public bool IsMixtureColor { get; set; }

        public string CanvasColor { get; set; }

        public string PenColor { get; set; }

        /// <summary>
        /// The start of the canvas's address range. CanvasComponentNormalChecker checks this
        /// address together with AddressLength.
        /// </summary>
        public AddressModel Address { get; set; }

        public bool IsTimingRefresh { get; set; }

        /// <summary>
        /// The cycle values are copied as given, and no range is enforced on them here.
        /// </summary>
        public int RefreshCycle { get; set; }

        public bool IsDelay { get; set; }

        public int DelayCycle { get; set; }

        public bool IsTriggerRefresh { get; set; }

        public AddressModel TriggerAddress { get; set; }

        public TriggerMode TriggerMode { get; set; }

        public bool IsAutoReset { get; set; }

        /// <summary>
        /// Stays 0 on a freshly built model until CanvasComponentModel sets it from the display
        /// size.
        /// </summary>
        public int AddressLength { get; set; }

        /// <summary>
        /// The explicit interface properties expose the same AddressModel objects as
        /// IWritableAddress, which is the type the address provider and the checker work through.
        /// </summary>
        IWritableAddress ICanvasComponentNormalModel.Address
        {
            get { return Address; }
        }

        IWritableAddress ICanvasComponentNormalModel.TriggerAddress
        {
            get { return TriggerAddress; }
        }

        [NotNull]
        public static CanvasComponentNormalModel Load([NotNull] CanvasComponentNormalInfoDto canvasComponentNormalInfoDto)
        {
            if (canvasComponentNormalInfoDto == null)
            {
                throw new ArgumentNullException("canvasComponentNormalInfoDto");
            }
            CanvasComponentNormalModel canvasComponentNormalInfoModel = new CanvasComponentNormalModel();
            canvasComponentNormalInfoModel.LoadCore(canvasComponentNormalInfoDto);
            return canvasComponentNormalInfoModel;
        }

        private void LoadCore([NotNull] CanvasComponentNormalInfoDto canvasComponentNormalInfoDto)
        {
            IsSingleColor = canvasComponentNormalInfoDto.IsSingleColor;
            IsMixtureColor = canvasComponentNormalInfoDto.IsMixtureColor;
            CanvasColor = canvasComponentNormalInfoDto.CanvasColor;
            PenColor = canvasComponentNormalInfoDto.PenColor;
            Address = AddressModel.Load(canvasComponentNormalInfoDto.Address);
            IsTimingRefresh = canvasComponentNormalInfoDto.IsTimingRefresh;
            RefreshCycle = canvasComponentNormalInfoDto.RefreshCycle;
            IsDelay = canvasComponentNormalInfoDto.IsDelay;
            DelayCycle = canvasComponentNormalInfoDto.DelayCycle;
            IsTriggerRefresh = canvasComponentNormalInfoDto.IsTriggerRefresh;
            TriggerAddress = AddressModel.Load(canvasComponentNormalInfoDto.TriggerAddress);
            // The trigger mode comes in through TriggerModeExtension.FromDto and goes back out
            // through ToDto in Save, so the two conversions must round-trip.
            TriggerMode = TriggerModeExtension.FromDto(canvasComponentNormalInfoDto.TriggerMode);
            IsAutoReset = canvasComponentNormalInfoDto.IsAutoReset;
        }

        public void Save([NotNull] CanvasComponentNormalInfoDto canvasComponentNormalInfoDto)
        {
            if (canvasComponentNormalInfoDto == null)
            {
                throw new ArgumentNullException("canvasComponentNormalInfoDto");
            }
            // Missing address DTOs are created before they are saved into, so Save also works on a
            // fresh DTO. Address and TriggerAddress on the model itself must be set.
            if (canvasComponentNormalInfoDto.Address == null)
            {
                canvasComponentNormalInfoDto.Address = new AddressInfoDto();
            }
            Address.Save(canvasComponentNormalInfoDto.Address);
            if (canvasComponentNormalInfoDto.TriggerAddress == null)
            {
                canvasComponentNormalInfoDto.TriggerAddress = new AddressInfoDto();
            }
            TriggerAddress.Save(canvasComponentNormalInfoDto.TriggerAddress);
            canvasComponentNormalInfoDto.TriggerMode = TriggerMode.ToDto();
            canvasComponentNormalInfoDto.IsSingleColor = IsSingleColor;
            canvasComponentNormalInfoDto.IsMixtureColor = IsMixtureColor;
            canvasComponentNormalInfoDto.CanvasColor = CanvasColor;
            canvasComponentNormalInfoDto.PenColor = PenColor;
            canvasComponentNormalInfoDto.IsTimingRefresh = IsTimingRefresh;
            canvasComponentNormalInfoDto.RefreshCycle = RefreshCycle;
            canvasComponentNormalInfoDto.IsDelay = IsDelay;
            canvasComponentNormalInfoDto.DelayCycle = DelayCycle;
            canvasComponentNormalInfoDto.IsTriggerRefresh = IsTriggerRefresh;
            canvasComponentNormalInfoDto.IsAutoReset = IsAutoReset;
        }
    }
}
