// Stand-in for the IDE host's ICSharpCode.Core.Presentation.LanguageDependentExtension: a markup
// extension whose text is its Value (an add-in's extension gives it).
using System;
using System.Windows.Markup;

namespace ICSharpCode.Core.Presentation
{
    public abstract class LanguageDependentExtension : MarkupExtension
    {
        public abstract string Value { get; }

        public bool UpdateOnLanguageChange { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Value;
        }
    }
}
