/*
 * Register access types; read-write, value zero, is the only member.
 */
namespace FenviDor.Models.HMI
{
    public enum RegisterTypes
    {
        RW = 0
    }
}
