/*
 * Converts a serialized indicator settings record into a new IndicatorDto tree. ToIndicator sets
 * the top-level flag and display type. In register mode it builds a register control, and the
 * private helpers fill its Bit, Word or Combined branch from the matching address and state
 * collection. In auto-loop mode it builds an AutoLoopDto from the rate and state count instead.
 * The word and combined branches take their invalid-input settings from GetInvalidInputDto. When
 * the caller passes useSwitch and IsSameAsSwitchAddress is set, the switch's own address can
 * replace the branch address.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The serialized element name and namespace come from these strings, not from the class name,
    /// so changing them stops existing data from matching this type.
    /// </summary>
    [DataContract(Name = "IndicatorPropertyInfo",
                        Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class IndicatorPropertyInfoDto
    {
        /// <summary>
        /// With EmitDefaultValue = false on every member here, a false, zero or null value is left
        /// out when writing and reads back as that same default when absent.
        /// </summary>
        [DataMember(Name = "UseIndicator", EmitDefaultValue = false)]
        public bool UseIndicator { get; set; }

        /// <summary>
        /// DisplayType picks which branch ToIndicator fills. Only RegisterMode and AutoLoopMode
        /// produce a register control or an auto loop; any other value leaves both unset.
        /// </summary>
        [DataMember(Name = "DisplayType", EmitDefaultValue = false)]
        public IndicatorDisplayTypeDto DisplayType { get; set; }

        /// <summary>
        /// Read only when DisplayType is RegisterMode, where it selects which of the Bit, Word or
        /// Combined branches SetRegisterControlByRegisterControlType fills.
        /// </summary>
        [DataMember(Name = "RegisterControlType", EmitDefaultValue = false)]
        public RegisterControlTypeDto RegisterControlType { get; set; }

        /// <summary>
        /// Copied into AutoLoopDto.StatusCount in auto-loop mode; the register branches do not read
        /// it.
        /// </summary>
        [DataMember(Name = "StateCount", EmitDefaultValue = false)]
        public int StateCount { get; set; }

        /// <summary>
        /// Every element becomes a bit status, and the first element's BitState also sets the
        /// branch's IsNegativeLogic, so bit register mode needs a non-null list with at least one
        /// entry.
        /// </summary>
        [DataMember(Name = "BitStateCollection", EmitDefaultValue = false)]
        public List<StateInfoDto> BitStateCollection { get; set; }

        /// <summary>
        /// All entries but the last become word statuses: five entries yield four statuses, one
        /// entry yields none, and null or empty yields an empty list.
        /// </summary>
        [DataMember(Name = "WordStateCollection", EmitDefaultValue = false)]
        public List<StateInfoDto> WordStateCollection { get; set; }

        /// <summary>
        /// Trimmed the same way as WordStateCollection before the remaining entries become combined
        /// statuses.
        /// </summary>
        [DataMember(Name = "MultiStateCollection", EmitDefaultValue = false)]
        public List<StateInfoDto> MultiStateCollection { get; set; }

        [DataMember(Name = "AutoLoopCollection", EmitDefaultValue = false)]
        public List<StateInfoDto> AutoLoopCollection { get; set; }

        [DataMember(Name = "BitAddress", EmitDefaultValue = false)]
        public AddressInfoDto BitAddress { get; set; }

        [DataMember(Name = "WordAddress", EmitDefaultValue = false)]
        public AddressInfoDto WordAddress { get; set; }

        [DataMember(Name = "MultiCombineAddress", EmitDefaultValue = false)]
        public AddressInfoDto MultiCombineAddress { get; set; }

        /// <summary>
        /// Copied into whichever register branch is built. Together with the useSwitch argument and
        /// a non-null switch address, it decides whether the switch's address replaces the branch
        /// address.
        /// </summary>
        [DataMember(Name = "IsSameAsSwitchAddress", EmitDefaultValue = false)]
        public bool IsSameAsSwitchAddress { get; set; }

        /// <summary>
        /// Becomes AutoLoopDto.Frequency in auto-loop mode.
        /// </summary>
        [DataMember(Name = "AutoLoopRate", EmitDefaultValue = false)]
        public int AutoLoopRate { get; set; }

        [DataMember(Name = "MaxBitOnWordRegisterMode", EmitDefaultValue = false)]
        public int MaxBitOnWordRegisterMode { get; set; }

        [DataMember(Name = "InvalidInputAction", EmitDefaultValue = false)]
        public InvalidInputActionsDto InvalidInputAction { get; set; }

        [DataMember(Name = "NotifyInvalidInput", EmitDefaultValue = false)]
        public bool NotifyInvalidInput { get; set; }

        /// <summary>
        /// Converted only when NotifyInvalidInput is true; otherwise the notification address comes
        /// out null and this value is not read.
        /// </summary>
        [DataMember(Name = "InvalidInputNotificationAddress", EmitDefaultValue = false)]
        public AddressInfoDto InvalidInputNotificationAddress { get; set; }

        /// <summary>
        /// Order = 1 places this member after all members that have no Order when serialized.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// Always returns a freshly built IndicatorDto. useSwitch and addressInfoDto are consulted
        /// only in register mode, where they can override the branch address.
        /// </summary>
        [NotNull]
        public IndicatorDto ToIndicator(bool useSwitch, AddressInfoDto addressInfoDto)
        {
            var indicatorDto = new IndicatorDto
            {
                UseIndicator = UseIndicator,
                Usage = new IndicatorUsageDto
                {
                    DisplayType = DisplayType
                }
            };

            switch (DisplayType)
            {
                case IndicatorDisplayTypeDto.RegisterMode:
                    // Register mode clears the auto loop so that only one usage form is set.
                    indicatorDto.Usage.AutoLoop = null;
                    indicatorDto.Usage.RegisterControl = new IndicatorRegisterControlDto
                    {
                        ControlType = RegisterControlType
                    };
                    // Must run after RegisterControl is assigned, because the helper writes its
                    // branch into that same instance.
                    SetRegisterControlByRegisterControlType(indicatorDto.Usage.RegisterControl, useSwitch, addressInfoDto);
                    break;
                case IndicatorDisplayTypeDto.AutoLoopMode:
                    indicatorDto.Usage.AutoLoop = new AutoLoopDto
                    {
                        Frequency = AutoLoopRate,
                        StatusCount = StateCount
                    };
                    // Auto-loop mode clears the register control, mirroring the register branch
                    // above.
                    indicatorDto.Usage.RegisterControl = null;
                    break;
                default:
                    break;

            }
            return indicatorDto;
        }

        /// <summary>
        /// Fills exactly one of Bit, Word or Combined on the given control and nulls the other two;
        /// an unrecognized RegisterControlType assigns none of them.
        /// </summary>
        private void SetRegisterControlByRegisterControlType(IndicatorRegisterControlDto indicatorRegisterControlDto, bool useSwitch, AddressInfoDto addressInfoDto)
        {
            switch (RegisterControlType)
            {
                case RegisterControlTypeDto.BitRegister:
                    indicatorRegisterControlDto.Bit = GetIndicatorBitDto();
                    // The override runs after the branch is built, so the configured address is
                    // still converted first and then replaced. For example, useSwitch true,
                    // IsSameAsSwitchAddress true and a non-null switch address give the switch's
                    // address; if any of the three fails, the configured address stays.
                    if (useSwitch && IsSameAsSwitchAddress && addressInfoDto != null)
                    {
                        indicatorRegisterControlDto.Bit.Address = addressInfoDto.ToNewAddress();
                    }
                    indicatorRegisterControlDto.Word = null;
                    indicatorRegisterControlDto.Combined = null;
                    break;
                case RegisterControlTypeDto.WordRegister:
                    indicatorRegisterControlDto.Bit = null;
                    indicatorRegisterControlDto.Word = GetIndicatorWordDto();
                    if (useSwitch && IsSameAsSwitchAddress && addressInfoDto != null)
                    {
                        indicatorRegisterControlDto.Word.Address = addressInfoDto.ToNewAddress();
                    }
                    indicatorRegisterControlDto.Combined = null;
                    break;
                case RegisterControlTypeDto.MultiBitCombine:
                    indicatorRegisterControlDto.Bit = null;
                    indicatorRegisterControlDto.Word = null;
                    indicatorRegisterControlDto.Combined = GetIndicatorCombinedDto();
                    if (useSwitch && IsSameAsSwitchAddress && addressInfoDto != null)
                    {
                        indicatorRegisterControlDto.Combined.Address = addressInfoDto.ToNewAddress();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Statuses keep every BitStateCollection entry in order, without dropping the last. Select
        /// and First throw on a null or empty collection.
        /// </summary>
        private IndicatorBitDto GetIndicatorBitDto()
        {
            return new IndicatorBitDto
            {
                Address = BitAddress.ToNewAddress(),
                IsSameAsSwitchAddress = IsSameAsSwitchAddress,
                Statuses = BitStateCollection.Select(t => t.ToBitStatusDto()).ToList(),
                IsNegativeLogic = BitStateCollection.First().BitConditionInfo.BitState
            };
        }

        /// <summary>
        /// BitCount and DataType come from MultiCombineAddress itself. Statuses omit the last
        /// MultiStateCollection entry, so three entries give two combined statuses.
        /// </summary>
        private IndicatorCombinedDto GetIndicatorCombinedDto()
        {
            var indicatorCombinedDto = new IndicatorCombinedDto
            {
                Address = MultiCombineAddress.ToNewAddress(),
                IsSameAsSwitchAddress = IsSameAsSwitchAddress,
                BitCount = MultiCombineAddress.CombinedBitsCount,
                DataType = MultiCombineAddress.MultiBitCombineDataType,
                Statuses = MultiStateCollection != null && MultiStateCollection.Count > 0
                                           ? MultiStateCollection.Take(MultiStateCollection.Count - 1).Select(t => t.ToCombinedStatusDto()).ToList()
                                           : new List<CombinedStatusDto>()
            };
            // Invalid-input settings are attached after the initializer; the word helper does the
            // same with its own call.
            indicatorCombinedDto.InvalidInput = GetInvalidInputDto();
            return indicatorCombinedDto;
        }

        private IndicatorWordDto GetIndicatorWordDto()
        {
            var indicatorWordDto = new IndicatorWordDto
            {
                Address = WordAddress.ToNewAddress(),
                IsSameAsSwitchAddress = IsSameAsSwitchAddress,
                Statuses = WordStateCollection != null && WordStateCollection.Count > 0
                                                                ? WordStateCollection.Take(WordStateCollection.Count - 1).Select(t => t.ToWordStatusDto()).ToList()
                                                                : new List<WordStatusDto>()
            };
            indicatorWordDto.InvalidInput = GetInvalidInputDto();
            return indicatorWordDto;
        }

        /// <summary>
        /// Builds a new InvalidInputDto on each call, so the word and combined branches never share
        /// one instance.
        /// </summary>
        private InvalidInputDto GetInvalidInputDto()
        {
            return new InvalidInputDto
                       {
                           Actions = InvalidInputAction,
                           Notify = NotifyInvalidInput,
                           NotificationAddress = NotifyInvalidInput ? InvalidInputNotificationAddress.ToNewAddress(): null
                       };
        }
    }
}
