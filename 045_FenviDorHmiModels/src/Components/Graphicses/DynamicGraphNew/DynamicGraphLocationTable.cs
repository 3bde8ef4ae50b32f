/*
 * Names the identity frame for the control address of the newer dynamic graph type; each read
 * returns a new frame.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew
{
    public class DynamicGraphLocationTable
    {
        public static IdentityLocationFrame ControlAddress
        {
            get { return new IdentityLocationFrame("ControlAddress"); }
        }
    }
}
