/*
 * Converts an alert-and-event display model into the serializable sections the runtime reads:
 * highlight colour, scrolling or marquee motion, date and time format, the visible event rows, the
 * alarm-state texts, and per-language title and list fonts. Each public method is an extension on
 * object that casts its source to AlertAndEventNormalModel, and its context to BuildContext where
 * it takes one, so a wrong type throws InvalidCastException. Colours pass through ColorHelper with
 * the local device's colour depth and reverse flag. Text lookups go through the context's text,
 * label and language services. The methods share no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using Serialization.Fields;
using Serialization.Sequences;

namespace AlertAndEventHelpers
{
	internal static class AlertAndEventMapper
	{
		/// <summary>
		/// Marquee models get an empty ColorSettings. Every other category gets both flags set to 1
		/// and the highlight colour converted for the local device.
		/// </summary>
		public static ColorSettings BuildHighlightStyle(this object source, object context)
		{
			AlertAndEventNormalModel model = (AlertAndEventNormalModel)source;
			if (model.AlarmCategory == AlarmCategory.Marquee)
			{
				return new ColorSettings();
			}
			ILocalDevice device = ((BuildContext)context).Services.DeviceService.GetLocalDevice();
			return new ColorSettings()
			{
				FirstFlag = 1,
				SecondFlag = 1,
				Color = ColorHelper.ToColor(model.HighlightColor, device.ColorBits, device.ReverseColor)
			};
		}

		public static SequenceSection BuildMarqueeStyle(this object source)
		{
			AlertAndEventNormalModel model = (AlertAndEventNormalModel)source;
			// Returns null when there is nothing to move: no overflow action and not a marquee.
			if (model.ContentOverflowAction == ContentOverflowActions.None && model.AlarmCategory != AlarmCategory.Marquee)
			{
				return null;
			}
			SequenceSection section = new SequenceSection();
			// Non-marquee models with an overflow action store scroll step and speed, and leave
			// the direction value alone.
			if (model.AlarmCategory != AlarmCategory.Marquee)
			{
				section.FirstValue = Convert.ToUInt32(model.ContentOverflowScrollStep);
				section.SecondValue = Convert.ToUInt32(model.ContentOverflowScrollSpeed);
				return section;
			}
			// For a marquee, a direction code from 0 to 3 is ORed into ThirdValue. An unknown mode
			// throws instead of writing a default.
			switch (model.MarqueeMode)
			{
			case MarqueeMode.Left:
				section.ThirdValue |= 0u;
				break;
			case MarqueeMode.Right:
				section.ThirdValue |= 1u;
				break;
			case MarqueeMode.Up:
				section.ThirdValue |= 2u;
				break;
			case MarqueeMode.Down:
				section.ThirdValue |= 3u;
				break;
			default:
				throw new InvalidOperationException("移动方式异常:" + model.MarqueeMode);
			}
			// Convert.ToUInt32 throws OverflowException if step or speed is negative.
			section.FirstValue = Convert.ToUInt32(model.MarqueeMoveStep);
			section.SecondValue = Convert.ToUInt32(model.MarqueeMoveSpeed);
			return section;
		}

		/// <summary>
		/// Packs date and time order into one flag value and sets the separator. Any enum value not
		/// listed throws InvalidOperationException.
		/// </summary>
		public static DateTimeText BuildDateTimeText(this object source)
		{
			AlertAndEventNormalModel model = (AlertAndEventNormalModel)source;
			DateTimeText text = new DateTimeText();
			switch (model.DateFormat)
			{
			case DateFormat.YearMonthDay:
				text.FormatFlags |= 1u;
				break;
			case DateFormat.MonthDayYear:
				text.FormatFlags |= 2u;
				break;
			case DateFormat.DayMonthYear:
				text.FormatFlags |= 3u;
				break;
			default:
				throw new InvalidOperationException("日期格式类型异常:" + model.DateFormat);
			}
			switch (model.TimeFormat)
			{
			case TimeFormat.HourMinuteSecond:
				text.FormatFlags |= 16u;
				break;
			case TimeFormat.HourMinute:
				text.FormatFlags |= 32u;
				break;
			case TimeFormat.MinuteSecond:
				text.FormatFlags |= 48u;
				break;
			default:
				throw new InvalidOperationException("时间格式类型异常:" + model.TimeFormat);
			}
			switch (model.DateSeparator)
			{
			case DateSeparator.Slash:
				text.Separator = 47;
				break;
			case DateSeparator.Dash:
				text.Separator = 45;
				break;
			case DateSeparator.Dot:
				text.Separator = 46;
				break;
			default:
				throw new InvalidOperationException("分隔符类型异常:" + model.DateSeparator);
			}
			text.Reserved = 0;
			return text;
		}

		/// <summary>
		/// Adds only rows whose IsVisible is true, in the order GetCurrentEventItems returns them.
		/// Label and language-independence settings come from the model.
		/// </summary>
		public static EventItemList BuildEventItems(this object source, object context)
		{
			AlertAndEventNormalModel model = (AlertAndEventNormalModel)source;
			EventItemList items = new EventItemList();
			foreach (AlertAndEventItemModel item in model.GetCurrentEventItems().Where(t => t.IsVisible))
			{
				items.GetItems().Add(EventItemFactory.Create(item, context, true, model.UseLabel, model.IsLanguageIndependent));
			}
			return items;
		}

		/// <summary>
		/// The four alarm-text builders differ only in which event type they search for and which
		/// colour, label texts and text id they pass on. Each uses the first matching item, or null
		/// when no item matches.
		/// </summary>
		public static TextItem BuildFirstVisibleAlarmText(this object source, object context)
		{
			AlertAndEventNormalModel model = (AlertAndEventNormalModel)source;
			return CreateTextItem(model.GetCurrentEventItems().FirstOrDefault(t => t.AlertAndEventType == AlertAndEventTypes.AlarmTriggerState), model.UseLabel, model.AlarmStateTriggerColor, model.AlarmStateTriggerText, model.AlarmStateTriggerTextId, (BuildContext)context);
		}

		public static TextItem BuildAlarmStateConfirmText(this object source, object context)
		{
			AlertAndEventNormalModel model = (AlertAndEventNormalModel)source;
			return CreateTextItem(model.GetCurrentEventItems().FirstOrDefault(t => t.AlertAndEventType == AlertAndEventTypes.AlarmConfirmState), model.UseLabel, model.AlarmStateConfirmColor, model.AlarmStateConfirmText, model.AlarmStateConfirmTextId, (BuildContext)context);
		}

		public static TextItem BuildAlarmToConfirmText(this object source, object context)
		{
			AlertAndEventNormalModel model = (AlertAndEventNormalModel)source;
			return CreateTextItem(model.GetCurrentEventItems().FirstOrDefault(t => t.AlertAndEventType == AlertAndEventTypes.AlarmConfirmState), model.UseLabel, model.AlarmToConfirmColor, model.AlarmToConfirmText, model.AlarmToConfirmTextId, (BuildContext)context);
		}

		public static TextItem BuildAlarmStateResumeText(this object source, object context)
		{
			AlertAndEventNormalModel model = (AlertAndEventNormalModel)source;
			return CreateTextItem(model.GetCurrentEventItems().FirstOrDefault(t => t.AlertAndEventType == AlertAndEventTypes.AlarmTriggerState), model.UseLabel, model.AlarmStateResumeColor, model.AlarmStateResumeText, model.AlarmStateResumeTextId, (BuildContext)context);
		}

		/// <summary>
		/// Uses the same converted colour for both colour fields, so those fields are filled even
		/// when no text is set.
		/// </summary>
		private static TextItem CreateTextItem(AlertAndEventItemModel item, bool useLabel, string color, IDictionary<int, string> labelTexts, Guid textId, BuildContext context)
		{
			ILocalDevice device = context.Services.DeviceService.GetLocalDevice();
			TextItem textItem = new TextItem()
			{
				Colors = new FieldSection()
				{
					FirstField = 1u,
					ThirdField = ColorHelper.ToColor(color, device.ColorBits, device.ReverseColor),
					SecondField = ColorHelper.ToColor(color, device.ColorBits, device.ReverseColor)
				}
			};
			// Text stays unset when there is no matching item or it is hidden. With useLabel, the
			// text id comes from the label texts through the label and language services;
			// otherwise the fixed textId is used.
			if (item != null && item.IsVisible)
			{
				textItem.Text = useLabel
					? context.Services.TextService.GetTStr(LabelTextHelper.GetLabelTextId(labelTexts, context.Services.LabelService, context.Services.LanguageConfigService))
					: context.Services.TextService.GetTStr(textId);
			}
			return textItem;
		}

		/// <summary>
		/// Adds exactly one title font and one list font per configured language, in language
		/// order, so both lists stay index-aligned with the languages.
		/// </summary>
		public static void ApplyFontsToLanguages(this object source, object target, object buildContext)
		{
			AlertAndEventNormalModel model = (AlertAndEventNormalModel)source;
			FontItemList fonts = (FontItemList)target;
			BuildContext context = (BuildContext)buildContext;
			IReadonlyLanguageConfigService languageService = (IReadonlyLanguageConfigService)context.Services.LanguageConfigService;
			// Language id 1 serves as the default. First throws if no language has that id.
			IReadonlyLanguageConfigItem defaultLanguage = languageService.Languages.First(t => t.Id == 1);
			foreach (IReadonlyLanguageConfigItem language in languageService.Languages)
			{
				// A hidden title still needs a placeholder entry to keep the alignment.
				if (!model.ShowCurrentTitle())
				{
					fonts.GetTitleFonts().Add(new DefaultFontInfo());
				}
				else if (model.IsLanguageIndependent)
				{
					FontModel titleFont = model.TitleFont.ContainsKey(1) ? model.TitleFont[1] : null;
					AddFontItem(model, fonts, context, titleFont ?? defaultLanguage.Font);
				}
				else
				{
					FontModel titleFont = model.TitleFont.ContainsKey(language.Id) ? model.TitleFont[language.Id] : null;
					AddFontItem(model, fonts, context, titleFont ?? language.Font);
				}
				// When the list font mirrors a shown title, AddFontItem has already added the list
				// entry. Going on here would add a second one. A hidden title falls through so the
				// list still gets its own font.
				if (model.IsListFontSameAsTitle && model.ShowCurrentTitle())
				{
					continue;
				}
				if (model.IsLanguageIndependent)
				{
					FontModel listFont = model.ListFont.ContainsKey(1) ? model.ListFont[1] : null;
					fonts.GetListFonts().Add(listFont == null ? FontFactory.Create(defaultLanguage.Font, context) : FontFactory.Create(listFont, context));
				}
				else
				{
					FontModel listFont = model.ListFont.ContainsKey(language.Id) ? model.ListFont[language.Id] : null;
					fonts.GetListFonts().Add(listFont == null ? FontFactory.Create(language.Font, context) : FontFactory.Create(listFont, context));
				}
			}
		}

		/// <summary>
		/// Always adds the title font. Adds the same font to the list only when the list mirrors
		/// the title.
		/// </summary>
		private static void AddFontItem(AlertAndEventNormalModel model, FontItemList fonts, BuildContext context, IReadonlyFont font)
		{
			fonts.GetTitleFonts().Add(FontFactory.Create(font, context));
			if (model.IsListFontSameAsTitle)
			{
				fonts.GetListFonts().Add(FontFactory.Create(font, context));
			}
		}
	}
}
