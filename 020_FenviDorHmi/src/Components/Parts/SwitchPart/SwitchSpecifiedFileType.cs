/*
 * Four file locations: USB1, USB2, SD and HMI, numbered 0 to 3.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchSpecifiedFileType
    {
        USB1,

        USB2,

        SD,

        HMI
    }
}
