namespace FenviDor.Services
{
    /// <summary>
    /// Define constants of error roles.
    /// </summary>
    /// <remarks>Commonly speaking, each error role indicate an
    /// error because of predefined darwing rules.</remarks>
    public static class ErrorRoleConstants
    {
        /// <summary>
        /// Default is null, which marks an error without a specific role.
        /// </summary>
        public const string Default = default(string);
        public const string Build = "Build";
    }
}
