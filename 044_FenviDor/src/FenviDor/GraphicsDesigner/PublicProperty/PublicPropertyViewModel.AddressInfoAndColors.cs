/*
 * Converts a stored address DTO into an AddressInfoDto for the public-property dialog. Empty
 * station, sub-index and index slots are filled with a default word address before the method
 * recurses into them. The color list is exposed with change notification. Static helpers take
 * object arguments and cast them to concrete types, so callers can walk from a project service
 * down to the font-style library, or from a property info down to its display condition, one call
 * at a time.
 */
using System.Collections.Generic;
using System.Drawing;
using Torvoto.Controls;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.View;
using Caliburn.Micro;
using FenviDor.Services;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// Change notification fires only when a different list instance is assigned. Assigning the
        /// same instance again does nothing, but a new list with identical contents still notifies.
        /// </summary>
        public IList<ColorItem> AvailableColors
        {
            set
            {
                if (ReferenceEquals(value, this.availableColors))
                {
                    return;
                }

                this.availableColors = value;
                base.NotifyOfPropertyChange(() => this.AvailableColors);
            }

            get
            {
                return this.availableColors;
            }
        }

        /// <summary>
        /// Besides building the result, this writes defaults back through setters on addressDto and
        /// its raw data. After that, the casts and recursive calls below never read a null station,
        /// sub-index or index address.
        /// </summary>
        private AddressInfoDto BuildAddressInfo(AddressDto addressDto)
        {
            var addressInfoDto = new AddressInfoDto();

            // For versions below 4, the sub-index is first set to Constant with a default word
            // address. For non-label addresses, the raw values copied later can overwrite it. The
            // result is stamped version 4 at the end whatever the input version was.
            if (GetAddressVersion(addressDto) < 4)
            {
                SetAddressInfoNewSubAddressIndexType(addressInfoDto, NumberTypeDto.Constant);
                SetAddressInfoNewSubAddressIndex(addressInfoDto, CreateDefaultWordAddress());
            }

            SetAddressInfoType(addressInfoDto, GetAddressType(addressDto));
            SetAddressInfoIsLabel(addressInfoDto, GetAddressIsLabel(addressDto));

            // The label id is taken from the DTO when present. Otherwise it comes from
            // CreateNewGuid rather than being left unset.
            if (addressDto.AddressLabelId.HasValue)
            {
                SetAddressLabelId(addressInfoDto, ParseGuid(addressDto.AddressLabelId.ToString()));
            }
            else
            {
                SetAddressLabelId(addressInfoDto, CreateNewGuid());
            }

            // The same defaultAddress value is passed to every slot that is filled in below.
            var defaultAddress = (AddressDto)ToNewAddress(CreateDefaultWordAddress());

            if (GetAddressRaw(addressDto) == null)
            {
                SetAddressRaw(addressDto, GetAddressRaw(defaultAddress));
            }

            // Raw data is read again after the back-fill above, so the cast works on the raw data
            // just set if it was missing.
            var rawDto = (AddressRawDto)GetAddressRaw(addressDto);

            if (GetRawStationAddress(rawDto) == null)
            {
                SetRawStationAddress(rawDto, defaultAddress);
            }

            if (GetRawNewSubAddressIndex(rawDto) == null)
            {
                SetRawNewSubAddressIndex(rawDto, defaultAddress);
            }

            if (GetAddressIndexAddress(addressDto) == null)
            {
                SetAddressIndexAddress(addressDto, defaultAddress);
            }

            // Label addresses skip device, station, register, formula and tag data. They keep only
            // label id, speed, reference, data type, offset and counts.
            if (!GetAddressInfoIsLabel(addressInfoDto))
            {
                if (rawDto.DeviceId.HasValue)
                {
                    SetAddressInfoDeviceId(addressInfoDto, ParseGuid(rawDto.DeviceId.ToString()));
                }
                else
                {
                    SetAddressInfoDeviceId(addressInfoDto, CreateNewGuid());
                }

                SetAddressInfoStationNo(addressInfoDto, GetRawStationNo(rawDto));
                SetAddressInfoUseStationReference(addressInfoDto, GetRawUseStationAddress(rawDto));

                // The station reference is built recursively from the raw station address, which
                // the step above has already filled if it was empty.
                if (GetAddressInfoUseStationReference(addressInfoDto))
                {
                    SetAddressInfoStationAddress(addressInfoDto, BuildAddressInfo((AddressDto)GetRawStationAddress(rawDto)));
                }

                SetAddressInfoUseByteReference(addressInfoDto, GetRawUseWordRegisterAsBit(rawDto));

                // A register id of 65535 is treated like a missing one, and both leave the
                // result's register id unset. A null id passes the first test, because null never
                // equals 65535, and the HasValue check then stops it.
                if (rawDto.RegisterId != 65535u && rawDto.RegisterId.HasValue)
                {
                    SetAddressInfoRegisterId(addressInfoDto, rawDto.RegisterId.Value);
                }

                if (rawDto.FomulaId.HasValue)
                {
                    SetAddressInfoFormulaId(addressInfoDto, ParseGuid(rawDto.FomulaId.ToString()));
                }
                else
                {
                    SetAddressInfoFormulaId(addressInfoDto, CreateNewGuid());
                }

                // A missing formula register type falls back to Word.
                if (rawDto.FormulaRegisterType.HasValue)
                {
                    SetAddressInfoFormulaRegisterType(addressInfoDto, rawDto.FormulaRegisterType.Value);
                }
                else
                {
                    SetAddressInfoFormulaRegisterType(addressInfoDto, FormulaRegisterTypeDto.Word);
                }

                SetAddressInfoSubAddressIndex(addressInfoDto, GetRawSubAddressIndex(rawDto));
                SetAddressInfoMainAddress(addressInfoDto, GetRawMainAddress(rawDto));
                SetAddressInfoSubAddress(addressInfoDto, GetRawSubAddress(rawDto));
                SetAddressInfoTagName(addressInfoDto, GetRawTagName(rawDto));
                SetAddressInfoNewSubAddressIndexType(addressInfoDto, GetRawNewSubAddressIndexType(rawDto));

                // A nested sub-index address is built only when the index type is Variable. A Constant
                // type keeps any default set for old versions.
                if (GetRawNewSubAddressIndexType(rawDto) == NumberTypeDto.Variable)
                {
                    SetAddressInfoNewSubAddressIndex(addressInfoDto, BuildAddressInfo((AddressDto)GetRawNewSubAddressIndex(rawDto)));
                }
            }

            // A missing speed, or any value other than Fast or Slow, becomes Normal.
            var speedTypeDto = addressDto.Speed ?? SpeedTypeDto.Normal;

            switch (speedTypeDto)
            {
                case SpeedTypeDto.Fast:
                    SetSpeed(addressInfoDto, SpeedTypeDto.Fast);
                    break;
                case SpeedTypeDto.Slow:
                    SetSpeed(addressInfoDto, SpeedTypeDto.Slow);
                    break;
                default:
                    SetSpeed(addressInfoDto, SpeedTypeDto.Normal);
                    break;
            }

            // Both visibility flags are forced to true whatever the input holds.
            SetUseAddressReference(addressInfoDto, GetUseIndex(addressDto));
            SetAddressReferenceVisible(addressInfoDto, true);
            SetAddressLabelVisible(addressInfoDto, true);

            // The index reference is built recursively from the index address, which has already
            // been filled with the default if it was null.
            if (UsesAddressReference(addressInfoDto))
            {
                SetAddressReference(addressInfoDto, BuildAddressInfo((AddressDto)GetAddressIndexAddress(addressDto)));
            }

            // Without a data type on the DTO, the result keeps its own default data type.
            if (addressDto.DataType.HasValue)
            {
                SetDataType(addressInfoDto, addressDto.DataType.Value);
            }

            SetUseOffset(addressInfoDto, GetUseOffset(addressDto));
            SetOffset(addressInfoDto, GetOffset(addressDto));

            // This switches on the type copied into the result earlier. An occupied-word value of
            // 0 means one unit: a Bit address with OccupiedWord 0 gets BitCount 1, and one with 3
            // gets BitCount 3. Types other than Bit and Word set neither count.
            switch (GetAddressType2(addressInfoDto))
            {
                case AddressTypeDto.Bit:
                    if (GetOccupiedWord(addressDto) != 0)
                    {
                        SetBitCount(addressInfoDto, GetOccupiedWord(addressDto));
                    }
                    else
                    {
                        SetBitCount(addressInfoDto, 1);
                    }
                    break;
                case AddressTypeDto.Word:
                    if (GetOccupiedWord(addressDto) != 0)
                    {
                        SetWordCount(addressInfoDto, GetOccupiedWord(addressDto));
                    }
                    else
                    {
                        SetWordCount(addressInfoDto, 1);
                    }
                    break;
            }

            SetVersion(addressInfoDto, 4);

            return addressInfoDto;
        }

        /// <summary>
        /// Assigning through the property, not the field, raises change notification for bindings.
        /// </summary>
        private void LoadAvailableColors()
        {
            this.AvailableColors = ColorPicker.GetAvailableColors();
        }

        /// <summary>
        /// Uses string ==, so the key must match Model.FontName exactly, case included. Two null
        /// values also count as a match.
        /// </summary>
        private bool IsFontNameMatch(KeyValuePair<string, string> fontStyle)
        {
            return fontStyle.Key == this.Model.FontName;
        }

        /// <summary>
        /// Same comparison as IsFontNameMatch.
        /// </summary>
        private bool IsFontNameMatchAlt(KeyValuePair<string, string> fontStyleLibraryItem)
        {
            return fontStyleLibraryItem.Key == this.Model.FontName;
        }

        internal static object GetStringParser()
        {
            return Fs.StringParser;
        }

        /// <summary>
        /// The parser must implement IStringParser and the text must be a string or null. Otherwise
        /// the casts throw InvalidCastException.
        /// </summary>
        internal static object ParseString(object parser, object text)
        {
            return ((Torvoto.Services.IStringParser)parser).Parse((string)text);
        }

        /// <summary>
        /// Screen is the Caliburn.Micro base type, so the object passed in must derive from it.
        /// </summary>
        internal static void SetDisplayName(object screen, object displayName)
        {
            ((Screen)screen).DisplayName = (string)displayName;
        }

        internal static bool GetUseModifyFont(object info)
        {
            return ((PublicPropertyInfo)info).UseModifyFont;
        }

        internal static bool GetUseFontStyle(object info)
        {
            return ((PublicPropertyInfo)info).UseFontStyle;
        }

        internal static object GetFontStyleName(object info)
        {
            return ((PublicPropertyInfo)info).FontStyleName;
        }

        /// <summary>
        /// Returns true for null or an empty string. A non-string argument throws on the cast.
        /// </summary>
        internal static bool IsNullOrEmptyString(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        /// <summary>
        /// The next helpers are meant to be chained, each passing its result to the next: project
        /// service, current project, its services container, font-style library service, then
        /// IsFontStyleExists with a style name such as the one from GetFontStyleName.
        /// </summary>
        internal static object GetProjectService()
        {
            return HmiServices.ProjectService;
        }

        internal static object GetCurrentProject(object projectService)
        {
            return ((IHmiProjectService)projectService).CurrentProject;
        }

        internal static object GetProjectServices(object project)
        {
            return ((IHmiProject)project).Services;
        }

        internal static object GetFontStyleLibraryService(object services)
        {
            return ((FsServiceContainer)services).FontStyleLibraryService;
        }

        internal static bool IsFontStyleExists(object fontStyleLibraryService, object fontStyleName)
        {
            // The check is delegated to IsFontStyleExsist on the read-only library service, with
            // the name cast to string.
            return ((IReadonlyFontStyleLibraryService)fontStyleLibraryService).IsFontStyleExsist((string)fontStyleName);
        }

        internal static bool GetUseDisplayCondition(object info)
        {
            return ((PublicPropertyInfo)info).UseDisplayCondition;
        }

        /// <summary>
        /// These helpers also chain: info to Settings, Settings to ConditionControl, and
        /// ConditionControl to either its EffectiveType or its EffectiveCondition, whose
        /// IsUserLevel flag comes last.
        /// </summary>
        internal static object GetSettings(object info)
        {
            return ((PublicPropertyInfo)info).Settings;
        }

        internal static object GetConditionControl(object settings)
        {
            return ((DisplaySettingsWithoutPositionData)settings).ConditionControl;
        }

        internal static EffectiveType GetEffectiveType(object conditionControl)
        {
            return ((ConditionControlData)conditionControl).EffectiveType;
        }

        /// <summary>
        /// Returns the condition object. GetIsUserLevel expects it to be an EffectiveConditionData.
        /// </summary>
        internal static object GetEffectiveCondition2(object conditionControl)
        {
            return ((ConditionControlData)conditionControl).EffectiveCondition;
        }

        internal static bool GetIsUserLevel(object effectiveCondition)
        {
            return ((EffectiveConditionData)effectiveCondition).IsUserLevel;
        }
    }
}
