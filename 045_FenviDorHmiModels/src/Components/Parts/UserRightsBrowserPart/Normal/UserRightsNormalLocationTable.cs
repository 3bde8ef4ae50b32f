/*
 * Shared frames that name the window setting and the item list of the user-rights list properties;
 * the checker builds error paths from them and the location manager matches incoming frames
 * against them.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal
{
    public class UserRightsNormalLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame UserRightsItems =
            new IdentityLocationFrame("UserRightsItems");

        [NotNull]
        public static IdentityLocationFrame Window =
            new IdentityLocationFrame("Window");

        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }
    }
}
