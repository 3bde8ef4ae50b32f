/*
 * Builds a SimpleTarget record for one alert or event model, with flags, trigger conditions,
 * display text, buzzer and audio settings, three actions and an optional background color.
 * BuildAlertItem is the entry point and calls the other methods. Label texts may hold {name}
 * placeholders. When a name is in the watch-name table, ReplaceWatchNames removes it from the
 * stored text. CollectPlaceholders then records the position where it stood and its 1-based table
 * index, so a value can later be put in at that spot. The only shared state is the static compiled
 * PlaceholderPattern.
 */
namespace AlertTextRendering
{
    using System.Linq;
    using System.Text.RegularExpressions;

    using Torvoto;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Configurations.AlertAndEvent;

    using ScalarRecords;
    using ValueNodeRegistration;
    using ValueNodes;

    internal static class AlertTextRenderer
    {
        /// <summary>
        /// Group 1 captures the text between a brace pair, so "{Temp}" yields "Temp"; it can't
        /// contain a closing brace.
        /// </summary>
        public static Regex PlaceholderPattern = new Regex("{([^}]+)}", RegexOptions.Compiled);

        #region Methods

        // Public Methods

        public static SimpleTarget BuildAlertItem(this AlertAndEventItemModel model, BuildContext buildContext)
        {
            // Checked first because the device lookup on the next line goes through the context.
            if (buildContext == null) throw new System.ArgumentNullException("buildContext");
            var localDevice = (ILocalDevice)buildContext.Services.DeviceService.GetLocalDevice();

            var result = new SimpleTarget();

            // The low bits take the group serial id as given, and ApplyGroupFlags then ORs urgency
            // into bits 8 and 9 of the same word.
            uint backgroundColorFlag = 0;
            backgroundColorFlag |= (uint)model.GroupSerialId;
            backgroundColorFlag  = ApplyGroupFlags(model, backgroundColorFlag);
            result.Flags = backgroundColorFlag;

            result.Condition = new ConditionResult
            {
                Conditions = CollectionConverter.ConvertConditions(model.TriggerConditionCollection, buildContext.Services.TriggerDevice, buildContext.Services.DeviceService, buildContext.Services.ColorSource, buildContext.Services.StatusSource)
            };

            // Display text is resolved before the alert config and the action parameters are
            // filled in.
            SetDisplayTextAction(model, result, buildContext);
            result.AddConfig(model.BuildAlertConfig(buildContext));
            ApplyActionParameters(model, buildContext, result);

            if (model.UseBackground)
            {
                // Bit 16 tells the reader that BackgroundColor is set.
                BitHelper.SetBitOn(ref result.Flags, 16);
                result.BackgroundColor = Torvoto.Presentation.ColorHelper.ToColor(model.BackgroundColor, localDevice.ColorBits, localDevice.ReverseColor);
            }

            // Placeholder records are only built for inline label text that names at least one
            // known watch name, so library text or text with only unknown names returns here.
            if (model.IsUseTextLib || !CheckWatchNamePlaceholder(model, buildContext))
            {
                return result;
            }

            // Bit 17 shows that Values carries placeholder positions.
            BitHelper.SetBitOn(ref result.Flags, 17);
            result.Values = new ValueNodeFactory();
            // One writer is added per label, in the same order in which ConvertLableTexts adds the
            // texts, so the writers and the texts pair up by position.
            foreach (var lable in model.LableTextCollection)
            {
                ((ActionItemList<ValueNodeWriter>)result.Values).Items().Add(CollectPlaceholders(buildContext, lable.Value));
            }
            return result;
        }

        public static LanguageTextCollection ConvertLableTexts(this AlertAndEventItemModel model, TextLibrary textLibrary, BuildContext buildContext)
        {
            LanguageTextCollection _LabelsAction = new LanguageTextCollection();
            _LabelsAction.Texts = new TextList();

            foreach (var lable in model.LableTextCollection)
            {
                // Recognised placeholders are removed before the text is stored, which keeps the
                // offsets from CollectPlaceholders valid.
                var lableTextModel = LableTextModel.Load(new FenviDor.HMI.LableTextInfoDto
                {
                    Key = lable.Key,
                    Value = ReplaceWatchNames(buildContext, lable.Value),
                });
                ((ActionItemList<LanguageTextItem>)_LabelsAction.Texts).Items().Add(TextBuilder.Create(lableTextModel.Value, textLibrary));
            }
            return _LabelsAction;
        }

        public static LanguageTextCollection ResolveDefaultText(this AlertAndEventItemModel model, TextLibrary textLibrary, BuildContext buildContext)
        {
            LanguageTextCollection observableCollection = new LanguageTextCollection();
            observableCollection.Texts = new TextList();

            // Only the label with key 1 is used; if it is absent, the returned collection has no
            // texts.
            var value = model.LableTextCollection.FirstOrDefault(t => t.Key == 1)?.Value;
            var text = value == null ? null : ReplaceWatchNames(buildContext, value);
            if (text == null) return observableCollection;
            // The key-1 text is added once per label, so every slot carries the same text.
            for (int i = 0; i < model.LableTextCollection.Count; i++)
            {
                ((ActionItemList<LanguageTextItem>)observableCollection.Texts).Items().Add(TextBuilder.Create(text, textLibrary));
            }
            return observableCollection;
        }

