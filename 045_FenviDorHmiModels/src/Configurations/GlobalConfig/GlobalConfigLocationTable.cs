/*
 * Holds the shared identity frames that name each locatable part of the global configuration; the
 * checker, address provider and location manager build and match locations against these same
 * instances.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.GlobalConfig
{
  public static class GlobalConfigLocationTable
  {
    public static IdentityLocationFrame InitWindow = new IdentityLocationFrame("InitWindow");

    public static IdentityLocationFrame InitMacro = new IdentityLocationFrame("InitMacro");

    public static IdentityLocationFrame HomeWindowId = new IdentityLocationFrame("HomeWindowId");

    public static IdentityLocationFrame ScreensaverWindow = new IdentityLocationFrame("ScreensaverWindow");

    /// <summary>
    /// The three address frames are the only ones the location manager follows with further frames
    /// inside an address.
    /// </summary>
    public static IdentityLocationFrame ClockAddress = new IdentityLocationFrame("ClockAddress");

    public static IdentityLocationFrame BuzzerAddress = new IdentityLocationFrame("BuzzerAddress");

    public static IdentityLocationFrame SoundRegAddress = new IdentityLocationFrame("SoundRegAddress");
  }
}
