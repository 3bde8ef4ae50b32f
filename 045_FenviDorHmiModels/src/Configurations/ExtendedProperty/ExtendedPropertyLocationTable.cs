/*
 * Holds the shared frame instances that name each locatable field of the extended-property
 * settings. The checker builds error locations from them, and the location manager compares
 * incoming frames against them.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.ExtendedProperty
{
    public static class ExtendedPropertyLocationTable
    {
        public static IdentityLocationFrame HistoryDataSaveInfo = new IdentityLocationFrame("HistoryDataSaveInfo");
        public static IdentityLocationFrame UserLevelSuccessTextId = new IdentityLocationFrame("UserLevelSuccessTextId");
        public static IdentityLocationFrame UserLevelFailedTextId = new IdentityLocationFrame("UserLevelFailedTextId");
        public static IdentityLocationFrame UserLoginSuccessTextId = new IdentityLocationFrame("UserLoginSuccessTextId");
        public static IdentityLocationFrame UserLoginFailedTextId = new IdentityLocationFrame("UserLoginFailedTextId");
        public static IdentityLocationFrame UserLogoutTextId = new IdentityLocationFrame("UserLogoutTextId");
        public static IdentityLocationFrame SignAddress = new IdentityLocationFrame("SignAddress");
        /// <summary>
        /// Sits beside HistoryDataSaveInfo rather than under it, although the data it names lives
        /// inside HistoryDataSaveInfo.
        /// </summary>
        public static IdentityLocationFrame DbOperation = new IdentityLocationFrame("DbOperation");
    }
}
