namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart
{
    using FenviDor.Locating;

    /// <summary>
    /// Table records location of every modules in user rights browser.
    /// </summary>
    public static class UserRightsBrowserLocationTable
    {
        /// <summary>
        /// 查询属性
        /// </summary>
        public static TabItemLocationFrame QueryProperty = new TabItemLocationFrame("QueryProperty");
        /// <summary>
        /// Location frames are compared by reference in the location manager, so these instances
        /// must not be replaced. They are public static fields that are not readonly.
        /// </summary>
        public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");
        public static TabItemLocationFrame UserRightsNormalPropertyInfo = new TabItemLocationFrame("UserRightsNormalPropertyInfo");
    }
}
