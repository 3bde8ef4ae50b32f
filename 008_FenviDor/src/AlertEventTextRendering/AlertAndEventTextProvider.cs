/*
 * Gathers every text an alert-and-event chart part may draw, each paired with its font, as
 * FontText values. BuildItemTexts walks the visible current event items and adds each item's title
 * texts, then its list texts. A language-independent part uses only language 1; otherwise every
 * language from the build context's language service is used. Texts come from labels, the text
 * library or string tables, and null or empty strings are dropped. Whole string tables are read
 * once per table and language, then kept in the static TextCache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BuildContexts;
using DeviceHosting;
using Torvoto;
using FenviDor.DAL;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.TextLibrary;
using pFBDWqV1LE9ptoU2qVn;
using TextRendering;
using xkOybG3OMjZMubZtaQ;
using ConfiguredAlertAndEventItem = FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModel;

namespace AlertEventTextRendering
{
  internal class AlertAndEventTextProvider : ChartPartBase
  {
    /// <summary>
    /// Shared by all instances for the life of the process, and no entry is removed here. The key
    /// is the table name, "+" and the language number, so table "Alarms" in language 2 gives
    /// "Alarms+2". The value is all non-empty LanguageText values of that table joined together, or
    /// null when there were none.
    /// </summary>
    public static Dictionary<string, string> TextCache = new Dictionary<string, string>();

    /// <summary>
    /// Returns a flat list that is empty when no item is visible. For each item, its title texts
    /// come before its list texts, and items keep the order GetCurrentEventItems gives them.
    /// </summary>
    public override IEnumerable<FontText> BuildItemTexts(IGraphicModel model, BuildContext buildContext)
    {
      var info = GraphicModelAccessor.nSHhJfO9XG<AlertAndEventModel>(model);
      var list = new List<FontText>();
      using (var enumerator = info.NormalInfo.GetCurrentEventItems().Where(eventItem => eventItem.IsVisible).GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          var item = enumerator.Current;
          // The language choice is made for the whole part, not for each item.
          if (info.NormalInfo.IsLanguageIndependent)
          {
            list.AddRange(GetIndependentTitleTexts(buildContext, info, item));
            list.AddRange(GetIndependentListTexts(buildContext, item, info));
          }
          else
          {
            list.AddRange(GetTitleTexts(buildContext, info, item));
            list.AddRange(GetListTexts(buildContext, item, info));
          }
        }
      }
      return list;
    }

    /// <summary>
    /// Yields at most one text, for language 1. The title font for key 1 is used if present, else
    /// the font of the language whose Id is 1. First throws when no language has Id 1, even when a
    /// title font exists.
    /// </summary>
    private static IEnumerable<FontText> GetIndependentTitleTexts(object buildContext, object info, object item)
    {
      var normalInfo = ((AlertAndEventModel)info).NormalInfo;
      if (!normalInfo.ShowCurrentTitle())
      {
        yield break;
      }
      var firstLanguage = ((BuildContext)buildContext).Services.GetLanguageServiceInstance().Languages.First(t => t.Id == 1);
      if (normalInfo.TitleFont.ContainsKey(1))
      {
        var font = normalInfo.TitleFont[1];
        var status = GetItemTitleText(item, buildContext, font);
        if (!StringExtension.IsNullOrEmpty(status))
        {
          yield return new FontText(font, status);
        }
      }
      else
      {
        var status = GetItemTitleText(item, buildContext, firstLanguage.Font);
        if (!StringExtension.IsNullOrEmpty(status))
        {
          yield return new FontText((IReadonlyFont)firstLanguage.Font, status);
        }
      }
    }

    /// <summary>
    /// Without UseLabel, the text library entry TitleDescriptionId is read with status 0 for
    /// language 1. With UseLabel, the label entry for language 1 is used, or null if it is absent.
    /// </summary>
    private static string GetItemTitleText(object item, object buildContext, object font)
    {
      if (!((AlertAndEventItemModel)item).UseLabel)
      {
        return GetLibraryText(buildContext, 1, 0, ((AlertAndEventItemModel)item).TitleDescriptionId);
      }
      return GetValueOrNull(((AlertAndEventItemModel)item).TitleDescription, 1);
    }

    /// <summary>
    /// Same font rule as the title: the list font for key 1, else the font of language 1.
    /// </summary>
    private static IEnumerable<FontText> GetIndependentListTexts(object buildContext, object item, object info)
    {
      var list = new List<FontText>();
      var dictionary = GetListFonts(info);
      var firstLanguage = ((BuildContext)buildContext).Services.GetLanguageServiceInstance().Languages.First(t => t.Id == 1);
      list.AddRange(dictionary.ContainsKey(1) ? GetLanguageListTexts(buildContext, item, info, dictionary[1], 1) : GetLanguageListTexts(buildContext, item, info, firstLanguage.Font, 1));
      return list;
    }

    /// <summary>
    /// Yields at most one title text per language, in the language service's order. A language with
    /// no title font of its own falls back to that language's font.
    /// </summary>
    private static IEnumerable<FontText> GetTitleTexts(object buildContext, object info, object item)
    {
      var normalInfo = ((AlertAndEventModel)info).NormalInfo;
      if (!normalInfo.ShowCurrentTitle())
      {
        yield break;
      }
      foreach (var language in ((BuildContext)buildContext).Services.GetLanguageServiceInstance().Languages)
      {
        if (normalInfo.TitleFont.ContainsKey(language.Id))
        {
          var font = normalInfo.TitleFont[language.Id];
          var status = GetItemTextForLanguage(item, buildContext, language.Id);
          if (!StringExtension.IsNullOrEmpty(status))
          {
            yield return new FontText(font, status);
          }
        }
        else
        {
          var status = GetItemTextForLanguage(item, buildContext, language.Id);
          if (!StringExtension.IsNullOrEmpty(status))
          {
            yield return new FontText((IReadonlyFont)language.Font, status);
          }
        }
      }
    }

    /// <summary>
    /// Applies the same per-language font fallback to list fonts. The list texts of all languages
    /// are joined in language order.
    /// </summary>
    private static IEnumerable<FontText> GetListTexts(object buildContext, object item, object info)
    {
      var list = new List<FontText>();
      var dictionary = GetListFonts(info);
      foreach (var language in ((BuildContext)buildContext).Services.GetLanguageServiceInstance().Languages)
      {
        var dictToUse = dictionary.ContainsKey(language.Id) ? dictionary[language.Id] : null;
        list.AddRange(dictToUse != null ? GetLanguageListTexts(buildContext, item, info, dictToUse, language.Id) : GetLanguageListTexts(buildContext, item, info, language.Font, language.Id));
      }
      return list;
    }

    /// <summary>
    /// IntegerList items resolve the configured items in the part's group range. HistList,
    /// UserEventList and FightItemList resolve the alarm state texts. Any other type yields one
    /// text holding the fixed set of digits, hex letters and symbols in the given font.
    /// </summary>
    private static IEnumerable<FontText> GetLanguageListTexts(object buildContext, object item, object info, object font, int languageSn)
    {
      var beginGroup = ((AlertAndEventModel)info).NormalInfo.DisplayGroupBegin;
      var endGroup = ((AlertAndEventModel)info).NormalInfo.DisplayGroupEnd;
      switch (((AlertAndEventItemModel)item).AlertAndEventType)
      {
        case AlertAndEventTypes.IntegerList:
          return GetGroupItemTexts(buildContext, beginGroup, endGroup, font, languageSn, ((AlertAndEventModel)info).NormalInfo.IsLanguageIndependent);
        case AlertAndEventTypes.HistList:
        case AlertAndEventTypes.UserEventList:
        case AlertAndEventTypes.FightItemList:
          return GetStateTexts(buildContext, info, font, languageSn, ((AlertAndEventModel)info).NormalInfo.IsLanguageIndependent);
        default:
          return new[]
          {
            new FontText((IReadonlyFont)font, "0123456789ABCDEFabcdef+.-:/*%")
          };
      }
    }

    /// <summary>
    /// Title fonts are reused only when the title is shown and IsListFontSameAsTitle is set. A
    /// hidden title with the flag set still returns ListFont.
    /// </summary>
    private static IDictionary<int, FontModel> GetListFonts(object info)
    {
      if (!((AlertAndEventModel)info).NormalInfo.ShowCurrentTitle() || !((AlertAndEventModel)info).NormalInfo.IsListFontSameAsTitle)
      {
        return ((AlertAndEventModel)info).NormalInfo.ListFont;
      }
      return ((AlertAndEventModel)info).NormalInfo.TitleFont;
    }

    /// <summary>
    /// A language-independent part always reads language 1, whatever languageSn is. Null or empty
    /// state texts are filtered out.
    /// </summary>
    private static IEnumerable<FontText> GetStateTexts(
      object buildContext,
      object info,
      object fontObject,
      int languageSn,
      bool isLanguageIndependent)
    {
      var font = (IReadonlyFont)fontObject;
      if (!isLanguageIndependent)
        return GetAlarmStateTexts(info, buildContext, languageSn).Where(t => !string.IsNullOrEmpty(t)).Select(status => new FontText(font, status));
      return GetAlarmStateTexts(info, buildContext, 1).Where(t => !string.IsNullOrEmpty(t)).Select(status => new FontText(font, status));
    }

    /// <summary>
    /// Keeps project items whose GroupSerialId lies in the inclusive range. Begin 2 and end 4 pick
    /// groups 2, 3 and 4, and a begin above end picks none. Language 1 is used when either the item
    /// or the part is language independent. Each lookup passes the item's own TextItemStatusID as
    /// the status.
    /// </summary>
    private static IEnumerable<FontText> GetGroupItemTexts(object buildContextObject, int beginGroup, int endGroup, object fontObject, int languageSn, bool isLanguageIndependent)
    {
      var buildContext = (BuildContext)buildContextObject;
      var font = (IReadonlyFont)fontObject;
      return buildContext.Services.GetProjectSettings().zJvhisAATa.AlertAndEventItems
        .Where(t => t.GroupSerialId >= beginGroup && t.GroupSerialId <= endGroup)
        .Select(hmiItem => hmiItem.IsLanguageIndependent | isLanguageIndependent
          ? ResolveItemString(hmiItem, buildContext, 1, hmiItem.TextItemStatusID)
          : ResolveItemString(hmiItem, buildContext, languageSn, hmiItem.TextItemStatusID))
        .Where(itemStrings => !string.IsNullOrEmpty(itemStrings))
        .Select(itemStrings => new FontText(font, itemStrings));
    }

    /// <summary>
    /// Same rule as GetItemTitleText, but for the given language.
    /// </summary>
    private static string GetItemTextForLanguage(object item, object buildContext, int languageSn)
    {
      if (!((AlertAndEventItemModel)item).UseLabel)
      {
        return GetLibraryText(buildContext, languageSn, 0, ((AlertAndEventItemModel)item).TitleDescriptionId);
      }
      return GetValueOrNull(((AlertAndEventItemModel)item).TitleDescription, languageSn);
    }

    /// <summary>
    /// A missing language gives null, which callers treat as empty and drop.
    /// </summary>
    private static string GetValueOrNull(IDictionary<int, string> texts, int languageSn)
    {
      if (!texts.ContainsKey(languageSn))
      {
        return null;
      }
      return texts[languageSn];
    }

    /// <summary>
    /// Picks the source by UsingType. A type other than the three handled here returns null.
    /// </summary>
    private static string ResolveItemString(object itemObject, object buildContext, int languageSn, int status)
    {
      var item = (ConfiguredAlertAndEventItem)itemObject;
      string result = null;
      switch (item.UsingType)
      {
        case TextUsingType.StringTable:
          // A constant string id reads one entry for that id and language, and it is not cached.
          if (item.StringIdType == VariableType.Constant)
          {
            result = (string)StringTableDAL.GetStringTableContentDetail(item.SelectedStringTableName, item.SelectedStringId, languageSn);
            break;
          }
          // A variable string id uses the whole table's text, keyed per table and language.
          var key = item.SelectedStringTableName + "+" + languageSn.ToString();
          // Only the first lookup of a table and language pair loads rows and returns their text.
          // Later lookups of the same pair return the cached text, so the rows are read once per
          // pair while the cache lives.
          if (!TextCache.TryGetValue(key, out result))
          {
            var table = (DataTable)StringTableDAL.GetStringTableContentByTableNameAndLanguageSN(item.SelectedStringTableName, languageSn);
            if (table != null)
            {
              foreach (DataRow row in table.Rows)
              {
                // Rows with a null or empty LanguageText add nothing. The rest are concatenated
                // without a separator, so rows "On" and "Off" give "OnOff".
                var value = row["LanguageText"];
                var languageText = value != null ? value.ToString() : null;
                if (!string.IsNullOrEmpty(languageText))
                {
                  result = result + languageText;
                }
              }
            }
            // The result is stored even when the table was null or gave no text, so that pair is
            // not queried again.
            TextCache.Add(key, result);
          }
          break;
        case TextUsingType.TextLibrary:
          result = GetLibraryText(buildContext, languageSn, status, item.TextItemID);
          break;
        case TextUsingType.Label:
          result = GetLabelText(item, languageSn);
          break;
      }
      return result;
    }

    /// <summary>
    /// Returns the value of the first entry whose Key matches the language, or null when none
    /// matches.
    /// </summary>
    private static string GetLabelText(object item, int languageSn)
    {
      var lableText = ((ConfiguredAlertAndEventItem)item).LableTextCollection.FirstOrDefault(t => t.Key == languageSn);
      if (lableText == null)
        return null;
      return (string)lableText.Value;
    }

    /// <summary>
    /// The build context's services must be a StudioServiceContainer, or the cast throws. The text
    /// is looked up by id, status and language.
    /// </summary>
    private static string GetLibraryText(object buildContext, int languageSn, int status, Guid textId)
    {
      return (string)TextLibraryExtensions.TryGetText((IReadonlyTextLibraryService)((StudioServiceContainer)((BuildContext)buildContext).Services).GetTextLibService(), textId, status, languageSn);
    }

    /// <summary>
    /// Yields up to four strings in a fixed order: trigger, resume, confirm and to-confirm. Each
    /// pair appears only when its status is enabled. Label mode reads the per-language
    /// dictionaries; otherwise the text library is read with status 0. Null results are passed on
    /// for the caller to drop.
    /// </summary>
    private static IEnumerable<string> GetAlarmStateTexts(object info, object buildContext, int languageSn)
    {
      var normalInfo = ((AlertAndEventModel)info).NormalInfo;
      if (normalInfo.UseLabel)
      {
        if (normalInfo.IsTriggertatusEnabled())
        {
          yield return GetValueOrNull(normalInfo.AlarmStateTriggerText, languageSn);
          yield return GetValueOrNull(normalInfo.AlarmStateResumeText, languageSn);
        }
        if (normalInfo.IsConfirmStatusEnabled())
        {
          yield return GetValueOrNull(normalInfo.AlarmStateConfirmText, languageSn);
          yield return GetValueOrNull(normalInfo.AlarmToConfirmText, languageSn);
        }
      }
      else
      {
        if (normalInfo.IsTriggertatusEnabled())
        {
          yield return GetLibraryText(buildContext, languageSn, 0, normalInfo.AlarmStateTriggerTextId);
          yield return GetLibraryText(buildContext, languageSn, 0, normalInfo.AlarmStateResumeTextId);
        }
        if (normalInfo.IsConfirmStatusEnabled())
        {
          yield return GetLibraryText(buildContext, languageSn, 0, normalInfo.AlarmStateConfirmTextId);
          yield return GetLibraryText(buildContext, languageSn, 0, normalInfo.AlarmToConfirmTextId);
        }
      }
    }
  }
}
