/*
 * Names the two identity frames that select a word condition's A and B numbers in location paths;
 * each read builds a new frame.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition{
    public class WordConditionLocationTable{
        [NotNull]
        public static IdentityLocationFrame NumberAValue{
            get{ return new IdentityLocationFrame("NumberAValue"); }
        }

        [NotNull]
        public static IdentityLocationFrame NumberBValue{
            get{ return new IdentityLocationFrame("NumberBValue"); }
        }

    }
}
