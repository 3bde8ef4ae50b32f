/*
 * Holds an indicator's display mode together with either a register-control child or an auto-loop
 * child, as a CSLA business object. It can be built fresh, loaded from an IndicatorUsageDto and
 * written back to one. Only the child matching DisplayType is created or saved, and the other
 * stays null. Both public constructors set properties inside BypassPropertyChecks. The explicit
 * IIndicatorUsage member lets address and location code reach RegisterControl through the
 * interface.
 */
using System;
using System.ComponentModel;
using Csla;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl;
using FenviDor.Components.Parts.Indicator;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage
{
    /// <summary>
    /// インジケータの使用情報を表現した自己編集ドメインモデルです。
    /// </summary>
    [Serializable]
    public class IndicatorUsageData : ReversableBusinessBase<IndicatorUsageData>, IIndicatorUsage
    {
        #region メタデータ
        /// <summary>
        /// CSLA stores the property values behind these registered keys. The
        /// RelationshipTypes.Child entries mark the two nested objects as children of this one.
        /// </summary>
        public static readonly PropertyInfo<IndicatorDisplayType> DisplayTypeProperty =
            RegisterProperty<IndicatorDisplayType>(c => c.DisplayType);

        public static readonly PropertyInfo<IndicatorRegisterControlData> RegisterControlProperty =
            RegisterProperty<IndicatorRegisterControlData>(c => c.RegisterControl, RelationshipTypes.Child);

        public static readonly PropertyInfo<AutoLoopData> AutoLoopProperty =
            RegisterProperty<AutoLoopData>(c => c.AutoLoop, RelationshipTypes.Child);
        #endregion

        #region プロパティ
        public IndicatorDisplayType DisplayType
        {
            get { return GetProperty(DisplayTypeProperty); }
            set { SetProperty(DisplayTypeProperty, value); }
        }

        [CanBeNull]
        public IndicatorRegisterControlData RegisterControl
        {
            get { return GetProperty(RegisterControlProperty); }
            set { SetProperty(RegisterControlProperty, value); }
        }

        [CanBeNull]
        public AutoLoopData AutoLoop
        {
            get { return GetProperty(AutoLoopProperty); }
            set { SetProperty(AutoLoopProperty, value); }
        }

        /// <summary>
        /// This explicit implementation returns the same object typed as the interface, so code
        /// such as IndicatorUsageAddressProvider works without the concrete class.
        /// </summary>
        IIndicatorRegisterControl IIndicatorUsage.RegisterControl
        {
            get { return RegisterControl; }
        }
        #endregion

        #region コンストラクタ
        private IndicatorUsageData()
        {
            /* FOR CSLA */
        }

        /// <summary>
        /// New objects start in RegisterMode with a register control built from deviceService, and
        /// AutoLoop is left null.
        /// </summary>
        public IndicatorUsageData([NotNull] IDeviceService deviceService)
        {
            if (deviceService == null)
                throw new ArgumentNullException("deviceService");

            // BypassPropertyChecks lets CSLA assign the initial values without running
            // authorization and business rules.
            using (BypassPropertyChecks)
            {
                DisplayType = IndicatorDisplayType.RegisterMode;
                RegisterControl = new IndicatorRegisterControlData(deviceService);
            }
        }

        public IndicatorUsageData([NotNull] IndicatorUsageDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                // DisplayType is set first because the switch reads it back to choose which child
                // to load. For example, a DTO in AutoLoopMode yields AutoLoop filled from
                // dto.AutoLoop, RegisterControl stays null, and dto.RegisterControl is ignored.
                DisplayType = dto.DisplayType.FromDto();
                switch (DisplayType)
                {
                    case IndicatorDisplayType.RegisterMode:
                        RegisterControl = new IndicatorRegisterControlData(dto.RegisterControl);
                        break;
                    case IndicatorDisplayType.AutoLoopMode:
                        AutoLoop = new AutoLoopData(dto.AutoLoop);
                        break;
                    default:
                        // A display type matching neither case aborts construction.
                        throw new InvalidEnumArgumentException();
                }
            }
        }

        [NotNull]
        public IndicatorUsageDto SaveTo()
        {
            var dto = new IndicatorUsageDto
            {
                DisplayType = DisplayType.ToDto()
            };

            // This switch mirrors the loading switch: only the active mode's child is saved, so
            // that child must be non-null in its mode. The other DTO member keeps its default.
            switch (DisplayType)
            {
                case IndicatorDisplayType.RegisterMode:
                    dto.RegisterControl = RegisterControl.SaveTo();
                    break;
                case IndicatorDisplayType.AutoLoopMode:
                    dto.AutoLoop = AutoLoop.SaveTo();
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }

            return dto;
        }
        #endregion
    }
}
