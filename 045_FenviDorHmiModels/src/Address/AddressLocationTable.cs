/*
 * Defines the single shared frame instances that name each part of an address within a location
 * path. Search code builds paths by appending these objects to a parent location, as
 * AddressUtils.FindAddress does, and AddressLocationChecker compares incoming frames against the
 * same fields with ==. Code that builds or matches address paths should therefore use these fields
 * rather than create new frames with the same names.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Address
{
    public static class AddressLocationTable
    {
        [NotNull]
        public static readonly IdentityLocationFrame AddressLabel = new IdentityLocationFrame("AddressLabel");
        [NotNull]
        public static readonly IdentityLocationFrame Device = new IdentityLocationFrame("Device");
        [NotNull]
        public static readonly IdentityLocationFrame MainAddress = new IdentityLocationFrame("MainAddress");
        [NotNull]
        public static readonly IdentityLocationFrame SubAddress = new IdentityLocationFrame("SubAddress");
        [NotNull]
        public static readonly IdentityLocationFrame SubAddressIndex = new IdentityLocationFrame("SubAddressIndex");
        [NotNull]
        public static readonly IdentityLocationFrame AddressReference = new IdentityLocationFrame("AddressReference");
        [NotNull]
        public static readonly IdentityLocationFrame Register = new IdentityLocationFrame("Register");
        /// <summary>
        ///   设备站号定位标记。
        /// </summary>
        public static IdentityLocationFrame StationReference = new IdentityLocationFrame("StationReference");
        /// <summary>
        ///   设备标签定位标记。
        /// </summary>
        [NotNull]
        public static readonly IdentityLocationFrame DeviceTag = new IdentityLocationFrame("DeviceTag");
        /// <summary>
        /// Marks the variable sub-index address in a path, and is a separate frame from
        /// SubAddressIndex above.
        /// </summary>
        [NotNull]
        public static readonly IdentityLocationFrame NewSubAddressIndex = new IdentityLocationFrame("NewSubAddressIndex");
    }
}
