/*
 * Supplies the location frame that names a variable's address; each read builds a new frame.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.Variable
{
    public class VariableLocationTable
    {
        public static IdentityLocationFrame Variable
        {
            get { return new IdentityLocationFrame("Variable"); }
        }
    }
}
