/*
 * Names the identity frames used to build and resolve location paths inside a display setting.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting
{
    public class DisplaySettingLocationTable
    {
        #region VisibilityExpression

        [NotNull]
        public static IdentityLocationFrame GraphicsVisibilityCondition
        {
            get
            {
                // Each read builds a new frame. The location managers compare frames with ==, so a
                // match depends on IdentityLocationFrame equality, not on instance identity.
                return new IdentityLocationFrame("GraphicsVisibilityCondition");
            }
        }

        #endregion
        [NotNull]
        public static IdentityLocationFrame ConditionOfDisplay
        {
            get
            {
                return new IdentityLocationFrame("ConditionOfDisplay");
            }
        }        
    }
 }
