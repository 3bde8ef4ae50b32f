/*
 * Exchanges the text and font between two languages of a writable text model. If a language has no
 * item yet, an item is inserted, and that language's configured font stands in as its old font.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;

namespace FenviDor.Components.Text
{
    public static class ExtensionMethods
    {
        #region SwapText

        public static void SwapText([NotNull] this IWritableTextModel textModel, int lang1, int lang2,
                                    [NotNull] ILanguageConfigurationService languageConfigurationService)
        {
            if (textModel == null) throw new ArgumentNullException("textModel");
            if (languageConfigurationService == null)
            {
                throw new ArgumentNullException("languageConfigurationService");
            }

            // Both ids are checked before any item is read or changed, so a bad id leaves the
            // model untouched.
            LanguageIdConstraint.CheckLanguageIdArgument(lang1, "lang1");
            LanguageIdConstraint.CheckLanguageIdArgument(lang2, "lang2");

            var info1 = languageConfigurationService.Languages.GetValue(lang1);
            var info2 = languageConfigurationService.Languages.GetValue(lang2);

            var oldItem1 = textModel.TryGetTextModelItem(lang1);
            var t1 = string.Empty;
            if (oldItem1 != null)
            {
                t1 = oldItem1.Text;
            }

            var oldItem2 = textModel.TryGetTextModelItem(lang2);
            var t2 = string.Empty;
            if (oldItem2 != null)
            {
                t2 = oldItem2.Text;
            }

            // Fonts are cloned before either item is written. Otherwise, after item1's font loads
            // f2, f1 would refer to font data that has already been overwritten.
            var f2 = oldItem2 == null ? info2.Font : oldItem2.Font.Clone();
            var f1 = oldItem1 == null ? info1.Font : oldItem1.Font.Clone();

            if (oldItem1 != null)
            {
                oldItem1.Text = t2;
                oldItem1.Font.Load(f2);
            }
            else
            {
                // A missing item is inserted at index language id minus one, so language 3 goes to
                // index 2. It then receives the other language's old text and font.
                var item1p = textModel.InsertItem(lang1 - 1, info1);
                item1p.Text = t2;
                item1p.Font.Load(f2);
            }

            if (oldItem2 != null)
            {
                oldItem2.Text = t1;
                oldItem2.Font.Load(f1);
            }
            else
            {
                var item2p = textModel.InsertItem(lang2 - 1, info2);
                item2p.Text = t1;
                item2p.Font.Load(f1);
            }
        }

        #endregion
    }
}
