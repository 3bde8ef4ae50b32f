/*
 * Builds one device event-log record (EvtLog) from an alert/event item model, a display set and a
 * build context. BuildEventLog is the entry point: it packs the flag word, converts the trigger
 * conditions, then fills in the text, sound, actions, optional background colour and optional
 * placeholder data. Every helper gets its services from the context through GetServices. `{name}`
 * placeholders are handled by one shared regex. ReplaceNames strips the placeholders that name an
 * existing watch from the stored text, and CreateDataInfo records where they stood. Each object
 * parameter is cast straight to its concrete model type.
 */
using System;

namespace AlertEventExport
{
    using System.Linq;
    using System.Text.RegularExpressions;

    using ActionConversion;
    using AudioLibraries;
    using BuildContexts;
    using ConditionConversion;
    using DeviceHosting;
    using TextBuild;
    using TextLibraries;
    using TextTranslation;

    using Torvoto;
    using Torvoto.Presentation;
    using FenviDor.Build;
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.HMI;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Text;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
    using FenviDor.Hmi.WatchAddressTable;

    internal static class AlertEventBuilder
    {
        private static readonly string LineFeed = "\n";

        /// <summary>
        /// Group 1 holds the text between the braces, without the braces: in "Temp {T1} high" the
        /// match is "{T1}" and group 1 is "T1". The field is typed object, so every use casts it
        /// back to Regex.
        /// </summary>
        public static object PlaceholderPattern = new Regex("{([^}]+)}", RegexOptions.Compiled);

        /// <summary>
        /// When the display is single-line, each line break in label text is replaced by these two
        /// spaces.
        /// </summary>
        private static readonly string DoubleSpace = "  ";

