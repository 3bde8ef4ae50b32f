/*
 * Holds replaceable static delegates for toolbar font commands. Each throws
 * NotImplementedException until other code assigns a real handler.
 */
using System;
using System.Windows;

namespace FenviDor.Services
{
    public static class FontToolBarService
    {
        /// <summary>
        /// Sentinels meaning an unset font name, size or colour; size uses -999.
        /// </summary>
        public const string EmptyFontName = "";
        public const double EmptyFontSize = -999d;
        public const string EmptyFontColor = "";

        /// <summary>
        /// Public mutable field, so any caller can swap the handler at runtime.
        /// </summary>
        public static Action<string> SetFontName = (t) =>
        {
            throw new NotImplementedException();
        };

        public static Action<double> SetFontSize = (t) =>
        {
            throw new NotImplementedException();
        };

        public static Action<bool> SetFontBold = (t) =>
        {
            throw new NotImplementedException();
        };

        public static Action<bool> SetFontItalic = (t) =>
        {
            throw new NotImplementedException();
        };

        public static Action<bool> SetFontUnderline = (t) =>
        {
            throw new NotImplementedException();
        };

        public static Action<string> SetFontColor = (t) =>
        {
            throw new NotImplementedException();
        };

        /// <summary>
        /// Nullable, so null can be passed besides the concrete alignments.
        /// </summary>
        public static Action<TextAlignment?> SetTextAlignment = (t) =>
        {
            throw new NotImplementedException();
        };
    }
}
