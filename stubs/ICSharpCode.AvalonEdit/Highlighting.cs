// Stand-in for AvalonEdit's ICSharpCode.AvalonEdit.Highlighting: named highlighting definitions and a
// plain rich text made from a string.
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    public class HighlightingManager
    {
        readonly Dictionary<string, IHighlightingDefinition> definitions = new Dictionary<string, IHighlightingDefinition>();

        public static HighlightingManager Instance { get; } = new HighlightingManager();

        /// <summary>The definition of the name; the stand-in colours nothing, so each name gets a plain one.</summary>
        public IHighlightingDefinition GetDefinition(string name)
        {
            lock (definitions)
            {
                IHighlightingDefinition definition;
                if (!definitions.TryGetValue(name, out definition))
                    definitions[name] = definition = new PlainDefinition(name);
                return definition;
            }
        }

        sealed class PlainDefinition : IHighlightingDefinition
        {
            public PlainDefinition(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }
    }

    /// <summary>A text with (in the real editor) its colours; here the text alone.</summary>
    public class RichText
    {
        public RichText(string text)
        {
            Text = text ?? "";
        }

        public string Text { get; }

        public static implicit operator RichText(string text)
        {
            return text == null ? null : new RichText(text);
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