        public static EvtLog BuildEventLog(this object item, object displaySet, object buildContext)
        {
            // Only buildContext is checked; item and displaySet are cast without a null check
            // further down.
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            // The local device is needed only for its colour depth when the background colour is
            // converted below.
            var dev = (ILocalDevice)((IReadonlyDeviceService)GetServices(buildContext).GetHmiProjectBuilder()).GetLocalDevice();
            EvtLog ret = new EvtLog();
            uint flag = 0;
            // The group serial id fills the low bits of the flag word; urgency bits 8 or 9 are
            // ORed in next, and bits 16 and 17 may be set later.
            flag |= (uint)((AlertAndEventItemModel)item).GroupSerialId;
            flag = CombineUrgencyFlags(item, flag);
            ret._flag = flag;

            // Trigger conditions become a logic table, using the temp store, project builder,
            // address label, trigger target and tag library services taken from the context.
            ret._trig = new CondCtrl{_logic = ConditionConverter.ToCondLogicTable(((AlertAndEventItemModel)item).TriggerConditionCollection, GetServices(buildContext).GetTempStore(), GetServices(buildContext).GetHmiProjectBuilder(), GetServices(buildContext).GetAddressLabelService(), GetServices(buildContext).GetTriggerTargetService(), GetServices(buildContext).GetTagLibraryUpdater())};
            ApplyEventText(item, displaySet, ret, buildContext);
            ret.Snd = BuildSoundInfo(item, buildContext);
            FillActions(item, buildContext, ret);

            // Bit 16 tells the record that _bottom holds a background colour.
            if (((AlertAndEventItemModel)item).UseBackground)
            {
                BitHelper.SetBitOn(ref ret._flag, 16);
                ret._bottom = ColorHelper.ToColor((string)((AlertAndEventItemModel)item).BackgroundColor, dev.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
            }

            // Data info is added only for string-table text in which at least one placeholder
            // names an existing watch; every other item returns here without bit 17.
            if (((AlertAndEventItemModel)item).UsingType != TextUsingType.StringTable || !CheckMissingPlaceholder(item, buildContext))
            {
                return ret;
            }

            // Bit 17 marks that _datInf is filled: one EvtDatInf per label text, in collection
            // order, so it lines up with the language strings that BuildTextLibItem produces.
            BitHelper.SetBitOn(ref ret._flag, 17);
            ret._datInf = new EvtDatInfOffsTab();
            foreach (LableTextModel str in ((AlertAndEventItemModel)item).LableTextCollection)
            {
                ((ReferenceList<EvtDatInf>)ret._datInf).References.Add(CreateDataInfo(buildContext, str.Value, ((AlertAndEventDisplaySetModel)displaySet).IsMultilineDisplay));
            }

            return ret;
        }

        /// <summary>
        /// Produces one language string per label text, in collection order. Placeholders that name
        /// known watches are removed, and for single-line display line breaks become two spaces.
        /// </summary>
        public static TxtLibItm BuildTextLibItem(this object item, object translator, object buildContext, bool isMultilineDisplay)
        {
            var txtLibItm = new TxtLibItm {_lang = new TLangStrOffsTab()};

            var collection = ((AlertAndEventItemModel)item).LableTextCollection;
            foreach (var dynVar in collection)
            {
                var str = ReplaceNames(buildContext, dynVar.Value);

                if (!string.IsNullOrEmpty(str) && !isMultilineDisplay)
                {
                    // CRLF is checked first; if a text contains any CRLF, a lone LF elsewhere in
                    // it is left as it is.
                    if (str.Contains(Environment.NewLine))
                    {
                        str = str.Replace(Environment.NewLine, DoubleSpace);
                    }
                    else if (str.Contains(LineFeed))
                    {
                        str = str.Replace(LineFeed, DoubleSpace);
                    }
                }

                var dto = new LableTextInfoDto();
                dto.Key = dynVar.Key;
                dto.Value = str;
                LableTextModel.Load(dto);

                ((ReferenceList<TLangStr>)txtLibItm._lang).References.Add(TextBuildHelper.ToLangString(str, (MirrorTextTranslator)translator));
            }

            return txtLibItm;
        }

        /// <summary>
        /// Used for language-independent text: the label with Key 1 is converted once and the same
        /// string is added once per label entry. With three entries, the table holds three
        /// identical strings. Without a Key 1 entry, dynVar is null, ReplaceNames returns null and
        /// the table is returned empty.
        /// </summary>
        public static TxtLibItm BuildTextLibByFirst(this object item, object translator, object buildContext, bool isMultilineDisplay)
        {
            var txtLibItm = new TxtLibItm {_lang = new TLangStrOffsTab()};

            var dynVar = ((AlertAndEventItemModel)item).LableTextCollection.FirstOrDefault(c => c.Key == 1);
            var str = ReplaceNames(buildContext, dynVar?.Value);

            if (str == null)
            {
                return txtLibItm;
            }

            if (!isMultilineDisplay)
            {
                if (str.Contains(Environment.NewLine))
                {
                    str = str.Replace(Environment.NewLine, DoubleSpace);
                }
                else if (str.Contains(LineFeed))
                {
                    str = str.Replace(LineFeed, DoubleSpace);
                }
            }

            for (var d = 0; d < ((AlertAndEventItemModel)item).LableTextCollection.Count; d++)
            {
                ((ReferenceList<TLangStr>)txtLibItm._lang).References.Add(TextBuildHelper.ToLangString(str, (MirrorTextTranslator)translator));
            }

            return txtLibItm;
        }

        public static SndInf BuildSoundInfo(this object item, object buildContext)
        {
            var param = new SndInf();
            // Bit 0 of the sound flag turns the buzzer on and bit 1 makes it sustain. _beeps is
            // Duration times ten, so a Duration of 3 gives 30.
            if (((AlertAndEventItemModel)item).IsBuzzer)
            {
                param._flag |= 1;
                param._flag |= (ushort)(((AlertAndEventItemModel)item).IsSustain ? 2 : 0);
                param._beeps = (ushort)(((AlertAndEventItemModel)item).Duration * 10);
            }

            if (((AlertAndEventItemModel)item).IsSong)
            {
                // Audio info is looked up in the audio library by the item's file id; looping sets
                // bit 1 of that audio record's own flag.
                param.aud = (AudioInf)((AudioInfoProvider)GetServices(buildContext).GetAudioLibService()).GetAudioInf(((AlertAndEventItemModel)item).AudioFileId);
                if (((AlertAndEventItemModel)item).IsLoop)
                {
                    BitHelper.SetBitOn(ref param.aud._flag, 1);
                }
            }

            return param;
        }

        /// <summary>
        /// Each service lookup in this class goes through here, so the context must be a
        /// BuildContext whose Services is a StudioServiceContainer.
        /// </summary>
        internal static StudioServiceContainer GetServices(object buildContext)
        {
            return (StudioServiceContainer)((BuildContext)buildContext).Services;
        }

        private static TextLibrary2 GetTextLibrary(object buildContext)
        {
            return (TextLibrary2)GetServices(buildContext).GetTextLibService();
        }

        /// <summary>
        /// Returns true as soon as any placeholder in any label text names a watch that exists in
        /// the watch address table.
        /// </summary>
        private static bool CheckMissingPlaceholder(object item, object buildContext)
        {
            var context = (BuildContext)buildContext;
            return ((AlertAndEventItemModel)item).LableTextCollection
                .SelectMany(text => ((Regex)PlaceholderPattern).Matches(text.Value).Cast<Match>(), (text, match) => match.Groups[1].Value)
                .Any(name => ((IWatchAddressTableBuildService)GetServices(context).GetWatchAddressTableBuilder()).IsWatchNameExists(name));
        }

        /// <summary>
        /// Each offset is measured in the text after earlier known placeholders have been removed.
        /// For "A{x}B{y}" with both names known: the first match is at 1 with len 0, giving offset
        /// 1, and len becomes 3; the second match is at 5, giving 5-3 = 2. Those are the positions
        /// in "AB".
        /// </summary>
        private static EvtDatInf CreateDataInfo(object buildContext, string text, bool isMultilineDisplay)
        {
            var evtDatInf = new EvtDatInf {_dats = new EvtDatItmOffsTab()};
            var len = 0;

            // For multiline display CRLF is cut down to LF before matching, so each break counts
            // as one character in the offsets.
            if (isMultilineDisplay && text.Contains(Environment.NewLine))
            {
                text = text.Replace(Environment.NewLine, LineFeed);
            }

            foreach (Match match in ((Regex)PlaceholderPattern).Matches(text))
            {
                var name = match.Groups[1].Value;
                // A name that is not found gives an index that becomes 0 or less after adding 1;
                // it is skipped and does not add to len, because ReplaceNames keeps unknown
                // placeholders in the text.
                var id = ((IWatchAddressTableBuildService)GetServices(buildContext).GetWatchAddressTableBuilder()).GetWatchNameIndex(name) + 1;
                if (id <= 0)
                {
                    continue;
                }

                ((ReferenceList<EvtDatItm>)evtDatInf._dats).References.Add(new EvtDatItm {_offs = match.Index - len, _id = (uint)id});
                len += match.Value.Length;
            }

            return evtDatInf;
        }

        /// <summary>
        /// Known-watch placeholders are replaced with an empty string and unknown ones are kept as
        /// written; a null text returns null.
        /// </summary>
        private static string ReplaceNames(object buildContext, string text)
        {
            var context = (BuildContext)buildContext;
            if (text == null)
            {
                return null;
            }

            return ((Regex)PlaceholderPattern).Replace(text, match => ((IWatchAddressTableBuildService)GetServices(context).GetWatchAddressTableBuilder()).IsWatchNameExists(match.Groups[1].Value) ? string.Empty : match.Value);
        }

        /// <summary>
        /// Slot 0 holds the before action, slot 1 the after action and slot 2 the restore action; a
        /// missing action gets an empty EvtAct with no operations.
        /// </summary>
        private static void FillActions(object item, object buildContext, object evtLog)
        {
            ((EvtLog)evtLog)._acts[0] = ((AlertAndEventItemModel)item).BeforeAction != null ? EventActionConverter.ToEvtAct(((AlertAndEventItemModel)item).BeforeAction, buildContext, null) : new EvtAct{_ops = new OperGrps()};
            ((EvtLog)evtLog)._acts[1] = ((AlertAndEventItemModel)item).AfterAction != null ? EventActionConverter.ToEvtAct(((AlertAndEventItemModel)item).AfterAction, buildContext, null) : new EvtAct{_ops = new OperGrps()};

            // The restore action receives the before action's window id only when that action is
            // set to close its window on restore; otherwise it receives null.
            Guid? restoreWindowId = null;

            if (((AlertAndEventItemModel)item).BeforeAction != null && ((AlertAndEventActionModel)((AlertAndEventItemModel)item).BeforeAction).IsCloseWindowWhenRestore)
            {
                restoreWindowId = ((AlertAndEventActionModel)((AlertAndEventItemModel)item).BeforeAction).WindowId;
            }

            ((EvtLog)evtLog)._acts[2] = ((AlertAndEventItemModel)item).RestoreAction != null ? EventActionConverter.ToEvtAct(((AlertAndEventItemModel)item).RestoreAction, buildContext, restoreWindowId) : new EvtAct {_ops = new OperGrps()};
        }

        private static uint CombineUrgencyFlags(object item, uint flag)
        {
            // Low sets bit 8 and High sets bit 9; Normal and any other value leave the flag
            // unchanged.
            switch (((AlertAndEventItemModel)item).UrgencyLevelType)
            {
                case FenviDor.Hmi.UrgencyLevelType.Low:
                    flag |= 1 << 8;
                    break;
                case FenviDor.Hmi.UrgencyLevelType.High:
                    flag |= 1 << 9;
                    break;
                case FenviDor.Hmi.UrgencyLevelType.Normal:
                    break;
                default:
                    break;
            }

            return flag;
        }

        private static void ApplyEventText(object item, object displaySet, object evtLog, object buildContext)
        {
            // Direct text comes from a text library item and its status, and StringTable text is
            // built from the label texts. StringId text is read from the selected string table
            // through the selected id and address. The last argument passed with Direct and
            // StringId is the inverse of the multiline setting. Any other type leaves _str unset.
            switch (((AlertAndEventItemModel)item).UsingType)
            {
                case TextUsingType.Direct:
                    ((EvtLog)evtLog)._str = ((AlertAndEventItemModel)item).IsLanguageIndependent
                        ? GetTextLibrary(buildContext).GetLanguageIndependentTStr(((AlertAndEventItemModel)item).TextItemID, ((AlertAndEventItemModel)item).TextItemStatusID, (BuildContext)buildContext, !((AlertAndEventDisplaySetModel)displaySet).IsMultilineDisplay)
                        : GetTextLibrary(buildContext).GetTStr(((AlertAndEventItemModel)item).TextItemID, ((AlertAndEventItemModel)item).TextItemStatusID, !((AlertAndEventDisplaySetModel)displaySet).IsMultilineDisplay);
                    break;
                case TextUsingType.StringTable:
                    ((EvtLog)evtLog)._str = ((AlertAndEventItemModel)item).IsLanguageIndependent
                        ? GetTextLibrary(buildContext).GetTStr(BuildTextLibByFirst(item, GetServices(buildContext).GetTextLibraryData(), buildContext, ((AlertAndEventDisplaySetModel)displaySet).IsMultilineDisplay))
                        : GetTextLibrary(buildContext).GetTStr(BuildTextLibItem(item, GetServices(buildContext).GetTextLibraryData(), buildContext, ((AlertAndEventDisplaySetModel)displaySet).IsMultilineDisplay));
                    break;
                case TextUsingType.StringId:
                    ((EvtLog)evtLog)._str = GetTextLibrary(buildContext).GetStringTableTStr((BuildContext)buildContext, (string)((AlertAndEventItemModel)item).SelectedStringTableName, ((AlertAndEventItemModel)item).StringIdType, ((AlertAndEventItemModel)item).SelectedStringId, (IWritableAddress)((AlertAndEventItemModel)item).SelectedStringIdAddress, !((AlertAndEventDisplaySetModel)displaySet).IsMultilineDisplay);
                    break;
                default:
                    break;
            }
        }
    }
}
