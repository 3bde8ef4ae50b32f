/*
 * Six window operations, from Switch at 0 to BackHome at 5.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchWindowFuncType
    {
        Switch,

        Close,

        Popup,

        Return,

        ControlBar,

        BackHome
    }
}
