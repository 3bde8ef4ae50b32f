namespace Torvoto.Services
{
    using System.Globalization;

    public static class ServiceExtensions
    {
        /// <summary>Parses <paramref name="format"/> and fills its <c>{0}</c>... places with <paramref name="args"/>.</summary>
        public static string Format(this IStringParser stringParser, string format, params object[] args)
        {
            ArgumentCheck.IsNotNull(stringParser, "stringParser");

            return string.Format(CultureInfo.CurrentCulture, stringParser.Parse(format), args);
        }
    }
}