        public static AlertConfig BuildAlertConfig(this AlertAndEventItemModel model, BuildContext buildContext)
        {
            var settingsAction = new AlertConfig();
            if (model.IsBuzzer)
            {
                // Bit 0 turns the buzzer on and bit 1 marks it as sustained.
                settingsAction.Flags |= 1;
                settingsAction.Flags |= (ushort)(model.IsSustain ? 2 : 0);
                // Duration is stored in tenths, so a model value of 3 becomes 30.
                settingsAction.Duration = (ushort)(model.Duration * 10);
            }

            if (model.IsSong)
            {
                settingsAction.Audio = buildContext.Services.AudioSource.GetAudioInf(model.AudioFileId);
                // Bit 1 of the audio status marks the song to loop.
                if (model.IsLoop)
                    BitHelper.SetBitOn(ref ((AudioInfo)settingsAction.Audio).Status, 1);
            }
            return settingsAction;
        }

        // Private Methods

        private static bool CheckWatchNamePlaceholder(AlertAndEventItemModel model, BuildContext buildContext)
        {
            // Returns true if any placeholder in any label names an existing watch name.
            return model.LableTextCollection
                .SelectMany(text => PlaceholderPattern.Matches(text.Value).Cast<Match>(), (text, match) => match.Groups[1].Value)
                .Any(name => buildContext.Services.WatchNameTable.IsWatchNameExists(name));
        }

        private static ValueNodeWriter CollectPlaceholders(BuildContext buildContext, string text)
        {
            var writer = new ValueNodeWriter { Child = new ScalarRecordList() };
            int removedLength = 0;
            foreach (Match match in PlaceholderPattern.Matches(text))
            {
                var name = match.Groups[1].Value;
                // The index is shifted by one so that 0 stays free; a raw result below zero gives
                // 0 or less and the placeholder is skipped.
                int index = buildContext.Services.WatchNameTable.GetWatchNameIndex(name) + 1;
                if (index <= 0)
                    continue;

                ((ActionItemList<ScalarRecord>)writer.Child).Items().Add(new ScalarRecord { Length = match.Index - removedLength, Value = (uint)index });
                removedLength += match.Value.Length;
            }
            return writer;
        }

        private static string ReplaceWatchNames(BuildContext buildContext, string text)
        {
            // Known names are replaced by nothing, and unknown placeholders stay in the text with
            // their braces.
            return PlaceholderPattern.Replace(text, m =>
            {
                var content = m.Groups[1].Value;
                if (buildContext.Services.WatchNameTable.IsWatchNameExists(content))
                {
                    return string.Empty;
                }
                return m.Value;
            });
        }

        private static void ApplyActionParameters(AlertAndEventItemModel model, BuildContext buildContext, SimpleTarget target)
        {
            ((object[])target.ActionParameters)[0] = ActionConverter.Convert(model.BeforeAction, buildContext);
            ((object[])target.ActionParameters)[1] = ActionConverter.Convert(model.AfterAction, buildContext);
            ((object[])target.ActionParameters)[2] = ActionConverter.Convert(model.RestoreAction, buildContext);
        }

        private static uint ApplyGroupFlags(AlertAndEventItemModel model, uint backgroundColorFlag)
        {
            // Medium sets bit 8 and High sets bit 9; Low and any other value add nothing.
            switch (model.UrgencyLevelType)
            {
                case UrgencyLevelType.Low:
                    break;
                case UrgencyLevelType.Medium:
                    backgroundColorFlag |= 0b0000_0001_0000_0000;
                    break;
                case UrgencyLevelType.High:
                    backgroundColorFlag |= 0b0000_0010_0000_0000;
                    break;
                default:
                    break;
            }

            return backgroundColorFlag;
        }

        private static void SetDisplayTextAction(AlertAndEventItemModel model, SimpleTarget result, BuildContext buildContext)
        {
            // Language-independent text comes from the library by item and status id, or else from
            // the key-1 label copied into every slot. Otherwise it comes from the library by id,
            // or else from each label converted on its own.
            result.DisplayText = model.IsLanguageIndependent
                ? (model.IsUseTextLib ? ((ITextLibraryService)buildContext.Services.TextSource).GetLanguageIndependentTStr(model.TextItemID, model.TextItemStatusID, buildContext)
                    : ((ITextLibraryService)buildContext.Services.TextSource).GetTStr(model.ResolveDefaultText(buildContext.Services.TextLibrary, buildContext)))
                : (model.IsUseTextLib ? ((ITextLibraryService)buildContext.Services.TextSource).GetTStr(model.TextItemID, model.TextItemStatusID)
                    : ((ITextLibraryService)buildContext.Services.TextSource).GetTStr(model.ConvertLableTexts(buildContext.Services.TextLibrary, buildContext)));
        }
        #endregion Methods
    }
}
