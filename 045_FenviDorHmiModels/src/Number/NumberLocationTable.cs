/*
 * Supplies the Variable location frame, building a new frame instance on each read.
 */
using Torvoto.Annotations;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Number
{
    public class NumberLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame Variable
        {
            get { return new IdentityLocationFrame("Variable"); }
        }
    }
}
