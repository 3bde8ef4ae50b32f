/*
 * Defines the identity frame used to address a user rights item's label text.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item
{
    public class UserRightsItemLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame LableFrame = new IdentityLocationFrame("LableFrame");


    }

}
