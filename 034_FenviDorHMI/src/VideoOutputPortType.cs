/*
 * Lists the two video output port choices, Fixed and Registers.
 */
namespace FenviDor.HMI
{
    public enum VideoOutputPortType
    {
        Fixed,
        Registers ,
    }
}
