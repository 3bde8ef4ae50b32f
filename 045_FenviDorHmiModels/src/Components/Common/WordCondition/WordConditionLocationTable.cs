/*
 * Names the two identity frames that select variable A or B of a word condition. Each getter
 * builds a new frame from a fixed name, used both to build and to match location paths.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.WordCondition
{
    public class WordConditionLocationTable
    {

        public static IdentityLocationFrame VariableAView
        {
            get { return new IdentityLocationFrame("VariableAView"); }
        }

        public static IdentityLocationFrame VariableBView
        {
            get { return new IdentityLocationFrame("VariableBView"); }
        }
    }
}
