/*
 * Builds a new AddressInfoDto filled with defaults: an empty Abbreviation and
 * DeviceAndAbbreviation, the Word address type, a newly generated Guid id, each visibility flag it
 * sets turned on, and the system-register option enabled. CreateDefaultAddressInfo is the only
 * public member. It calls one setter per property, and each setter casts its object argument to
 * AddressInfoDto, so passing any other type throws InvalidCastException. The static constructor
 * calls RunInitialization, which runs AppInitializer.kLjw4iIsCLsZtxc4lksN0j once, before any
 * member of the type is first used.
 */
using Csla;
using FenviDor.Models.HMI;
using System;

namespace HmiAddressMapping
{
    static class AddressInfoMapper
    {
        /// <summary>
        /// Each call returns a new object with its own Guid, so a caller may change the result
        /// without affecting the defaults handed out later.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Models.HMI.AddressInfoDto CreateDefaultAddressInfo()
        {
            FenviDor.Models.HMI.AddressInfoDto o = new FenviDor.Models.HMI.AddressInfoDto();
            // Both text fields start as empty strings, not null.
            SetAbbreviation(o, string.Empty);
            SetAddressLabelVisible(o, true);
            // Word is the default address type; a caller that needs another type must set
            // AddressType afterwards.
            SetAddressType(o, FenviDor.Models.HMI.AddressTypeDto.Word);
            SetDataTypeVisible(o, true);
            SetDeviceAndAbbreviation(o, string.Empty);
            // The id comes from CreateNewAddressId, which makes a new random Guid on every call,
            // so two defaults get different ids.
            SetAddressId(o, CreateNewAddressId());
            SetSpeedVisible(o, true);
            SetSysRegVisible(o, true);
            // SysReg is the only part given an enabled flag as well as a visible flag, and both
            // are set to true.
            SetSysRegEnabled(o, true);
            SetUseAddressReferenceVisible(o, true);
            SetUseStationReferenceVisible(o, true);
            SetWordCountVisible(o, true);
            return o;
        }

        /// <summary>
        /// Runs once per application domain, before the first access to any member, so the
        /// AppInitializer call has finished before CreateDefaultAddressInfo can run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AddressInfoMapper()
        {
            RunInitialization();
        }

        /// <summary>
        /// The string cast accepts null, so a null t stores null in Abbreviation rather than
        /// throwing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetAbbreviation(object o, object t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).Abbreviation = (string)t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetAddressLabelVisible(object o, bool t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).AddressLabelIsVisible = t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetAddressType(object o, FenviDor.Models.HMI.AddressTypeDto t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).AddressType = t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetDataTypeVisible(object o, bool t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).DataTypeIsVisible = t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetDeviceAndAbbreviation(object o, object t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).DeviceAndAbbreviation = (string)t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal System.Guid CreateNewAddressId()
        {
            return System.Guid.NewGuid();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetAddressId(object o, System.Guid t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).Id = t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetSpeedVisible(object o, bool t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).SpeedIsVisible = t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetSysRegVisible(object o, bool t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).SysRegIsVisible = t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetSysRegEnabled(object o, bool t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).SysRegIsEnabled = t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetUseAddressReferenceVisible(object o, bool t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).UseAddressReferenceIsVisible = t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetUseStationReferenceVisible(object o, bool t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).UseStationReferenceIsVisible = t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetWordCountVisible(object o, bool t)
        {
            ((FenviDor.Models.HMI.AddressInfoDto)o).WordCountIsVisible = t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void RunInitialization()
        {
            onef2Ts79EyBRIYUubd.AppInitializer.kLjw4iIsCLsZtxc4lksN0j();
        }
    }
}
