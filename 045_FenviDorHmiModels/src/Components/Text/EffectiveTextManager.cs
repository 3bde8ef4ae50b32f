/*
 * Turns a text model into per-language ReadonlyText objects and measures them. The public getters
 * validate their arguments, pick the language configuration and hand off to GetReadonlyTextCore.
 * That method finds the model item for the language, obtains the text from a string table, the
 * text library or the item itself, and chooses font, alignment and margin. The size helpers run
 * those texts through TextUtils.GetTextSize and take the largest width and the largest height
 * independently, so the result can combine the widest text from one language with the tallest from
 * another.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.TextLibrary;
using FenviDor.DAL;

namespace FenviDor.Hmi.Models.Components.Text
{
  /// <summary>在不同的语言下本文是不同的。IEffectiveTextOwner类实现该操作。</summary>
  public static class EffectiveTextManager
  {
    /// <summary>根据文本模型获得在所有的语言下的本文。</summary>
    /// <param name="textModel">本文模型。不能为null。</param>
    /// <param name="languageConfigurationService">语言配置服务。不能为null。</param>
    /// <param name="textLibraryService">文本库服务。不能为null。</param>
    /// <exception cref="System.ArgumentNullException">如果textModel或languageConfigurationService或textLibraryService为null。</exception>
    /// <returns>包含了所有的本文的列表。</returns>
    public static System.Collections.Generic.IEnumerable<IReadonlyText> GetReadonlyTexts(
      IReadonlyTextModel textModel,
      IReadonlyLanguageConfigService languageConfigurationService,
      IReadonlyTextLibraryService textLibraryService)
    {
      if (textModel == null)
      {
        throw new System.ArgumentNullException("textModel");
      }
      if (languageConfigurationService == null)
      {
        throw new System.ArgumentNullException("languageConfigurationService");
      }
      if (textLibraryService == null)
      {
        throw new System.ArgumentNullException("textLibraryService");
      }
      // Languages are ordered by Id and projected lazily, so nothing is built until the caller
      // enumerates, and each enumeration rebuilds every text.
      return languageConfigurationService.Languages.OrderBy(t => t.Id).Select(
        languageConfigItem => GetReadonlyTextCore(textModel, textLibraryService, languageConfigItem));
    }

    /// <summary>根据文本模型和语言获得一个只读文本对象。</summary>
    /// <param name="textModel">本文模型。不能为null。</param>
    /// <param name="languageId">语言ID。无效的ID要导致InvalidLanguageIdException。</param>
    /// <param name="languageConfigurationService">语言配置服务。不能为null。</param>
    /// <param name="textLibraryService">文本库服务。不能为null。</param>
    /// <exception cref="System.ArgumentNullException">如果textModel或languageConfigurationService或textLibraryService为null。</exception>
    /// <exception cref="System.InvalidOperationException">如果在Languages中不能求到languageId代表的语言。对于IReadonlyLanguageConfigService对象没有此异常存在的可能。</exception>
    /// <returns>一个只读文本对象。</returns>
    public static IReadonlyText GetReadonlyText(
      this IReadonlyTextModel textModel,
      int languageId,
      IReadonlyLanguageConfigService languageConfigurationService,
      IReadonlyTextLibraryService textLibraryService)
    {
      if (textModel == null)
      {
        throw new System.ArgumentNullException("textModel");
      }
      if (languageConfigurationService == null)
      {
        throw new System.ArgumentNullException("languageConfigurationService");
      }
      if (textLibraryService == null)
      {
        throw new System.ArgumentNullException("textLibraryService");
      }
      // The id is checked for validity first and then looked up; a valid id that is missing from
      // Languages gives InvalidOperationException.
      LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");
      var languageConfigItem = languageConfigurationService.Languages.TryGetValue(languageId);
      if (languageConfigItem == null)
      {
        throw new System.InvalidOperationException("Can not find the language config. The id is " + languageId);
      }
      return GetReadonlyTextCore(textModel, textLibraryService, languageConfigItem);
    }

    private static IReadonlyText GetReadonlyTextCore(
        IReadonlyTextModel textModel,
      IReadonlyTextLibraryService textLibraryService,
      IReadonlyLanguageConfigItem languageConfigItem)
    {
      // text stays empty when the model uses a string table but is not a
      // StaticTextWritableTextModelAdapter.
      System.String text = string.Empty;
      IReadonlyTextModelItem item = null;
      IReadonlyFont font;

      // The first item whose LanguageId matches wins. TryGetTextModelItem is consulted only when
      // the scan finds none, and item may still end up null.
      foreach (var readonlyTextModelItemTemp in textModel.Items)
      {
        if (readonlyTextModelItemTemp.LanguageId == languageConfigItem.Id)
        {
          item = readonlyTextModelItemTemp;
          break;
        }
      }

      if (item == null)
      {
        item = textModel.TryGetTextModelItem(languageConfigItem.Id);
      }

      if (textModel.UsingType == TextUsingType.StringTable)
      {
        // Only the adapter carries the string table name and id, so other model types fall through
        // with empty text.
        var staticTextTextModel = textModel as StaticTextWritableTextModelAdapter;

        if (staticTextTextModel != null )
        {
          // A constant StringIdType reads the entry for StringId in this language; any other type
          // reads the table's first entry for the language instead.
          if (staticTextTextModel.StringIdType == VariableType.Constant)
          {
            text = StringTableDAL.GetStringTableContentDetail(staticTextTextModel.StringTableName, staticTextTextModel.StringId, languageConfigItem.Id);
          }
          else
          {
            text = StringTableDAL.GetFirstStringTableContentDetail(staticTextTextModel.StringTableName, languageConfigItem.Id);
          }
        }
      }
      else
      {
        // GetText does not read the trailing arguments (table name, id type, id, address); it
        // handles only the cases that are not string tables.
        text = GetText(textModel.UsingType, textModel.TextLibraryStatusId, textModel.TextLibraryId, languageConfigItem.Id, textLibraryService, item,null, VariableType.Constant, 0, null);
      }

      // The item's font overrides the language's default font; if both are null, the ReadonlyText
      // constructor throws ArgumentNullException.
      font = (item != null ? item.Font : null) ?? languageConfigItem.Font;

      // When the model does not defer to its items, alignment and margin come from the model for
      // every language.
      if (!textModel.UsePositionSettingsOfItem)
      {
        return new ReadonlyText(textModel.TextLibraryStatusId, languageConfigItem.Id, text, font, textModel.HorizontalAlignment, textModel.VerticalAlignment, textModel.Margin);
      }

      if (item != null)
      {
        return new ReadonlyText(textModel.TextLibraryStatusId, languageConfigItem.Id, text, font, item.HorizontalAlignment, item.VerticalAlignment, item.Margin);
      }

      // Fallback when items own the position but none exists for this language: centered both ways
      // with a zero margin.
      return new ReadonlyText(textModel.TextLibraryStatusId, languageConfigItem.Id, text, font, System.Windows.HorizontalAlignment.Center, System.Windows.VerticalAlignment.Center, default(Thickness));
    }

    private static System.String GetText(
      TextUsingType usingType,
      int statusId,
      System.Guid textLibraryId,
      int lanaguageId,
      IReadonlyTextLibraryService textLibraryService,
      IReadonlyTextModelItem textModelItem,
      System.String stringTableName,
      VariableType stringIdType,
      int stringId,
      IWritableAddress stringIdAddress)
    {
      switch (usingType)
      {
        case TextUsingType.TextLib:
          // An empty library id, or a text, status and language combination that is not found,
          // yields an empty string rather than an error.
          if (textLibraryId.IsEmpty())
          {
            return string.Empty;
          }
          var result = textLibraryService.TryGetLanguageTextItem(textLibraryId, statusId, lanaguageId);
          if (result == null)
          {
            return string.Empty;
          }
          return result.Text;
        // None means the text is stored on the language item itself; with no item the text is
        // empty.
        case TextUsingType.None:
          if (textModelItem == null)
          {
            return string.Empty;
          }
          return textModelItem.Text;
        // Tag and StringTable produce no text here, and GetReadonlyTextCore resolves string tables
        // itself without passing StringTable to this method.
        case TextUsingType.Tag:
          return string.Empty;
        case TextUsingType.StringTable:
          return string.Empty;
        default:
          // Any value outside the four handled members throws instead of producing text.
          throw new System.ComponentModel.InvalidEnumArgumentException("usingType", (int)usingType, typeof(TextUsingType));
      }
    }

    public static System.Windows.Size GetMaxTextSize(IReadonlyTextModel textModel, ILanguageConfigurationService languageConfigurationService, ITextLibraryService textLibraryService)
    {
      // Sizes here exclude margins. The list is materialized so the two Max calls do not rebuild
      // the texts, and an empty Languages collection makes Max throw InvalidOperationException.
      var textSizes = GetReadonlyTexts(textModel, languageConfigurationService, textLibraryService).Select(GetTextSize).ToList();
      return new Size(textSizes.Max(t => t.Width), textSizes.Max(t => t.Height));
    }

    public static System.Windows.Size GetMaxTextSizeWithPosition(this IReadonlyTextModel textModel, IReadonlyLanguageConfigService languageConfigurationService, IReadonlyTextLibraryService textLibraryService)
    {
      // Unlike GetMaxTextSize, this adds margins. textSizes is deferred, so each Max call
      // re-enumerates it and builds and measures every text again.
      System.Collections.Generic.IEnumerable<System.Windows.Size> textSizes = GetReadonlyTexts(textModel, languageConfigurationService, textLibraryService).Select(GetTextSizeWithPosition);

      return new Size(
        System.Linq.Enumerable.Max(textSizes, t => t.Width),
        System.Linq.Enumerable.Max(textSizes, t => t.Height));
    }

    /// <summary>得到多个文本模型的最大的文本宽度和高度。</summary>
    /// <param name="textModels">文本模型集合。</param>
    /// <param name="languageConfigurationService">语言配置服务。</param>
    /// <param name="textLibraryService">文本库服务。</param>
    /// <returns>一个宽度和高度。</returns>
    public static System.Windows.Size GetMaxTextSizeWithPosition(this System.Collections.Generic.IEnumerable<IReadonlyTextModel> textModels, IReadonlyLanguageConfigService languageConfigurationService, IReadonlyTextLibraryService textLibraryService)
    {
      // Flattens every language of every model into one sequence; the argument checks on the
      // services run inside GetReadonlyTexts as each model's texts are enumerated.
      System.Collections.Generic.IEnumerable<System.Windows.Size> textSizes = textModels.SelectMany(t => GetReadonlyTexts(t, languageConfigurationService, textLibraryService)).Select(GetTextSizeWithPosition);

      return new Size(
        System.Linq.Enumerable.Max(textSizes, t => t.Width),
        System.Linq.Enumerable.Max(textSizes, t => t.Height));
    }

    /// <summary>得到多个文本模型的最大的文本宽度和高度。</summary>
    /// <param name="textModels">文本模型集合。</param>
    /// <param name="lanaguageId">语言ID。</param>
    /// <param name="languageConfigurationService">语言配置服务。</param>
    /// <param name="textLibraryService">文本库服务。</param>
    /// <returns>一个宽度和高度。</returns>
    public static System.Windows.Size GetMaxTextSizeWithPosition(this System.Collections.Generic.IEnumerable<IReadonlyTextModel> textModels, int lanaguageId, IReadonlyLanguageConfigService languageConfigurationService, IReadonlyTextLibraryService textLibraryService)
    {
      if (textModels == null)
      {
        throw new System.ArgumentNullException("textModels");
      }
      if (languageConfigurationService == null)
      {
        throw new System.ArgumentNullException("languageConfigurationService");
      }
      if (textLibraryService == null)
      {
        throw new System.ArgumentNullException("textLibraryService");
      }

      // Unlike GetReadonlyText, this passes the id straight to TryGetValue without
      // CheckLanguageIdArgument, and any miss gives InvalidOperationException.
      var languageConfigItem = languageConfigurationService.Languages.TryGetValue(lanaguageId);

      if (languageConfigItem == null)
      {
        throw new System.InvalidOperationException("Can not find the language config. The id is " + lanaguageId);
      }

      // Each model is resolved for this single language only, and an empty textModels makes Max
      // throw InvalidOperationException.
      System.Collections.Generic.IEnumerable<System.Windows.Size> textSizes = textModels.Select(t => GetReadonlyTextCore(t, textLibraryService, languageConfigItem)).Select(GetTextSizeWithPosition);

      return new Size(
        System.Linq.Enumerable.Max(textSizes, t => t.Width),
        System.Linq.Enumerable.Max(textSizes, t => t.Height));
    }

    /// <summary>
    /// Raw text extent for the font, without margins; only GetMaxTextSize uses it.
    /// </summary>
    private static System.Windows.Size GetTextSize(IReadonlyText text)
    {
      if (text == null)
      {
        throw new System.ArgumentNullException("text");
      }

      return TextUtils.GetTextSize(text.Text, text.Font);
    }

    public static System.Windows.Size GetTextSizeWithPosition(this IReadonlyText text)
    {
      if (text == null)
      {
        throw new System.ArgumentNullException("text");
      }

      System.Windows.Size textSize = TextUtils.GetTextSize(text.Text, text.Font);

      // Margins widen and heighten the measured box: a 40 by 12 text with margins left 2, top 3,
      // right 4 and bottom 5 yields 46 by 20.
      return new Size(textSize.Width + text.Margin.Left + text.Margin.Right, textSize.Height + text.Margin.Top + text.Margin.Bottom);
    }
  }
}
