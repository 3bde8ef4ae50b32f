/*
 * Output kinds: Position at zero and Size at one.
 */
using Torvoto.Annotations;


namespace FenviDor.Hmi.Components
{
    public enum OutputType
    {
        Position=0,
        Size,
    }
}
