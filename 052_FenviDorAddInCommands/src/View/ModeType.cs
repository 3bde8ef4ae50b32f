/*
 * Three-valued mode; members take the default values 0, 1 and 2 in declaration order.
 */
namespace FenviDor.AddIn.Commands.View
{
    public enum ModeType
    {
        Compatible,
        LessThan3,
        MoreThan3
    }
}
