using Torvoto.Infrastructure;
using Torvoto.Services;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the program's string parser (resource texts such as "${res:Key}"), for
    /// code that has no service of its own handed in.
    /// </summary>
    public static class StringParser
    {
        public static string Parse(string text)
        {
            return IoC.Resolve<IStringParser>().Parse(text);
        }

        public static string Format(string format, params object[] args)
        {
            return IoC.Resolve<IStringParser>().Format(format, args);
        }
    }
}
