/*
 * Converts an alert-and-event item model into an EvtLog record: a flag word, a trigger condition,
 * display text, sound settings, three actions, an optional background colour and optional tag
 * data. BuildEventLog is the entry point and calls the other helpers in a fixed order. For
 * tag-based text, BuildTextLibItem or BuildFirstTextLibItem remove placeholders that name a known
 * watch entry. CreateDatInfo then records, for each label, where each removed placeholder sat and
 * which watch index it refers to. PlaceholderRegex is shared by all of these steps.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.WatchAddressTable;
using AlertActions;
using BuildContexts;
using ConditionFactory;
using MirrorText;
using TextBuilding;
namespace LabelTextExport
{
	internal static class AlertEventExporter
	{
		/// <summary>
		/// Matches a brace-enclosed name and captures the name without braces, so "{Temp}" yields
		/// "Temp". Empty braces "{}" do not match.
		/// </summary>
		public static Regex PlaceholderRegex = new Regex("{([^}]+)}", RegexOptions.Compiled);
		/// <summary>
		/// Two spaces take the place of a line break when the display is single-line.
		/// </summary>
		private static string LineBreakReplacement = "  ";
		private static string LineFeed = "\n";

		public static EvtLog BuildEventLog(this AlertAndEventItemModel itemModel, AlertAndEventDisplaySetModel displaySet, IBuildContext buildContext)
		{
			if (buildContext == null)
				throw new ArgumentNullException("buildContext");
			var localDevice = buildContext.Services.HmiProjectService().GetLocalDevice();
			EvtLog log = new EvtLog();
			// The group serial id is ORed in unchanged, and urgency bits are added after it. For
			// example, group 3 at high urgency gives 3 | 512 = 515 before bits 16 and 17 are
			// considered.
			uint flag = 0;
			flag |= (uint)itemModel.GroupSerialId;
			flag = ComputeUrgencyFlags(itemModel, flag);
			log._flag = flag;
			log._trig = new CondCtrl
			{
				_logic = ConditionLogicExtensions.ToCondLogicOffsTab(itemModel.TriggerConditionCollection, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache())
			};
			ApplyEventText(itemModel, displaySet, log, buildContext);
			log.Snd = itemModel.BuildSoundInfo(buildContext);
			AddEventActions(itemModel, buildContext, log);
			// Bit 16 marks that _bottom holds a background colour, converted to the local device's
			// colour depth and byte order.
			if (itemModel.UseBackground)
			{
				BitHelper.SetBitOn(ref log._flag, 16);
				log._bottom = ColorHelper.ToColor(itemModel.BackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
			}
			// Data info is built only for tag text that names at least one existing watch entry.
			// Otherwise the log is returned without bit 17 and with no _datInf.
			if (itemModel.UsingType != TextUsingType.Tag || !ContainsWatchName(itemModel, buildContext))
				return log;
			BitHelper.SetBitOn(ref log._flag, 17);
			log._datInf = new EvtDatInfOffsTab();
			// Adds one EvtDatInf per label, in collection order.
			foreach (var textModel in itemModel.LableTextCollection)
			{
				log._datInf.References.Add(CreateDatInfo(buildContext, textModel.Value, displaySet.IsMultilineDisplay));
			}
			return log;
		}
		private static void AddEventActions(AlertAndEventItemModel itemModel, IBuildContext buildContext, EvtLog log)
		{
			// Slot 0 holds the before action, slot 1 the after action and slot 2 the restore
			// action. A missing action becomes an EvtAct with an empty operation group, so all
			// three slots are always filled.
			log._acts[0] = itemModel.BeforeAction != null ? AlertActionBuilder.BuildAlertAction(itemModel.BeforeAction, buildContext, null) : new EvtAct { _ops = new OperGrps() };
			log._acts[1] = itemModel.AfterAction != null ? AlertActionBuilder.BuildAlertAction(itemModel.AfterAction, buildContext, null) : new EvtAct { _ops = new OperGrps() };

			// The before action's window id is passed to the restore action only when the before
			// action is set to close its window on restore. In every other case the restore action
			// is built with null.
			System.Guid? windowId = null;
			if (itemModel.BeforeAction != null && itemModel.BeforeAction.IsCloseWindowWhenRestore)
			{
				windowId = itemModel.BeforeAction.WindowId;
			}

			log._acts[2] = itemModel.RestoreAction != null ? AlertActionBuilder.BuildAlertAction(itemModel.RestoreAction, buildContext, windowId) : new EvtAct { _ops = new OperGrps() };
		}
		/// <summary>
		/// Low level and any level not listed add nothing. Normal level sets bit 8 (256) and high
		/// level sets bit 9 (512).
		/// </summary>
		private static uint ComputeUrgencyFlags(AlertAndEventItemModel itemModel, uint flags)
		{
			switch (itemModel.UrgencyLevelType)
			{
				case UrgencyLevelType.LOW_LEVEL:
				default:
					break;
				case UrgencyLevelType.NORMAL_LEVEL:
					flags |= 256u;
					break;
				case UrgencyLevelType.HIGH_LEVEL:
					flags |= 512u;
					break;
			}
			return flags;
		}
		private static void ApplyEventText(AlertAndEventItemModel itemModel, AlertAndEventDisplaySetModel displaySet, EvtLog log, IBuildContext buildContext)
		{
			var textLibrary = buildContext.Services.TextLibraryService();
			// Only the TextLib, Tag and StringTable types assign _str; any other type leaves it
			// unset. TextLib and StringTable receive the negated multiline setting, while the tag
			// builders receive it unchanged.
			switch (itemModel.UsingType)
			{
				case TextUsingType.TextLib:
					log._str = itemModel.IsLanguageIndependent
						? textLibrary.GetLanguageIndependentTStr(itemModel.TextItemID, itemModel.TextItemStatusID, buildContext, !displaySet.IsMultilineDisplay)
						: textLibrary.GetTStr(itemModel.TextItemID, itemModel.TextItemStatusID, !displaySet.IsMultilineDisplay);
					return;
				case TextUsingType.Tag:
					// Language-independent tag text repeats the label with key 1 in every language
					// slot. Otherwise each label supplies its own slot.
					log._str = itemModel.IsLanguageIndependent
						? textLibrary.GetTStr(itemModel.BuildFirstTextLibItem(buildContext.Services.TextLibraryContext(), buildContext, displaySet.IsMultilineDisplay))
						: textLibrary.GetTStr(itemModel.BuildTextLibItem(buildContext.Services.TextLibraryContext(), buildContext, displaySet.IsMultilineDisplay));
					return;
				case TextUsingType.StringTable:
					log._str = textLibrary.GetStringTableTStr(buildContext, itemModel.SelectedStringTableName, itemModel.StringIdType, itemModel.SelectedStringId, itemModel.SelectedStringIdAddress, !displaySet.IsMultilineDisplay);
					return;
			}
		}
		private static bool ContainsWatchName(AlertAndEventItemModel itemModel, IBuildContext buildContext)
		{
			// Collects every placeholder name across all labels and stops at the first one the
			// watch address table knows. The result is false when there are no placeholders.
			return itemModel.LableTextCollection.SelectMany(text => PlaceholderRegex.Matches(text.Value).Cast<Match>(), (text, match) => match.Groups[1].Value).Any(name => buildContext.Services.WatchAddressTableBuilder().IsWatchNameExists(name));
		}
		private static string ReplaceWatchNames(IBuildContext buildContext, string text)
		{
			if (text == null)
				return null;
			// Placeholders for known watch names are removed and unknown ones are kept as written.
			// For example, "T={Temp} {x}" with only Temp known becomes "T= {x}".
			return PlaceholderRegex.Replace(text, match =>
			{
				var key = match.Groups[1].Value;
				return buildContext.Services.WatchAddressTableBuilder().IsWatchNameExists(key) ? string.Empty : match.Value;
			});
		}
		private static EvtDatInf CreateDatInfo(IBuildContext buildContext, string text, bool isMultilineDisplay)
		{
			EvtDatInf log = new EvtDatInf { _dats = new EvtDatItmOffsTab() };
			var offset = 0;
			// Environment.NewLine is platform dependent. A multiline display converts it to a bare
			// line feed. A single-line display replaces bare line feeds with two spaces, but only
			// when the text contains no Environment.NewLine.
			if (isMultilineDisplay && text.Contains(Environment.NewLine))
				text = text.Replace(Environment.NewLine, LineFeed);
			else if (!isMultilineDisplay && !text.Contains(Environment.NewLine) && text.Contains(LineFeed))
				text = text.Replace(LineFeed, LineBreakReplacement);
			var matches = PlaceholderRegex.Matches(text);
			foreach (Match match in matches)
			{
				var key = match.Groups[1].Value;
				// Adding one makes the ids one-based. A lookup of -1 or lower gives an index of 0
				// or less, so the placeholder is skipped and its length still counts as text. For
				// "A{x}B{y}" with both names known, x at index 1 gives offset 1; y at index 5
				// minus 3 removed characters gives offset 2, its position in "AB".
				var index = buildContext.Services.WatchAddressTableBuilder().GetWatchNameIndex(key) + 1;
				if (index <= 0)
					continue;
				log._dats.References.Add(new EvtDatItm { _offs = match.Index - offset, _id = ((uint)index) });
				// Keeps the running total of removed placeholder characters, so each offset points
				// into the text as it looks after stripping.
				offset += match.Value.Length;
			}
			return log;
		}
		public static TxtLibItm BuildTextLibItem(this AlertAndEventItemModel itemModel, MirrorCharMap textLibraryContext, IBuildContext buildContext, bool isMultilineDisplay)
		{
			TxtLibItm item = new TxtLibItm
			{
				_lang = new TLangStrOffsTab()
			};
			foreach (var textModel in itemModel.LableTextCollection)
			{
				var text = ReplaceWatchNames(buildContext, textModel.Value);
				// Null or empty text skips line-break handling and is passed on as it is.
				if (!string.IsNullOrEmpty(text) && !isMultilineDisplay)
				{
					if (text.Contains(Environment.NewLine))
						text = text.Replace(Environment.NewLine, LineBreakReplacement);
					else if (text.Contains(LineFeed))
						text = text.Replace(LineFeed, LineBreakReplacement);
				}
				LableTextModel.Load(new LableTextInfoDto
				{
					Key = textModel.Key,
					Value = text
				});
				// Adds one language string per label, in collection order.
				item._lang.References.Add(TextStructBuilder.ToLangStr(text, textLibraryContext));
			}
			return item;
		}
		public static TxtLibItm BuildFirstTextLibItem(this AlertAndEventItemModel itemModel, MirrorCharMap textLibraryContext, IBuildContext buildContext, bool isMultilineDisplay)
		{
			TxtLibItm item = new TxtLibItm
			{
				_lang = new TLangStrOffsTab()
			};
			// Uses the label with key 1. If there is none, or its value is null, the item is
			// returned with an empty language table.
			var firstText = itemModel.LableTextCollection.FirstOrDefault(label => label.Key == 1);
			var text = ReplaceWatchNames(buildContext, firstText == null ? null : firstText.Value);
			if (text == null)
				return item;
			if (!isMultilineDisplay)
			{
				if (text.Contains(Environment.NewLine))
					text = text.Replace(Environment.NewLine, LineBreakReplacement);
				else if (text.Contains(LineFeed))
					text = text.Replace(LineFeed, LineBreakReplacement);
			}
			// Adds the same text once per label, so the table has as many entries as the label
			// collection.
			for (var i = 0; i < itemModel.LableTextCollection.Count; i++)
			{
				item._lang.References.Add(TextStructBuilder.ToLangStr(text, textLibraryContext));
			}
			return item;
		}
		public static SndInf BuildSoundInfo(this AlertAndEventItemModel itemModel, IBuildContext buildContext)
		{
			SndInf snd = new SndInf();
			if (itemModel.IsBuzzer)
			{
				// Bit 0 enables the buzzer and bit 1 marks it as sustained. _beeps is Duration
				// times ten, so a Duration of 3 gives 30.
				snd._flag |= 1;
				snd._flag |= (ushort)(itemModel.IsSustain ? 2 : 0);
				snd._beeps = (ushort)(itemModel.Duration * 10);
			}
			// Audio is attached only when IsSong is set. Looping then sets bit 1 of the audio
			// flag.
			if (!itemModel.IsSong)
				return snd;
			snd.aud = buildContext.Services.AudioLibraryService().GetAudioInf(itemModel.AudioFileId);
			if (itemModel.IsLoop)
				BitHelper.SetBitOn(ref snd.aud._flag, 1);
			return snd;
		}
	}
}
