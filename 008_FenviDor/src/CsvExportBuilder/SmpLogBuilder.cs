/*
 * Converts a data sample model into an SmpLog record for the build output. The caller passes the
 * model and build context as plain objects, which are cast to DataSampleModel and IBuildContext.
 * BuildSmpLog sets the flags, sample timing or trigger, and the optional pause, clear and window
 * settings. It then builds the history store and, when history is saved as CSV, a time format and
 * a column title table. Last, it adds one channel entry per configured channel, taking either the
 * serial or the non-serial channel list. The private helpers turn addresses into Var values and
 * column names into text library entries with the same text in every language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AddressCompiler;
using BuildContexts;
using DataFormatting;
using DataSampleChannels;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Configurations.DataSample;
using HistoryDataStore;
using LocalizationTables;
using TriggerConditionCompiler;

namespace CsvExportBuilder
{
	static class SmpLogBuilder
	{
		/// <summary>
		/// Only buildContext is null-checked; dataSample is cast directly, so an object that is not
		/// a DataSampleModel makes the cast throw.
		/// </summary>
		public static SmpLog BuildSmpLog (this object dataSample, uint id, object buildContext) {
			if (buildContext == null)
				throw new ArgumentNullException ("buildContext");

			var model = (DataSampleModel) dataSample;
			var context = (IBuildContext) buildContext;

			// The channel table is created first because both channel loops below append to its
			// References.
			SmpLog log = new SmpLog { _chs = new TChBkInfOffsTab () };
			ApplySmpLogFlags (model, log);
			log._id = id;
			ApplySampleTiming (model, context, log);

			// UnSave history sets the count from MaxMemory, and the CSV block below is skipped for
			// that target.
			var property = model.PropertyInfo;
			var history = property.HistoryDataSaveInfo;
			if (history.Target == HistoryDataSaveTarget.UnSave)
				log._cnt = (uint) history.MaxMemory;
			if (property.IsValidOnOpenWindow)
				log._winId = context.Services.WindowManager ().GetWindowBuildId (property.EffectiveWindowsId);
			if (property.IsPauseControl)
				log._pause = CreateVar (property.PauseAddress, context);
			if (property.IsClearControl)
				log._clear = CreateVar (property.ClearAddress, context);
			// The store must exist before the CSV block, which writes its flag and csvSet fields.
			log._store = StoreBuilder.BuildHistoryStore (history, context, false);

			List<CSVHeaderFormatModel> headers = new List<CSVHeaderFormatModel> ();
			var headerInfo = property.CSVVHeaderFormatInfos;
			// With a custom header, entries with an empty Id describe the time columns and the
			// rest map to channels. Otherwise fixed DATE, TIME and CH0, CH1, … titles are
			// generated.
			if (history != null && history.Target != HistoryDataSaveTarget.UnSave && history.IsSaveAsCsv && headerInfo != null) {
				if (headerInfo.UseCsvCustomizeHeader) {
					List<CSVHeaderFormatModel> formats = headerInfo.CSVHeaderFormatMode1;
					// Headers are later matched to channels by position, so the n-th header with a
					// non-empty Id goes to the n-th channel.
					headers = formats.Where (h => h.Id != Guid.Empty).ToList ();
					BitHelper.SetBitOn (ref log._store._flag, 23);
					TimeFmt timeFormat = CreateTimeFormat (formats.Where (h => h.Id == Guid.Empty).ToList ());
					log._store._csvSet = new CsvFileSet ();
					log._store._csvSet._time = timeFormat;
					log._store._csvSet._title = CreateTitleTable (formats, context);
					BitHelper.SetBitOn (ref log._store._csvSet._flag, 0);
				} else {
					// The default time format sets the same flag bits as CreateTimeFormat gives
					// for a list holding both the date and time header types.
					TimeFmt timeFormat = new TimeFmt ();
					timeFormat._flag |= 3u;
					timeFormat._flag |= 16u;
					timeFormat._sepChar = 47;
					timeFormat._res = 0;
					log._store._csvSet = new CsvFileSet ();
					log._store._csvSet._time = timeFormat;
					BitHelper.SetBitOn (ref log._store._flag, 23);

					CsvFileOffsTab titles = new CsvFileOffsTab ();
					titles.References.Add (CreateText (context, "DATE"));
					titles.References.Add (CreateText (context, "TIME"));
					// Title count follows the active channel list, for example three serial
					// channels give DATE, TIME, CH0, CH1, CH2.
					if (property.UseSerialAddress) {
						var settings = model.ChannelConfigInfo;
						for (int channel = 0; channel < settings.ChannelInfos.Count; channel++)
							titles.References.Add (CreateText (context, string.Format ("CH{0}", channel)));
					} else {
						var nonSerial = model.NonSerialInfo;
						for (int channel = 0; channel < nonSerial.ChannelInfos.Count; channel++)
							titles.References.Add (CreateText (context, string.Format ("CH{0}", channel)));
					}
					log._store._csvSet._title = titles;
					BitHelper.SetBitOn (ref log._store._csvSet._flag, 0);
				}
			}

			if (property.UseSerialAddress) {
				int headerIndex = 0;
				foreach (DataSampleChannelModel channel in model.ChannelConfigInfo.ChannelInfos) {
					CSVHeaderFormatModel header = null;
					if (headers.Count > 0)
						header = headers[headerIndex];
					log._chs.References.Add (ChannelInfoBuilder.BuildChannelInfo (channel, context, header));
					headerIndex++;
				}
				var services = context.Services;
				// Only serial mode compiles NewStartingAddress into Smp; non-serial mode instead
				// sets bit 1 of the log flag.
				Var sample = RegisterCompiler.tLFZMMXjVV (property.NewStartingAddress, services.RegisterTableService (), services.HmiProjectService (), services.AddressLabelService (), services.DeviceTagLibraryService (), services.SessionCache (), false);
				BitHelper.SetBits (ref sample._flag, 12, 4, 0u);
				log.Smp = sample;
			} else {
				BitHelper.SetBitOn (ref log._flag, 1);
				int headerIndex = 0;
				foreach (DataSampleChannelNonSerialItemModel channel in model.NonSerialInfo.ChannelInfos) {
					CSVHeaderFormatModel header = null;
					if (headers.Count > 0)
						header = headers[headerIndex];
					log._chs.References.Add (BuildContextFormatter.BuildChannelInfo (channel, context, header));
					headerIndex++;
				}
			}

			// Bit 23 is set here whenever the custom header is on, even if the CSV block above was
			// skipped.
			if (headerInfo != null && headerInfo.UseCsvCustomizeHeader)
				BitHelper.SetBitOn (ref log._store._flag, 23);
			return log;
		}

		/// <summary>
		/// EachPipeNum is shifted into bits 8 and up, for example a value of 3 ORs 768 into the
		/// flag.
		/// </summary>
		private static void ApplySmpLogFlags (DataSampleModel model, SmpLog log) {
			var property = model.PropertyInfo;
			var history = property.HistoryDataSaveInfo;
			if (history.Target == HistoryDataSaveTarget.UnSave && history.IsAutoSuspend)
				log._flag |= 1u;
			if (property.IsValidOnOpenWindow)
				log._flag |= 64u;
			if (property.UseSerialAddress)
				log._flag |= (uint) (model.ChannelConfigInfo.EachPipeNum << 8);
			else
				log._flag |= (uint) (model.NonSerialInfo.EachPipeNum << 8);
		}

		/// <summary>
		/// Seconds are multiplied by 10, so a 2 second cycle stores 20, while milliseconds are
		/// stored unchanged. Any other unit or mode leaves _time as it was.
		/// </summary>
		private static void ApplySampleTiming (DataSampleModel model, IBuildContext context, SmpLog log) {
			var property = model.PropertyInfo;
			switch (property.DataSampleMode) {
			case DataSampleMode.Cycle:
				if (property.DataSampleUnit == DataSampleUnit.Second)
					log._time = property.DataSampleCycle * 10u;
				else if (property.DataSampleUnit == DataSampleUnit.Millisecond)
					log._time = property.DataSampleCycle;
				break;
			case DataSampleMode.Trigger:
				log._time = 0u;
				ApplyTriggerCondition (model, context, log);
				break;
			}
		}

		/// <summary>
		/// Only Bit and Word conditions produce a trigger, and each uses its matching smart
		/// address. Any other condition leaves _trig unset.
		/// </summary>
		private static void ApplyTriggerCondition (DataSampleModel model, IBuildContext context, SmpLog log) {
			var property = model.PropertyInfo;
			var trigger = property.TriggerConditionInfo;
			switch (trigger.Condition) {
			case AddressType.Bit:
				log._trig = TriggerConditionBuilder.BuildTriggerCondition (trigger, property.BitSmartAddress, context);
				break;
			case AddressType.Word:
				log._trig = TriggerConditionBuilder.BuildTriggerCondition (trigger, property.WordSmartAddress, context);
				break;
			}
		}

		private static Var CreateVar (object address, IBuildContext context) {
			var services = context.Services;
			return RegisterCompiler.BuildAddressValue (address, services.RegisterTableService (), services.HmiProjectService (), services.AddressLabelService (), services.DeviceTagLibraryService (), services.SessionCache ());
		}

		/// <summary>
		/// The loop stops at the first time header, so with the order time, date only 16 is set. A
		/// date header must come before the time header to add 3.
		/// </summary>
		private static TimeFmt CreateTimeFormat (List<CSVHeaderFormatModel> headers) {
			TimeFmt format = new TimeFmt ();
			foreach (CSVHeaderFormatModel header in headers) {
				if (header.DataType == "yyyy/mm/dd")
					format._flag |= 3u;
				if (header.DataType == "hh:mm:ss") {
					format._flag |= 16u;
					break;
				}
			}
			format._sepChar = 47;
			format._res = 0;
			return format;
		}

		/// <summary>
		/// Every passed header, including the time entries with an empty Id, becomes a title column
		/// in list order.
		/// </summary>
		private static CsvFileOffsTab CreateTitleTable (List<CSVHeaderFormatModel> headers, IBuildContext context) {
			CsvFileOffsTab table = new CsvFileOffsTab ();
			foreach (CSVHeaderFormatModel header in headers)
				table.References.Add (CreateText (context, header.ColumnName));
			return table;
		}

		/// <summary>
		/// The same text is stored under each language Id. Dictionary.Add throws if two languages
		/// share an Id.
		/// </summary>
		private static TStr CreateText (IBuildContext context, string text) {
			var services = context.Services;
			Dictionary<int, string> texts = new Dictionary<int, string> ();
			foreach (IReadonlyLanguageConfigItem language in services.LanguageService ().Languages)
				texts.Add (language.Id, text);
			return services.TextLibraryService ().GetTStr (LocalizationTableBuilder.ToTextLibItem(texts, services.TextLibraryContext (), services.LanguageService ()));
		}
	}
}
