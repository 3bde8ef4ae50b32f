/*
 * Decides whether one address matches the search criteria, for two address shapes: IAddress and
 * INewAddress. Both IsMatch overloads first require DeviceId and DeviceService, then drop
 * addresses of a different AddressType or device, and finally combine the station, register and
 * speed filters. The IAddress overload also routes tag-based devices to name matching. Register
 * matching checks the register or formula register identity, then the sub-index, then either an
 * exact main/sub address or an inclusive range. The criteria come from the settable properties
 * here and in AddressSearchOptionsBase, which must be filled in before IsMatch is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using Torvoto.Annotations;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    public class AddressSearchOptions : AddressSearchOptionsBase
    {
        /// <summary>
        /// When true, MatchRegister tests the address against the inclusive range from the Lower to
        /// the Upper properties. When false, only the Lower values are compared for equality and
        /// the Upper ones are ignored.
        /// </summary>
        public bool ByRange
        {
            get; set;
        }

        public uint MainAddressOfLower
        {
            get; set;
        }

        public uint SubAddressOfLower
        {
            get; set;
        }

        public uint MainAddressOfUpper
        {
            get; set;
        }

        public uint SubAddressOfUpper
        {
            get; set;
        }

        /// <summary>
        /// Passed to the address wrappers; IsMatch does not check it for null.
        /// </summary>
        public IAddressLabelService AddressLabelService
        {
            get; set;
        }

        public SearchRange SearchRange
        {
            get; set;
        }

        public Dictionary<string, string> SelectedComponent
        {
            get; set;
        }

        public bool IsMatch([NotNull] IAddress address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            // These checks run before any address field is read. A misconfigured options object
            // therefore throws InvalidOperationException even for addresses that would not match.
            if (!DeviceId.HasValue)
            {
                throw new InvalidOperationException("The DeviceId can not be null.");
            }

            if (DeviceService == null)
            {
                throw new InvalidOperationException("The DeviceService can not be null.");
            }

            if (DeviceTagService == null)
            {
                throw new InvalidOperationException("The DeviceTagService can not be null.");
            }

            if (VariableTagService == null)
            {
                throw new InvalidOperationException("The VariableTagService can not be null.");
            }

            var addressWrapper = new AddressWrapper(address, AddressLabelService, DeviceService, false, false);

            if (addressWrapper.AddressType != AddressType)
            {
               return false;
            }

            if (addressWrapper.DeviceId != DeviceId.Value)
            {
                return false;
            }

            bool isMatche = false;

            // A device id that the device service does not contain yields false rather than an
            // exception.
            if (DeviceService.Devices.Contains(DeviceId.Value))
            {
                var device = DeviceService.Devices.GetValue(DeviceId.Value);

                // Without a PLC id, both tag flags stay false and the address goes through the
                // station, register and speed path.
                var plcId = DeviceService.GetPLCIdByDeviceId(DeviceId.Value);
                bool isTagDevice = false;
                bool isVariableTagDevice = false;

                if (plcId.HasValue && plcId.HasValue)
                {
                    isTagDevice = DeviceTagService.IsTagDevice(plcId.Value);
                    isVariableTagDevice = VariableTagService.IsVariableTagDevice(plcId.Value);
                }


                // Variable-tag devices are matched by name only. The tag is looked up through the
                // current project's services, not through the VariableTagService property, and an
                // unknown tag is treated as non-array.
                if (isVariableTagDevice)
                {
                    var variableTag = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.GetVariableTagByName(addressWrapper.TagName, DeviceId.Value);

                    if (variableTag != null)
                    {
                        isMatche = this.MatchVariableTagName(addressWrapper.TagName, addressWrapper.MainAddress, variableTag.IsArray);
                    }
                    else
                    {
                        isMatche = this.MatchVariableTagName(addressWrapper.TagName, addressWrapper.MainAddress, false);
                    }
                }
                else
                {
                    // Local and recipe devices skip the station and speed filters; see
                    // MatchStation and MatchSpeed.
                    bool isLocalOrRecipe = device.DeviceType == DeviceType.Local || device.DeviceType == DeviceType.Recipe;

                    if (isTagDevice)
                    {
                        isMatche = this.MatchTagName(addressWrapper.TagName);
                    }
                    else
                    {
                        // Short-circuit && means MatchRegister runs only if the station already
                        // matches. This matters because MatchRegister throws when the register id
                        // it needs is unset.
                        isMatche = MatchStation(addressWrapper, isLocalOrRecipe)
                                           && MatchRegister(addressWrapper, device)
                                           && MatchSpeed(addressWrapper, isLocalOrRecipe);
                    }
                }

            }

            return isMatche;
        }

        /// <summary>
        /// Compares the address's tag name and tagIndex (the wrapper's MainAddress) with the search
        /// TagName, which TryGetArrayIndex splits into realName and index. A name not containing
        /// realName fails, except for an array tag when TagName equals realName and an index was
        /// parsed. Otherwise a parsed index must equal tagIndex, and with no parsed index any
        /// containing name matches. Example: if TagName yields realName "Pump" and index 2, tag
        /// "Pump" matches at tagIndex 2 but not at 3.
        /// </summary>
        private bool MatchVariableTagName(string tagName, uint tagIndex, bool isArray)
        {
            string realName;
            int index;
            bool tryGetArrayIndex = StringHelper.TryGetArrayIndex(TagName, out index, out realName);

            if (!tagName.Contains(realName) && !isArray)
            {
                return false;
            }

            if (TagName.Equals(realName) && tryGetArrayIndex)
            {
                return tagIndex == index;
            }
            else if (tagName.Contains(realName) & tryGetArrayIndex)
            {
                // Reached through a non-short-circuit &, which gives the same result here as &&
                // because both operands are plain reads.
                return tagIndex == index;
            }
            else if (tagName.Contains(realName))
            {
                return true;
            }
            else
            {
                return tagName.Contains(realName) && (!tryGetArrayIndex || tagIndex == index);
            }

        }

        /// <summary>
        /// Ordinal, case-sensitive substring test: search text "Tank" matches tag "Tank1" but not
        /// "tank1". A null TagName makes Contains throw ArgumentNullException.
        /// </summary>
        private bool MatchTagName(string tagName)
        {
            return tagName.Contains(TagName);
        }

        /// <summary>
        /// True when any of three holds: the device is local or recipe, station filtering is off,
        /// or the station numbers are equal.
        /// </summary>
        private bool MatchStation(IAddress address, bool isLocalOrRecipe)
        {
            return isLocalOrRecipe || !this.ByStation || address.StationNo == StationNo;
        }

        private bool MatchSpeed(IAddress address, bool isLocalOrRecipe)
        {
            return isLocalOrRecipe || !this.BySpeed || address.Speed == Speed;
        }

        /// <summary>
        /// Returns true when register filtering is off. Otherwise recipe devices compare
        /// FormulaRegisterId and other devices compare RegisterId, each throwing if the required id
        /// is unset. The register found for that id then decides whether SubAddressIndex and
        /// sub-addresses take part.
        /// </summary>
        private bool MatchRegister(IAddress address, IDevice device)
        {
            if (!ByRegister)
            {
                return true;
            }

            RegisterIdentity? registerId = null;
            FormulaRegisterKey? formulaRegisterId = null;
            if (device.DeviceType == DeviceType.Recipe)
            {
                if (!FormulaRegisterId.HasValue)
                {
                    throw new InvalidOperationException("The FormulaRegisterId can not be null.");
                }

                if (address.FormulaRegisterId != FormulaRegisterId.Value)
                {
                    return false;
                }

                formulaRegisterId = FormulaRegisterId.Value;
            }
            else
            {
                if (!RegisterId.HasValue)
                {
                    throw new InvalidOperationException("The RegisterId can not be null.");
                }

                registerId = RegisterId.Value;

                // AddressHelper splits the address's register id into a base id and a width type,
                // and both must equal the searched RegisterId.
                var realRegisterId = AddressHelper.GetRealRegisterId(address.RegisterId);
                var addressWidthType = AddressHelper.GetAddressWidthType(address.RegisterId);

                if ((registerId.Value.Id != realRegisterId) || (registerId.Value.AddressWidthType != addressWidthType))
                {
                    return false;
                }
            }

            var register = AddressHelper.GetRegister(device, registerId, formulaRegisterId);

            // Registers with a sub-index require an exact SubAddressIndex match before any address
            // comparison.
            if (register.HasSubIndex && address.SubAddressIndex != SubAddressIndex)
            {
                return false;
            }
            else
            {
                // This reduces to: a Bit address and either UseWordRegisterAsBit or a register
                // with sub-addresses. When noSub is true, sub-addresses take part in the
                // comparisons below.
                var noSub = AddressType == AddressType.Bit
                            && (UseWordRegisterAsBit
                                || (!UseWordRegisterAsBit && register.HasSubAddr));

                if (ByRange)
                {
                    if (!noSub)
                    {
                        // Inclusive on both ends: with lower 100 and upper 200, main addresses 100
                        // and 200 match and 201 does not.
                        return address.MainAddress >= this.MainAddressOfLower &&
                               address.MainAddress <= this.MainAddressOfUpper;
                    }
                    else
                    {
                        // The address pair must be GreaterThanOrEqual to the lower pair, and the
                        // upper pair GreaterThanOrEqual to the address. Both tests go through
                        // AddressHelper.
                        return AddressHelper.GreaterThanOrEqual(address.MainAddress, address.SubAddress,
                            this.MainAddressOfLower, this.SubAddressOfLower)
                               && AddressHelper.GreaterThanOrEqual(this.MainAddressOfUpper, this.SubAddressOfUpper,
                                   address.MainAddress, address.SubAddress);
                    }
                }
                else
                {
                    // Without ByRange the upper bounds are ignored, and the sub-address is
                    // compared only when noSub is true.
                    if (MainAddressOfLower != address.MainAddress)
                    {
                        return false;
                    }
                    else
                    {
                        if (noSub && address.SubAddress != SubAddressOfLower)
                        {
                            return false;
                        }

                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Same filtering for the newer address shape, on a shorter path. There is no tag-name
        /// matching, no check of the tag services and no Devices.Contains guard, so the device is
        /// read directly with GetValue.
        /// </summary>
        public bool IsMatch([NotNull] INewAddress address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }


            if (!DeviceId.HasValue)
            {
                throw new InvalidOperationException("The DeviceId can not be null.");
            }

            if (DeviceService == null)
            {
                throw new InvalidOperationException("The DeviceService can not be null.");
            }

            var addressWrapper = new NewAddressWrapper(address, AddressLabelService);

            if (addressWrapper.AddressType != AddressType)
            {
                return false;
            }

            if (addressWrapper.Raw.DeviceId != DeviceId.Value)
            {
                return false;
            }

            var device = DeviceService.Devices.GetValue(DeviceId.Value);

            var isLocalOrRecipe = device.DeviceType == DeviceType.Local || device.DeviceType == DeviceType.Recipe;

            return MatchStation(addressWrapper, isLocalOrRecipe)
                    && MatchRegister(addressWrapper, device)
                    && MatchSpeed(addressWrapper, isLocalOrRecipe);
        }

        private bool MatchStation(INewAddress address, bool isLocalOrRecipe)
        {
            return isLocalOrRecipe || !this.ByStation || address.Raw.StationNo == StationNo;
        }

        private bool MatchSpeed(INewAddress address, bool isLocalOrRecipe)
        {
            // By De Morgan this equals isLocalOrRecipe || !BySpeed || a speed match, the same rule
            // as the IAddress overload.
            return !(!isLocalOrRecipe && BySpeed) || address.Speed == Speed;
        }

        private bool MatchRegister(INewAddress address, IDevice device)
        {
            if (!ByRegister)
            {
                return true;
            }

            RegisterIdentity? registerId = null;
            FormulaRegisterKey? formulaRegisterId = null;
            if (device.DeviceType == DeviceType.Recipe)
            {
                if (!FormulaRegisterId.HasValue)
                {
                    throw new InvalidOperationException("The FormulaRegisterId can not be null.");
                }

                if (address.Raw.FormulaRegisterId != FormulaRegisterId.Value)
                {
                    return false;
                }

                formulaRegisterId = FormulaRegisterId.Value;
            }
            else
            {
                if (!RegisterId.HasValue)
                {
                    throw new InvalidOperationException("The RegisterId can not be null.");
                }

                registerId = RegisterId.Value;

                // Unlike the IAddress overload, the width type is read straight from the raw
                // register id. Only the id goes through GetRealRegisterId.
                var realRegisterId = AddressHelper.GetRealRegisterId(address.Raw.RegisterId.Value.Id);
                var addressWidthType = address.Raw.RegisterId.Value.AddressWidthType;

                if ((registerId.Value.Id != realRegisterId) || (registerId.Value.AddressWidthType != addressWidthType))
                {
                    return false;
                }
            }

            var register = AddressHelper.GetRegister(device, registerId, formulaRegisterId);

            if (register.HasSubIndex && address.Raw.SubAddressIndex != SubAddressIndex)
            {
                return false;
            }
            else
            {
                var noSub = AddressType == AddressType.Bit
                            && (UseWordRegisterAsBit
                                || (!UseWordRegisterAsBit && register.HasSubAddr));

                if (ByRange)
                {
                    if (!noSub)
                    {
                        return address.Raw.MainAddress >= this.MainAddressOfLower &&
                               address.Raw.MainAddress <= this.MainAddressOfUpper;
                    }
                    else
                    {
                        return AddressHelper.GreaterThanOrEqual(address.Raw.MainAddress, address.Raw.SubAddress,
                            this.MainAddressOfLower, this.SubAddressOfLower)
                               && AddressHelper.GreaterThanOrEqual(this.MainAddressOfUpper, this.SubAddressOfUpper,
                                   address.Raw.MainAddress, address.Raw.SubAddress);
                    }
                }
                else
                {
                    if (MainAddressOfLower != address.Raw.MainAddress)
                    {
                        return false;
                    }
                    else
                    {
                        if (noSub && address.Raw.SubAddress != SubAddressOfLower)
                        {
                            return false;
                        }

                        return true;
                    }
                }
            }
        }
    }
}
