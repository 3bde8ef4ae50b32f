/*
 * Part of a dialog view model for editing public properties. It keeps a bindable color list taken
 * from the color picker, and turns a stored address record into an editable address-info object,
 * recursing into station, sub-index and index references. The rest are stateless static accessors
 * that take and return object. Each one casts its arguments to a concrete type
 * (PublicPropertyInfo, project service, font style library, display-condition data) and reads or
 * writes one member. An argument of the wrong type throws InvalidCastException.
 */
using System.Collections.Generic;
using System.Drawing;
using Torvoto.Controls;
using Torvoto.Services;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.View;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// Runs once, before the type is first used, so every instance shares the same initially
        /// empty FontFamilies list.
        /// </summary>
        static PublicPropertyViewModel()
        {
            FontFamilies = new List<FontFamily>();
        }

        /// <summary>
        /// Uses the string == operator, an ordinal, case-sensitive comparison, so "Arial" does not
        /// match "arial". A null Model.FontName matches only a null key.
        /// </summary>
        private bool IsFontNameMatch(KeyValuePair<string, string> a)
        {
            return a.Key == Model.FontName;
        }

        /// <summary>
        /// Same test as IsFontNameMatch: the pair's key must equal Model.FontName exactly.
        /// </summary>
        private bool IsModelFontNameMatch(KeyValuePair<string, string> a)
        {
            return a.Key == Model.FontName;
        }

        /// <summary>
        /// Static, so the list is shared by all instances rather than held per dialog.
        /// </summary>
        private static List<FontFamily> FontFamilies;

        private IList<ColorItem> availableColors;

        public IList<ColorItem> AvailableColors
        {
            get
            {
                return availableColors;
            }
            set
            {
                // Compares references only. Assigning the same list instance raises no
                // notification, but a different list with identical contents still notifies.
                if ((object)value == availableColors)
                {
                    return;
                }

                availableColors = value;
                NotifyOfPropertyChange(() => AvailableColors);
            }
        }

        /// <summary>
        /// Assigns through the property rather than the field, so bindings receive a change
        /// notification.
        /// </summary>
        private void LoadAvailableColors()
        {
            IList<ColorItem> strs;

            // from ColorPicker.GetAvailableColors()
            strs = ColorPicker.GetAvailableColors();
            AvailableColors = strs;
        }

        /// <summary>
        /// Builds an address-info object from an address record. It also mutates the input: a null
        /// raw part, station address, sub-index or index address is filled with a default word
        /// address. Because of this, the recursive calls below never receive null.
        /// </summary>
        private AddressInfoDto BuildAddressInfo(AddressDto address)
        {
            AddressInfoDto info = new AddressInfoDto();

            // Records below version 4 start with a constant sub-index holding a default word
            // address. For non-label addresses, the sub-index type is overwritten further down
            // from the raw data.
            if (GetAddressDtoVersion(address) < 4)
            {
                SetNewSubAddressIndexType(info, NumberTypeDto.Constant);
                SetNewSubAddressIndexInfo(info, CreateWordAddress());
            }

            SetAddressType(info, GetAddressDtoType(address));
            SetIsLabelAddress(info, IsAddressDtoLabelAddress(address));

            // A missing label id gets a fresh GUID. A present one is round-tripped through its
            // string form.
            if (address.AddressLabelId.HasValue)
            {
                SetAddressLabelId(info, ParseGuid(address.AddressLabelId.ToString()));
            }
            else
            {
                SetAddressLabelId(info, CreateNewGuid());
            }

            // One default instance is created per call. The same object is assigned to every
            // reference that is missing here.
            AddressDto defaultAddress = (AddressDto)ToNewAddress2(CreateWordAddress());

            if (GetAddressDtoRaw(address) == null)
            {
                SetAddressDtoRaw(address, GetAddressDtoRaw(defaultAddress));
            }

            AddressRawDto raw = (AddressRawDto)GetAddressDtoRaw(address);

            if (GetRawStationAddress(raw) == null)
            {
                SetRawStationAddress(raw, defaultAddress);
            }

            if (GetRawNewSubAddressIndex(raw) == null)
            {
                SetRawNewSubAddressIndex(raw, defaultAddress);
            }

            if (GetIndexAddress(address) == null)
            {
                SetIndexAddress(address, defaultAddress);
            }

            // Label addresses skip device, station, register, formula and sub-address details.
            // Only the common fields below apply to them.
            if (!IsInfoLabelAddress(info))
            {
                if (raw.DeviceId.HasValue)
                {
                    SetDeviceId(info, ParseGuid(raw.DeviceId.ToString()));
                }
                else
                {
                    SetDeviceId(info, CreateNewGuid());
                }

                SetStationNo(info, GetRawStationNo(raw));
                SetUseStationReference(info, IsRawUseStationAddress(raw));

                // Recurses into the station address only when station referencing is on.
                if (IsUseStationReference(info))
                {
                    SetInfoStationAddress(info, BuildAddressInfo((AddressDto)GetRawStationAddress(raw)));
                }

                SetUseByteReference(info, IsUseWordRegisterAsBit(raw));

                uint? registerId = raw.RegisterId;
                // The value 65535 is treated like no register. For example, RegisterId 12 is
                // copied, while 65535 or null leaves the info's register id untouched.
                if (registerId.HasValue && registerId.Value != 65535u)
                {
                    SetRegisterId(info, raw.RegisterId.Value);
                }

                if (raw.FomulaId.HasValue)
                {
                    SetFomulaId(info, ParseGuid(raw.FomulaId.ToString()));
                }
                else
                {
                    SetFomulaId(info, CreateNewGuid());
                }

                // A null formula register type becomes the enum's default value.
                SetFormulaRegisterType(info, raw.FormulaRegisterType.GetValueOrDefault());
                SetSubAddressIndex(info, GetRawSubAddressIndex(raw));
                SetMainAddress(info, GetRawMainAddress(raw));
                SetSubAddress(info, GetRawSubAddress(raw));
                SetTagName(info, GetRawTagName(raw));
                SetNewSubAddressIndexType(info, GetRawNewSubAddressIndexType(raw));
            }

            // A nested address is built for the sub-index only when that index is itself an
            // address, not a constant.
            if (!IsInfoLabelAddress(info) && GetRawNewSubAddressIndexType(raw) == NumberTypeDto.Address)
            {
                SetNewSubAddressIndexInfo(info, BuildAddressInfo((AddressDto)GetRawNewSubAddressIndex(raw)));
            }

            // A null speed, or any value outside High, Normal and Low, maps to Normal.
            SpeedTypeDto? speed = address.Speed;
            if (speed.HasValue)
            {
                switch (speed.GetValueOrDefault())
                {
                    case SpeedTypeDto.High:
                        SetSpeed(info, SpeedTypeDto.High);
                        break;
                    case SpeedTypeDto.Normal:
                        SetSpeed(info, SpeedTypeDto.Normal);
                        break;
                    case SpeedTypeDto.Low:
                        SetSpeed(info, SpeedTypeDto.Low);
                        break;
                    default:
                        SetSpeed(info, SpeedTypeDto.Normal);
                        break;
                }
            }
            else
            {
                SetSpeed(info, SpeedTypeDto.Normal);
            }

            SetUseAddressReference(info, IsUseIndex(address));
            // Both visibility flags are set true for every address, whatever its type.
            SetAddressReferenceVisible(info, true);
            SetAddressLabelVisible(info, true);

            if (IsUseAddressReference(info))
            {
                SetAddressReference(info, BuildAddressInfo((AddressDto)GetIndexAddress(address)));
            }

            if (address.DataType.HasValue)
            {
                SetDataType(info, address.DataType.Value);
            }

            SetUseOffset(info, GetUseOffset(address));
            SetOffset(info, GetOffset(address));

            // A stored occupied-word count of 0 becomes 1. For example, 3 stays 3 and 0 gives 1.
            // Types other than Bit and Word get neither count.
            AddressTypeDto addressType = GetAddressType(info);
            if (addressType == AddressTypeDto.Bit)
            {
                SetBitCount(info, GetOccupiedWord(address) != 0 ? GetOccupiedWord(address) : 1);
            }
            else if (addressType == AddressTypeDto.Word)
            {
                SetWordCount(info, GetOccupiedWord(address) != 0 ? GetOccupiedWord(address) : 1);
            }

            // Every result is stamped version 4, whatever version the input record had.
            SetVersion(info, 4);
            return info;
        }

        internal static object GetStringParser()
        {
            return Fs.StringParser;
        }

        /// <summary>
        /// Delegates to the parser's Parse. The text argument must be a string or null.
        /// </summary>
        internal static object ParseString(object parser, object text)
        {
            return ((IStringParser)parser).Parse((string)text);
        }

        /// <summary>
        /// Sets the Caliburn.Micro Screen's DisplayName, the title that views bound to the screen
        /// show.
        /// </summary>
        internal static void SetDisplayName(object screen, object displayName)
        {
            ((Caliburn.Micro.Screen)screen).DisplayName = (string)displayName;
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

        internal static bool IsStringEmpty(object text)
        {
            // Returns true for both null and "". A non-string argument throws.
            return string.IsNullOrEmpty((string)text);
        }

        /// <summary>
        /// Start of the chain used to reach the font style library: ProjectService, then
        /// CurrentProject, then Services, then FontStyleLibraryService.
        /// </summary>
        internal static object GetProjectService()
        {
            return HmiServices.ProjectService;
        }

        /// <summary>
        /// If no project is open and this returns null, the next accessor's member read on it
        /// throws NullReferenceException.
        /// </summary>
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

        internal static bool IsFontStyleExists(object libraryService, object fontStyleName)
        {
            // Passes the name straight to the library's existence check without trimming or
            // normalising it.
            return ((IReadonlyFontStyleLibraryService)libraryService).IsFontStyleExsist((string)fontStyleName);
        }

        internal static bool GetUseDisplayCondition(object info)
        {
            return ((PublicPropertyInfo)info).UseDisplayCondition;
        }

        internal static object GetDisplaySettings(object info)
        {
            return ((PublicPropertyInfo)info).Settings;
        }

        /// <summary>
        /// Display-condition chain: the info's Settings, then ConditionControl, then EffectiveType
        /// or EffectiveCondition.
        /// </summary>
        internal static object GetConditionControl(object settings)
        {
            return ((DisplaySettingsWithoutPositionData)settings).ConditionControl;
        }

        internal static EffectiveType GetEffectiveType(object conditionControl)
        {
            return ((ConditionControlData)conditionControl).EffectiveType;
        }

        internal static object GetEffectiveCondition(object conditionControl)
        {
            return ((ConditionControlData)conditionControl).EffectiveCondition;
        }

        /// <summary>
        /// The IsUserLevel, IsUserPermission and IsLogicControl flags are read separately. Each can
        /// be checked against its matching condition object.
        /// </summary>
        internal static bool GetIsUserLevel(object condition)
        {
            return ((EffectiveConditionData)condition).IsUserLevel;
        }

        internal static bool GetIsUserPermission(object condition)
        {
            return ((EffectiveConditionData)condition).IsUserPermission;
        }

        internal static bool GetIsLogicControl(object condition)
        {
            return ((EffectiveConditionData)condition).IsLogicControl;
        }

        internal static object GetUserLevelCondition(object condition)
        {
            return ((EffectiveConditionData)condition).UserLevelCondition;
        }

        internal static object GetUserPermissionCondition(object condition)
        {
            return ((EffectiveConditionData)condition).UserPermissionCondition;
        }
    }
}
