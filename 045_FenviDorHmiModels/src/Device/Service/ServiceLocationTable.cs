namespace FenviDor.Hmi.Models.Device.Service
{
    using Torvoto.Annotations;
    using FenviDor.Locating;

    /// <summary>
    /// The frame of the wizard's service list (ServiceSettingsView maps it to its grid).
    /// </summary>
    public static class ServiceLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame Condition = new IdentityLocationFrame("Condition");
    }
}
