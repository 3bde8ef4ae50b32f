/*
 * Used as the fallback text replacer for graphic types with no registered replacer. ReplaceText
 * throws ArgumentNullException for a null context or replacement text, and otherwise changes
 * nothing.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Text
{
    /// <summary>一个<see cref="ITextReplacer"/>的默认实现。不执行任何操作。</summary>
    public class DummyTextReplacer : ITextReplacer
    {
        /// <inheritdoc />
        public void ReplaceText([NotNull]LocatingContext locatingContext, [NotNull]string replacementText)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            if (replacementText == null)
            {
                throw new ArgumentNullException("replacementText");
            }
        }
    }
}
