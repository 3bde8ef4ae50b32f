/*
 * Converts an operate-log part's normal model into build-time structures: a table of list-item
 * records, per-language title and column font lists with user status texts, and a packed date/time
 * format. Every method takes the model as object and casts it to OperateLogNormalModel, so any
 * other type throws InvalidCastException. The three methods share no state and can be called in
 * any order. The context object is passed through to the mappers and, in FillFontLists, cast to
 * BuildContext.
 */
namespace OperateLogExport
  {
  using System;
  using System.Runtime.CompilerServices;
  
  using BuildContexts;
  
  using DeviceHosting;
  
  using FenviDor.Build.Common.Structs;
  using FenviDor.Hmi.Components.Parts.OperateLogPart;
  using FenviDor.Hmi.Configurations.Language;
  using FenviDor.Hmi.Font;
  using FenviDor.Hmi.Models;
  using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
  using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogTable;
  
  using FontRecords;
  
  using FontExtensions;
  
  using OperateLogTableItems;
  
  using UserStatusTexts;
  
  internal static class OperateLogConverter
      {
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static ListItmInfOffsTab BuildItemInfoList(this object model, object context)
          {
          // Records keep the collection's order, and tables that are not in use are left out, so
          // an empty or all-unused collection yields an empty table.
          var result = new ListItmInfOffsTab();
          var normalModel = (OperateLogNormalModel)model;
          foreach (OperateLogTableModel table in normalModel.TableCollection)
            {
            if (!table.IsUse)
              {
              continue;
              }
            // The model-wide IsUseLable flag is passed with each table, so every item uses the
            // same label setting.
            result.References.Add((ListItmInf)OperateLogTableMapper.BuildListItem(table, normalModel.IsUseLable, context));
            }
          return result;
          }
      
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static void FillFontLists(this object model, object fontLists, object context)
          {
          var normalModel = (OperateLogNormalModel)model;
          var lists = (TCmpList)fontLists;
          var buildContext = (BuildContext)context;
          // One builder collects the status texts for all languages, one call per language at the
          // end of the loop.
          var textBuilder = new UserStatusTextBuilder(buildContext);
          var languageService = (IReadonlyLanguageConfigService)((StudioServiceContainer)buildContext.Services).GetLanguageServiceInstance();
          foreach (IReadonlyLanguageConfigItem language in languageService.Languages)
            {
            // With the title shown, each language adds one title font: its own title-collection
            // entry, or the language font when there is none.
            if (normalModel.IsUseDisplayTitle)
              {
              FontModel titleFont = FontDictionaryExtensions.GetFontOrNull(normalModel.TitleFontCollection, language.Id);
              lists.TitleFonts.Add((TFont)(titleFont == null ? ReadonlyFontMapper.ToBuildFont(language.Font, context) : ReadonlyFontMapper.ToBuildFont(titleFont, context)));
              if (normalModel.IsUseFontFit)
                {
                // Under font fit the column font is the same title font, so the table font
                // collection is ignored.
                lists.ColumnFonts.Add((TFont)(titleFont == null ? ReadonlyFontMapper.ToBuildFont(language.Font, context) : ReadonlyFontMapper.ToBuildFont(titleFont, context)));
                }
              }
            else
              {
              // With the title hidden, each language still adds one empty TFont per
              // title-collection entry, so two languages and three entries give six placeholders.
              for (int index = 0; index < normalModel.TitleFontCollection.Count; index++)
                {
                lists.TitleFonts.Add(new TFont());
                }
              }
            
            // This is the exact negation of the font-fit branch above, so each language adds
            // exactly one column font.
            if (!normalModel.IsUseFontFit || !normalModel.IsUseDisplayTitle)
              {
              FontModel tableFont = FontDictionaryExtensions.GetFontOrNull(normalModel.TableFontCollection, language.Id);
              lists.ColumnFonts.Add((TFont)(tableFont == null ? ReadonlyFontMapper.ToBuildFont(language.Font, context) : ReadonlyFontMapper.ToBuildFont(tableFont, context)));
              }
            
            // Status texts follow the column font choice: title fonts under font fit with a visible
            // title, table fonts otherwise, and the language font when no entry exists.
            IReadonlyFont statusFont = FontDictionaryExtensions.GetFontOrNull(normalModel.IsUseFontFit && normalModel.IsUseDisplayTitle ? normalModel.TitleFontCollection : normalModel.TableFontCollection, language.Id);
            textBuilder.AddUserStatusTexts(language.Id, statusFont ?? language.Font);
            }
          }
      
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static TimeFmt BuildTimeFormat(this object model)
          {
          var normalModel = (OperateLogNormalModel)model;
          // The date order sits in the low two bits (1 to 3), the time layout in bits 4 and 5 (16,
          // 32, 48), and bit 8 (256) marks a four-digit year. For example, MonthDayYear with
          // HourMinute and a four-digit year gives 1 | 16 | 256 = 273.
          var format = new TimeFmt();
          
          switch (normalModel.DateFormat)
            {
            case DateFormat.MonthDayYear:
            format._flag |= 1u;
            break;
            case DateFormat.DayMonthYear:
            format._flag |= 2u;
            break;
            case DateFormat.YearMonthDay:
            format._flag |= 3u;
            break;
            default:
            // An enum value outside the handled cases stops the build here rather than leaving
            // those flag bits at zero.
            throw new InvalidOperationException("日期格式类型异常:" + normalModel.DateFormat.ToString());
            }
          
          switch (normalModel.TimeFormat)
            {
            case TimeFormat.HourMinuteSecond:
            format._flag |= 48u;
            break;
            case TimeFormat.HourMinute:
            format._flag |= 16u;
            break;
            case TimeFormat.MinuteSecond:
            format._flag |= 32u;
            break;
            default:
            throw new InvalidOperationException("时间格式类型异常:" + normalModel.TimeFormat.ToString());
            }
          
          if (normalModel.DisplayFourDigitYear)
            {
            format._flag |= 256u;
            }
          
          switch (normalModel.DateTimeSplit)
            {
            case DateTimeSplit.Slash:
            // The separator is stored as its ASCII code: 47 is '/', 45 is '-' and 46 is '.'.
            format._sepChar = 47;
            break;
            case DateTimeSplit.Dash:
            format._sepChar = 45;
            break;
            case DateTimeSplit.Dot:
            format._sepChar = 46;
            break;
            default:
            throw new InvalidOperationException("分隔符类型异常:" + normalModel.DateTimeSplit.ToString());
            }
          
          return format;
          }
      }
  }
