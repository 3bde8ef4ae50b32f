namespace FenviDor.Setup.MetroBootstrapper.Main.Infrastructure
{
    /// <summary>
    /// The product that the setup installs; an OEM build carries its OEM's name.
    /// </summary>
    public interface IProductInformation
    {
        string ProductName { get; }
        string ProductCompanyName { get; }
        string ProductTitle { get; }
        string OemName { get; }
    }
}
