/*
 * Places the public window at the top or the bottom.
 */
namespace FenviDor.Hmi.Configurations
{
    public enum ExtendedPropertyPublicWindowPositionType
    {
        Up,
        Down
    }
}
