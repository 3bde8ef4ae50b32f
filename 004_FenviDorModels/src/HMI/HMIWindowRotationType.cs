/*
 * Two orientation values: Horizontal as 0 and Vertical as 1.
 */
namespace FenviDor.Models.HMI
{
    public enum HMIWindowRotationType
    {
        Horizontal = 0,
        Vertical = 1,
    }
}
