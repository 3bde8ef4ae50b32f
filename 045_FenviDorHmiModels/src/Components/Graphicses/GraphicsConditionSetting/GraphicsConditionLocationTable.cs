/*
 * Lists the identity frames read by GraphicsConditionLocationManager. GraphicsConditionSetting
 * always comes first in a path, followed by one of the other three. Each read builds a new frame
 * instance, and the frame texts are kept exactly as written, including their differing
 * first-letter case.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting{
    public class GraphicsConditionLocationTable{
        [NotNull]
        public static IdentityLocationFrame GraphicsConditionSetting{
            get{ return new IdentityLocationFrame("GraphicsConditionSetting"); }
        }

        [NotNull]
        public static IdentityLocationFrame BitConditionAddress{
            get{ return new IdentityLocationFrame("bitConditionAddress"); }
        }

        [NotNull]
        public static IdentityLocationFrame WordConditionAddress{
            get{ return new IdentityLocationFrame("wordConditionAddress"); }
        }

        [NotNull]
        public static IdentityLocationFrame WordCondition{
            get{ return new IdentityLocationFrame("wordCondition"); }
        }
    }
}
