using System;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// Relative pack URIs of the form "/FenviDor.Spy;component/..." resolve only when the
    /// images are compiled into that assembly as Resource items.
    /// </summary>
    public static class Icons
    {
        public static readonly Uri RootIcon = new Uri("/FenviDor.Spy;component/Images/misc1.png", UriKind.Relative);
        public static readonly Uri ArrayIcon = new Uri("/FenviDor.Spy;component/Images/misc2.png", UriKind.Relative);
        public static readonly Uri PtrIcon = new Uri("/FenviDor.Spy;component/Images/misc3.png", UriKind.Relative);
        public static readonly Uri BaseIcon = new Uri("/FenviDor.Spy;component/Images/misc4.png", UriKind.Relative);
        public static readonly Uri ArrayPtrIcon = new Uri("/FenviDor.Spy;component/Images/PACKAGE_GAMES_BOARD.png", UriKind.Relative);
    }
}
