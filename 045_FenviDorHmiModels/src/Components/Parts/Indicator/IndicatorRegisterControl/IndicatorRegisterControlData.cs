/*
 * Serializable CSLA business object holding the configuration of an indicator's register control.
 * ControlType chooses which of four parts carries the data: bit, word, combined or recipe
 * selection. Each part is registered as a child property, so it takes part in the parent's CSLA
 * child handling. A new instance starts as a bit register with a fresh bit part, while one built
 * from a DTO creates only the part matching the stored type. SaveTo writes back only the part for
 * the current type. Explicit interface members expose the concrete parts through
 * IIndicatorRegisterControl.
 */
using System;
using System.ComponentModel;
using Csla;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Hmi.Models.Common;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Common.InvalidInput;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl {
    [Serializable]
    public class IndicatorRegisterControlData : ReversableBusinessBase<IndicatorRegisterControlData>, IIndicatorRegisterControl {
        #region MetaData

        public static readonly
            PropertyInfo<RegisterControlType> ControlTypeProperty =
                RegisterProperty<RegisterControlType>(c => c.ControlType);

        /// <summary>
        /// Setting this neither creates nor clears any part. SaveTo reads the part for the current
        /// type, so that part must be non-null by the time SaveTo is called.
        /// </summary>
        public RegisterControlType ControlType {
            get { return GetProperty(ControlTypeProperty); }
            set { SetProperty(ControlTypeProperty, value); }
        }

        public static readonly
            PropertyInfo<IndicatorBitData> BitProperty =
                RegisterProperty<IndicatorBitData>(
                    c => c.Bit, RelationshipTypes.Child);

        /// <summary>
        /// Null unless the control was built as a bit register or the caller set it. Parts for
        /// other types may stay set after ControlType changes, but SaveTo does not write them.
        /// </summary>
        [CanBeNull]
        public IndicatorBitData Bit {
            get { return GetProperty(BitProperty); }
            set { SetProperty(BitProperty, value); }
        }



        public static readonly
            PropertyInfo<IndicatorCombinedData> CombinedProperty =
                RegisterProperty<IndicatorCombinedData>(
                    c => c.Combined, RelationshipTypes.Child);

        [CanBeNull]
        public IndicatorCombinedData Combined {
            get { return GetProperty(CombinedProperty); }
            set { SetProperty(CombinedProperty, value); }
        }

        public static readonly
            PropertyInfo<IndicatorWordData> WordProperty =
                RegisterProperty<IndicatorWordData>(
                    c => c.Word, RelationshipTypes.Child);

        [CanBeNull]
        public IndicatorWordData Word {
            get { return GetProperty(WordProperty); }
            set { SetProperty(WordProperty, value); }
        }

        /// <summary>
        /// The explicit implementation returns the concrete data object typed as the interface,
        /// which offers only a getter.
        /// </summary>
        IIndicatorBit IIndicatorRegisterControl.Bit {
            get { return Bit; }
        }

        IIndicatorWord IIndicatorRegisterControl.Word {
            get { return Word; }
        }

        IIndicatorCombined IIndicatorRegisterControl.Combined {
            get { return Combined; }
        }

        public static readonly PropertyInfo<RecipeIndicatorData> RecipeSelectionProperty =
            RegisterProperty<RecipeIndicatorData>(c => c.RecipeSelectionInfo, RelationshipTypes.Child);

        [CanBeNull]
        public RecipeIndicatorData RecipeSelectionInfo {
            get { return GetProperty(RecipeSelectionProperty); }
            set { SetProperty(RecipeSelectionProperty, value); }
        }



        #endregion

        public IndicatorRegisterControlData([NotNull] IDeviceService deviceService) {
            if (deviceService == null) {
                throw new ArgumentNullException("deviceService");
            }

            // BypassPropertyChecks lets SetProperty assign the initial values without running
            // CSLA's authorization and rule checks.
            using (BypassPropertyChecks) {
                ControlType = RegisterControlType.BitRegister;
                Bit = new IndicatorBitData(deviceService);
            }
        }

        /// <summary>
        /// Rebuilds from a saved DTO. Only the part named by the stored control type is read from
        /// dto, and the other parts stay null. An unlisted type raises
        /// InvalidEnumArgumentException.
        /// </summary>
        public IndicatorRegisterControlData([NotNull] IndicatorRegisterControlDto dto) {
            if (dto == null) {
                throw new ArgumentNullException("dto");
            }

            using (BypassPropertyChecks) {
                ControlType = dto.ControlType.FromDto();
                // For example, a DTO whose type converts to WordRegister yields Word built from
                // dto.Word, while Bit, Combined and RecipeSelectionInfo stay null.
                switch (ControlType) {
                    case RegisterControlType.BitRegister:
                        Bit = new IndicatorBitData(dto.Bit);
                        break;
                    case RegisterControlType.WordRegister:
                        Word = new IndicatorWordData(dto.Word);
                        break;
                    case RegisterControlType.MultiBitCombine:
                        Combined = new IndicatorCombinedData(dto.Combined);
                        break;
                    case RegisterControlType.RecipeIndex:
                        RecipeSelectionInfo = new RecipeIndicatorData(dto.RecipeSelectionInfo);
                        break;
                    default:
                        throw new InvalidEnumArgumentException();
                }
            }
        }

        [NotNull]
        public IndicatorRegisterControlDto SaveTo() {
            // The DTO gets the type plus the one part it selects, and its other part fields keep
            // their defaults. Loading this DTO through the DTO constructor therefore restores the
            // same single part.
            var dto = new IndicatorRegisterControlDto {
                ControlType = ControlType.ToDto()
            };
            switch (ControlType) {
                case RegisterControlType.BitRegister:
                    dto.Bit = Bit.SaveTo();
                    break;
                case RegisterControlType.WordRegister:
                    dto.Word = Word.SaveTo();
                    break;
                case RegisterControlType.MultiBitCombine:
                    dto.Combined = Combined.SaveTo();
                    break;
                case RegisterControlType.RecipeIndex:
                    dto.RecipeSelectionInfo = RecipeSelectionInfo.SaveTo();
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }
            return dto;
        }
    }
}
