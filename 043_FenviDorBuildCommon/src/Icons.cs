using System;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// Pack URIs into this library (FenviDor). The images must be built as Resource there, or the
    /// tree shows no icon.
    /// </summary>
    public static class Icons
    {
        public static readonly Uri RootIcon = new Uri("/FenviDor;component/Images/misc1.png", UriKind.Relative);
        public static readonly Uri ArrayIcon = new Uri("/FenviDor;component/Images/misc2.png", UriKind.Relative);
        public static readonly Uri PtrIcon = new Uri("/FenviDor;component/Images/misc3.png", UriKind.Relative);
        public static readonly Uri BaseIcon = new Uri("/FenviDor;component/Images/misc4.png", UriKind.Relative);

        public static readonly Uri ArrayPtrIcon = new Uri("/FenviDor;component/Images/PACKAGE_GAMES_BOARD.png",
                                                          UriKind.Relative);
    }
}
