using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using System.Collections.Generic;

namespace FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess
{
    /// <summary>
    /// Represents parameters for asking user about target text library item replacement with one new text library item from source text library.
    /// </summary>
    public class AskReplacementParameter
    {
        /// <summary>
        /// Gets source text library item.
        /// </summary>
        /// <value>
        /// The source item.
        /// </value>
        [NotNull]
        public ITextLibraryItem SourceItem { get; private set; }

        /// <summary>
        /// Gets target text library item.
        /// </summary>
        /// <value>
        /// The target item.
        /// </value>
        [NotNull]
        public ITextLibraryItem TargetItem { get; private set; }

        /// <summary>
        /// Gets the source language configuration.
        /// </summary>
        /// <value>
        /// The source language configuration.
        /// </value>
        [NotNull]
        public IEnumerable<Hmi.Configurations.Language.ILanguageConfigItem> SourceLanguageConfiguration { get; private set; }

        /// <summary>
        /// Gets the target language configuration.
        /// </summary>
        /// <value>
        /// The target language configuration.
        /// </value>
        [NotNull]
        public IEnumerable<Hmi.Configurations.Language.ILanguageConfigItem> TargetLanguageConfiguration { get; private set; }

        /// <summary>
        /// Gets or sets the remaining conflicts.
        /// </summary>
        /// <value>
        /// The remaining conflicts.
        /// </value>
        public int RemainingConflicts { get; set; }

        /// <summary>
        /// Gets or sets the name of the next renamed.
        /// </summary>
        /// <value>
        /// The name of the next renamed.
        /// </value>
        public string NextRenamedName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AskReplacementParameter" /> class.
        /// </summary>
        /// <param name="sourceItem">The source item.</param>
        /// <param name="targetItem">The target item.</param>
        /// <param name="sourceLanguageConfiguration">The source language configuration.</param>
        /// <param name="targetLanguageConfiguration">The target language configuration.</param>
        /// <param name="remainingConflicts">The remaining conflicts.</param>
        /// <param name="nextRenamedName">The name of the next renamed.</param>
        public AskReplacementParameter([NotNull] ITextLibraryItem sourceItem, [NotNull] ITextLibraryItem targetItem, [NotNull] IEnumerable<Hmi.Configurations.Language.ILanguageConfigItem> sourceLanguageConfiguration, [NotNull] IEnumerable<Hmi.Configurations.Language.ILanguageConfigItem> targetLanguageConfiguration, int remainingConflicts, string nextRenamedName)
        {
            // Each check runs before any property is assigned, so a rejected argument never leaves
            // a partly filled parameter behind.
            if (sourceItem == null) throw new System.ArgumentNullException("sourceItem");
            if (targetItem == null) throw new System.ArgumentNullException("targetItem");
            // The language configurations are kept as given and never copied, so a lazy sequence
            // is enumerated again each time a consumer reads it.
            if (sourceLanguageConfiguration == null) throw new System.ArgumentNullException("sourceLanguageConfiguration");
            if (targetLanguageConfiguration == null) throw new System.ArgumentNullException("targetLanguageConfiguration");

            // Only the four reference arguments are checked. The remaining conflict count and the
            // next renamed name are stored as passed, with no range or null check.
            SourceItem = sourceItem;
            TargetItem = targetItem;
            SourceLanguageConfiguration = sourceLanguageConfiguration;
            TargetLanguageConfiguration = targetLanguageConfiguration;
            // This count and the next renamed name keep public setters while the items and
            // configurations stay fixed after construction, so the asking side can update these
            // two between prompts.
            RemainingConflicts = remainingConflicts;
            NextRenamedName = nextRenamedName;
        }
    }
}
