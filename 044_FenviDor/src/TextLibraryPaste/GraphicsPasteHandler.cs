/*
 * Resolves the text library references in pasted graphics against the project's text library.
 * Execute collects the Guid properties of each graphic that hold a non-empty id, looks each id up
 * in the clipboard text library addition, and then handles it. If no project item has the same
 * name, the item is added under a fresh id. If one does, the replacement service is asked whether
 * to rename, replace or keep the existing item. Either way the property is rewritten to point at
 * the resulting item. The last answer is passed on to the next name clash, so a choice marked for
 * the remaining items stops further prompts. Clipboard language configurations are mapped to
 * project configurations by culture before any item is added or replaced.
 */
namespace TextLibraryPaste
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using PasteOperations;

    using Torvoto;
    using Torvoto.Annotations;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
    using FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Descriptor;
    using FenviDor.Hmi.TextLibrary;

    internal class GraphicsPasteHandler : OperationBase
    {
        /// <summary>
        /// Captures a trailing number in parentheses, such as the 3 in "Label(3)", which
        /// GeneratePasteName increments; "Label(3)x" does not match.
        /// </summary>
        private static readonly Regex NameIndexRegex =
            new Regex(@"\((?<result>\d+)\)$", RegexOptions.Singleline | RegexOptions.Compiled);

        /// <summary>
        /// Graphics whose text library properties Execute rewrites; they are enumerated once,
        /// there.
        /// </summary>
        [NotNull] private readonly IEnumerable<IGraphic> graphics;

        [NotNull] private readonly ITextLibraryAddition textLibraryAddition;

        [NotNull] private readonly ITextLibraryService textLibraryService;

        [NotNull] private readonly IPropertiesDescriptorProvider<Guid> textLibraryDescriptorProvider;

        [NotNull] private readonly ITextLibraryItemReplacementService textLibraryItemReplacementService;

        /// <summary>
        /// Language configurations carried with the pasted items, matched by culture against those
        /// of _languageConfigurationService.
        /// </summary>
        [NotNull] private readonly ILanguageConfigurationAddition _languageConfigurationAddition;

        [NotNull] private readonly ILanguageConfigurationService _languageConfigurationService;

        /// <summary>
        /// Throws ArgumentNullException for any null dependency; the services are only stored here,
        /// not called.
        /// </summary>
        public GraphicsPasteHandler(
            [NotNull] IEnumerable<IGraphic> graphics,
            [NotNull] ITextLibraryAddition textLibraryAddition,
            [NotNull] ITextLibraryService textLibraryService,
            [NotNull] IPropertiesDescriptorProvider<Guid> textLibraryDescriptorProvider,
            [NotNull] ITextLibraryItemReplacementService textLibraryItemReplacementService,
            [NotNull] ILanguageConfigurationAddition languageConfigurationAddition,
            [NotNull] ILanguageConfigurationService languageConfigurationService)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (textLibraryAddition == null)
            {
                throw new ArgumentNullException("textLibraryAddition");
            }

            if (textLibraryService == null)
            {
                throw new ArgumentNullException("textLibraryService");
            }

            if (textLibraryDescriptorProvider == null)
            {
                throw new ArgumentNullException("textLibraryDescriptorProvider");
            }

            if (textLibraryItemReplacementService == null)
            {
                throw new ArgumentNullException("textLibraryItemReplacementService");
            }

            if (languageConfigurationAddition == null)
            {
                throw new ArgumentNullException("languageConfigurationAddition");
            }

            if (languageConfigurationService == null)
            {
                throw new ArgumentNullException("languageConfigurationService");
            }

            this.graphics = graphics;
            this.textLibraryAddition = textLibraryAddition;
            this.textLibraryService = textLibraryService;
            this.textLibraryDescriptorProvider = textLibraryDescriptorProvider;
            this.textLibraryItemReplacementService = textLibraryItemReplacementService;
            this._languageConfigurationAddition = languageConfigurationAddition;
            this._languageConfigurationService = languageConfigurationService;
        }

        /// <summary>
        /// A left join maps each clipboard language configuration id to the project configuration
        /// id with the same culture. A culture the project lacks is created with AddItem, and the
        /// id it returns is used. The query is deferred, so AddItem runs inside ToDictionary, on
        /// every call. ToDictionary throws if one source id appears twice, for example when two
        /// project configurations share a culture.
        /// </summary>
        private Dictionary<int, int> GeneratePostCopyTextLibraryIdMapping()
        {
            var query = from addition in this._languageConfigurationAddition.Configurations
                        join config in this._languageConfigurationService.Configurations
                        on addition.Culture equals config.Culture into joinGroup
                        from newConfigItems in joinGroup.DefaultIfEmpty()
                        select new
                        {
                            SourceId = addition.Id,
                            TargetId = newConfigItems == null
                                ? this._languageConfigurationService.AddItem(addition.Culture, null)
                                : newConfigItems.Id
                        };

            return query.ToDictionary(a => a.SourceId, a => a.TargetId);
        }

        protected override void Execute()
        {
            TextLibraryItemReplacementResult askReplacementResult = null;

            // Materialised once so graphics can be indexed in step with filteredDescriptors.
            IGraphic[] graphicArray = this.graphics.ToArray();

            var filteredDescriptors = new IList<IPropertyDescriptor<Guid>>[graphicArray.Length];

            for (int graphicIndex = 0; graphicIndex < graphicArray.Length; graphicIndex++)
            {
                IGraphic graphic = graphicArray[graphicIndex];

                var textLibraryDescriptors = this.textLibraryDescriptorProvider.GetDescriptor(graphic)
                    .GetEffectiveProperties()
                    .ToArray();

                // Only properties holding a non-empty id are kept, so the counts below cover real
                // references only.
                filteredDescriptors[graphicIndex] =
                    textLibraryDescriptors.Where(d => d.GetValue().IsEmpty() == false).ToArray();
            }

            int remainingSum =
                filteredDescriptors.Sum(ProperityDescriptors => ProperityDescriptors.Count);

            for (int textLibraryAdditionIndex = 0;
                textLibraryAdditionIndex < filteredDescriptors.Length;
                textLibraryAdditionIndex++)
            {
                // Number of kept descriptors that belong to earlier graphics.
                int awaySum =
                    filteredDescriptors.Take(textLibraryAdditionIndex)
                        .Sum(ProperityDescriptors => ProperityDescriptors.Count);

                IList<IPropertyDescriptor<Guid>> descriptors = filteredDescriptors[textLibraryAdditionIndex];

                for (int textLibraryDescriptorIndex = 0;
                    textLibraryDescriptorIndex < descriptors.Count;
                    textLibraryDescriptorIndex++)
                {
                    // Descriptors still to come after this one across all graphics. With counts
                    // [2, 3], the first descriptor of the second graphic gives 5 - 2 - 0 - 1 = 2,
                    // which the replacement dialog receives.
                    int remainingCount = remainingSum - awaySum - textLibraryDescriptorIndex - 1;

                    IPropertyDescriptor<Guid> descriptor = descriptors[textLibraryDescriptorIndex];

                    Guid textLibraryId = descriptor.GetValue();

                    if (textLibraryId.IsEmpty())
                    {
                        continue;
                    }

                    // An id that the clipboard addition does not know is left unchanged on the
                    // graphic.
                    IAdditionTextLibraryItem textLibraryItem = this.GetAdditionTextLibraryItem(textLibraryId);

                    if (textLibraryItem == null)
                    {
                        continue;
                    }

                    // Clashes are found by name, not by id; the first project item with that name
                    // is used.
                    IObservableTextLibraryItem libraryItem =
                        this.textLibraryService.ObservableItems.FirstOrDefault(t => t.Name == textLibraryItem.Name);

                    if (libraryItem != null)
                    {
                        // The returned answer is fed into the next clash, so a remembered choice
                        // carries forward.
                        askReplacementResult = this.ApplyReplacement(libraryItem, askReplacementResult,
                            textLibraryItem, remainingCount, descriptor);
                    }
                    else
                    {
                        this.AddNewTextLibraryItem(textLibraryItem, descriptor);
                    }
                }
            }
        }

        /// <summary>
        /// Gives the copy a fresh id before adding it, then points the property at that id. The
        /// graphic thus refers to the new project item rather than to the clipboard id.
        /// </summary>
        private void AddNewTextLibraryItem(IAdditionTextLibraryItem textLibraryItem,
            IPropertyDescriptor<Guid> descriptor)
        {
            textLibraryItem.Id = Guid.NewGuid();
            this.textLibraryService.AddTextLibraryItem(textLibraryItem,
                this.GeneratePostCopyTextLibraryIdMapping());

            descriptor.SetValue(textLibraryItem.Id);
        }

        private TextLibraryItemReplacementResult ApplyReplacement(IObservableTextLibraryItem libraryItem,
            TextLibraryItemReplacementResult askReplacementResult,
            IAdditionTextLibraryItem textLibraryItem,
            int remainingCount,
            IPropertyDescriptor<Guid> descriptor)
        {
            // The rename candidate is computed before asking so the dialog can show it. It is
            // based on the names present now, including items added earlier in this paste.
            string name = GeneratePasteName(libraryItem,
                this.textLibraryService.ObservableItems.Select(t => t.Name).ToArray());

            // Asks on the first clash and whenever the previous answer was not marked for the
            // remaining items; otherwise the earlier answer is reused as is.
            if (askReplacementResult == null || !askReplacementResult.SameActionOnRemainings)
            {
                askReplacementResult =
                    this.textLibraryItemReplacementService.AskReplacement(
                        new AskReplacementParameter(libraryItem,
                            textLibraryItem,
                            this._languageConfigurationAddition.Configurations,
                            this._languageConfigurationService.Configurations,
                            remainingCount, name));
            }

            // Built for every answer, NoChanges included, so missing cultures are added to the
            // project even when no text changes.
            var postCopyTextLibraryIdMapping = this.GeneratePostCopyTextLibraryIdMapping();

            switch (askReplacementResult.ReplacementType)
            {
                case TextLibraryItemReplacementType.Rename:
                    // Added as a separate item with a new id and the generated name; the existing
                    // item is left untouched.
                    textLibraryItem.Id = Guid.NewGuid();

                    textLibraryItem.Name = name;

                    this.textLibraryService.AddTextLibraryItem(
                        textLibraryItem,
                        postCopyTextLibraryIdMapping);

                    descriptor.SetValue(textLibraryItem.Id);

                    break;
                case TextLibraryItemReplacementType.Replace:
                    // Overwrites the existing item's texts under its own id, then points the
                    // property at that id.
                    this.textLibraryService.ReplaceText(libraryItem.Id,
                        textLibraryItem,
                        postCopyTextLibraryIdMapping);

                    descriptor.SetValue(libraryItem.Id);
                    break;
                case TextLibraryItemReplacementType.NoChanges:
                    // Keeps the project item unchanged and only redirects the property to it. A
                    // replacement type not handled here leaves the property on the clipboard id.
                    descriptor.SetValue(libraryItem.Id);
                    break;
            }

            return askReplacementResult;
        }

        /// <summary>
        /// Builds a unique name by appending or incrementing a trailing "(n)". "Label" becomes
        /// "Label(2)", or "Label(3)" if that is taken, and "Label(4)" starts at "Label(5)". Each
        /// candidate is checked with Contains, a linear scan over the passed array.
        /// </summary>
        private string GeneratePasteName(IObservableTextLibraryItem textLibraryItem, ICollection<string> ignoreNames)
        {
            Match match = NameIndexRegex.Match(textLibraryItem.Name);

            if (match.Success == false)
            {
                int postIndex = 2;

                string result = textLibraryItem.Name + "(" + postIndex + ")";

                while (ignoreNames.Contains(result))
                {
                    result = textLibraryItem.Name + "(" + ++postIndex + ")";
                }

                return result;
            }
            else
            {
                // int.Parse throws OverflowException when the trailing digits exceed the int
                // range.
                int nameIndex = int.Parse(match.Groups["result"].Value) + 1;
                // match.Index is the position of the opening parenthesis, so the prefix drops the
                // whole "(n)".
                string prefixName = textLibraryItem.Name.Substring(0, match.Index);

                string result = prefixName + "(" + nameIndex + ")";

                while (ignoreNames.Contains(result))
                {
                    result = prefixName + "(" + ++nameIndex + ")";
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the clipboard item for the id; Execute skips the id when this is null.
        /// </summary>
        private IAdditionTextLibraryItem GetAdditionTextLibraryItem(Guid id)
        {
            return this.textLibraryAddition.GetItem(id);
        }
    }
}
