namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    /// <summary>
    /// Strips one leading or trailing piece of text, as the publish JSON builder unwraps a nested
    /// object's braces.
    /// </summary>
    internal static class StringRemoveExtensions
    {
        /// <summary>The text without <paramref name="start"/> at its start, once; else the text as it is.</summary>
        public static string RemoveStart(this string text, string start)
        {
            return text != null && text.StartsWith(start) ? text.Substring(start.Length) : text;
        }

        /// <summary>The text without <paramref name="end"/> at its end, once; else the text as it is.</summary>
        public static string RemoveEnd(this string text, string end)
        {
            return text != null && text.EndsWith(end) ? text.Substring(0, text.Length - end.Length) : text;
        }
    }
}
