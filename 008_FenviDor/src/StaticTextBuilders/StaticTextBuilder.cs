/*
 * Turns static text models into the Text and FontText structures used by the build. It picks
 * between a language-independent path, which resolves one effective text through
 * EffectiveTextManager, and a language-dependent path, which builds per-language fonts, label
 * positions and contents. The two public extension entry points take untyped arguments and cast
 * them. Callers must pass a StaticTextNormalModel, an IStaticTextModel (a StaticTextModel for
 * items) and a BuildContext. Language order, content lookup and text library access all come from
 * the services on the BuildContext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;
using ListSerializers;
using Records.Sequence;

namespace StaticTextBuilders
{
    static class StaticTextBuilder
    {
        /// <summary>
        /// Casts obj to StaticTextNormalModel to read IsLanguageIndependent. The
        /// language-independent branch uses e, while the dependent branch uses only obj, so e is
        /// ignored there. A failed cast throws InvalidCastException.
        /// </summary>
        public static Text BuildText(this object obj, object e, object context)
        {
            return ((StaticTextNormalModel)obj).IsLanguageIndependent ? ((IStaticTextModel)e).ToLanguageIndependentText((BuildContext)context) : ((StaticTextNormalModel)obj).ToLanguageDependentText((BuildContext)context);
        }

        /// <summary>
        /// Uses the same dispatch as BuildText, but e must be a StaticTextModel here. Both branches
        /// are lazy iterators, so no service lookups happen until the result is enumerated.
        /// </summary>
        public static IEnumerable<FontText> BuildTextItems(this object obj, object e, object context)
        {
            if (((StaticTextNormalModel)obj).IsLanguageIndependent)
            {
                return BuildLanguageIndependentItems((StaticTextModel)e, (BuildContext)context);
            }
            return ((StaticTextNormalModel)obj).BuildLanguageDependentItems((BuildContext)context);
        }

        /// <summary>
        /// TextLibrary reads a stored entry by library id and status number, while Custom builds a
        /// sequence record from the model's own per-language contents. Any other UsingType throws
        /// immediately.
        /// </summary>
        static LocalizedText GetLibraryText(this StaticTextNormalModel normalInfo, BuildContext context)
        {
            switch (normalInfo.UsingType)
            {
                case StaticTextUsingType.TextLibrary:
                    return context.Services.TextLibraryService.GetTStr(normalInfo.TextLibId, normalInfo.TextStatusSN);
                case StaticTextUsingType.Custom:
                    return GetContentsText(normalInfo, context);
                default:
                    throw new InvalidOperationException("文本使用方式异常:" + normalInfo.UsingType);
            }
        }

        static LocalizedText GetContentsText(StaticTextNormalModel normalInfo, BuildContext context)
        {
            return context.Services.TextLibraryService.GetTStr(normalInfo.BuildContents(context.Services.ExtendedPropertyService, context));
        }

        static SequenceRecord BuildContents(this StaticTextNormalModel normalInfo, ExtendedPropertyService propertyService, BuildContext context)
        {
            // One entry is added per configured language in ascending id order, so the record length
            // always equals the language count, even when a language has no content.
            SequenceRecord record = new SequenceRecord { Payload = new ContentList() };
            foreach (var languageConfig in context.Services.LanguageService.Languages.OrderBy(t => t.Id))
            {
                // SingleOrDefault throws InvalidOperationException when two contents share a
                // language id, so each language may have at most one entry.
                StaticTextContentModel content = normalInfo.StaticTextContentInfos.SingleOrDefault(
                    t => t.LanguageSN == languageConfig.Id);
                if (content == null)
                {
                    // The placeholder keeps the record aligned with the language list; only its
                    // empty LabelContent is read below.
                    content = new StaticTextContentModel();
                    content.FontInfo = FontModel.Default();
                    content.LabelContent = string.Empty;
                    content.LanguageSN = languageConfig.Id;
                    content.Position = new StaticTextTagPositionModel();
                }
                ((ListSerializer<LanguageEntry>)record.Payload).GetItems().Add(TextEntryFactory.CreateLanguageEntry(content.LabelContent, propertyService));
            }
            return record;
        }

        static Text ToLanguageDependentText(this StaticTextNormalModel normalInfo, BuildContext context)
        {
            Text text = new Text();
            // Fonts and positions are filled in the same sorted order, so index i in both lists
            // belongs to the same language. Example: languages 2 and 1 with content only for 1
            // give fonts [content 1 font, language 2 default font].
            foreach (var info in context.Services.LanguageService.Languages.OrderBy((t) => { return t.Id; }))
            {
                var staticTextInfo = normalInfo.StaticTextContentInfos.SingleOrDefault(
                    t => t.LanguageSN == info.Id);
                text.Fonts.Add(staticTextInfo != null
                    ? FontFactory.Create(staticTextInfo.FontInfo, context)
                    : FontFactory.Create(info.Font, context));
                // With per-language positions, a language that has no content gets an empty tag;
                // otherwise every language shares the model's TagPosition.
                if (normalInfo.AllowSetLabelPosition)
                {
                    text.GetPositions().Add(staticTextInfo != null
                        ? staticTextInfo.Position.BuildTextStyle()
                        : TextDefaults.CreateEmptyTag());
                }
                else
                {
                    text.GetPositions().Add(normalInfo.TagPosition.BuildTextStyle());
                }
            }
            // Texts is set after the loop and does not depend on it; GetLibraryText chooses
            // between the library entry and the custom contents.
            text.Texts = normalInfo.GetLibraryText(context);
            return text;
        }

        static Text ToLanguageIndependentText(this IStaticTextModel staticText, BuildContext context)
        {
            return TextEntryFactory.CreateText(GetEffectiveText(staticText, context.Services.LanguageService, context.Services.TextLibraryService), context);
        }

        static IEnumerable<FontText> BuildLanguageDependentItems(this StaticTextNormalModel info, BuildContext buildContext)
        {
            StaticTextUsingType usingType = info.UsingType;
            if (usingType == StaticTextUsingType.TextLibrary)
            {
                // Languages are walked in service order, not sorted by id as in the other
                // builders. Languages whose library text is null or empty are skipped, so the
                // result can hold fewer items than there are languages.
                foreach (var item in buildContext.Services.LanguageService.Languages)
                {
                    var content = info.StaticTextContentInfos.SingleOrDefault(
                        t => t.LanguageSN == item.Id);
                    string text = buildContext.Services.TextLibraryService.TryGetText(info.TextLibId, info.TextStatusSN, item.Id);
                    if (string.IsNullOrEmpty(text))
                    {
                        continue;
                    }
                    yield return content != null
                        ? new FontText(content.FontInfo, text)
                        : new FontText(item.Font, text);
                }
            }
            else
            {
                // Because this method is an iterator, this exception surfaces on first
                // enumeration, not when the method is called.
                if (usingType != StaticTextUsingType.Custom)
                {
                    throw new InvalidOperationException("文本使用方式异常:" + info.UsingType);
                }
                // Custom yields every stored content, including empty labels, and adds no defaults
                // for languages without content.
                foreach (var content in info.StaticTextContentInfos)
                {
                    yield return new FontText(content.FontInfo, content.LabelContent);
                }
            }
        }

        static IEnumerable<FontText> BuildLanguageIndependentItems(StaticTextModel staticTextInfo, BuildContext buildContext)
        {
            IReadonlyText text = GetEffectiveText(staticTextInfo, buildContext.Services.LanguageService, buildContext.Services.TextLibraryService);
            // Yields exactly one item, carrying the effective text's font and string.
            yield return new FontText(text.Font, text.Text);
        }

        [NotNull]
        static IReadonlyText GetEffectiveText(IStaticTextModel staticText, [NotNull] IReadonlyLanguageConfigService languageConfigurationService, [NotNull] IReadonlyTextLibraryService textLibraryService)
        {
            // Only NormalInfo is wrapped in the adapter and passed on; the literal 1 is forwarded
            // unchanged.
            return EffectiveTextManager.GetReadonlyText(new StaticTextWritableTextModelAdapter(staticText.NormalInfo), 1, languageConfigurationService, textLibraryService);
        }

        static TextStyle BuildTextStyle(this StaticTextTagPositionModel positionInfo)
        {
            TextStyle style = new TextStyle();
            // The horizontal and vertical choices are ORed into one Alignment value. Example:
            // Right with Middle gives 512 | 4096 = 4608, and Left with Top leaves 0. An unknown
            // enum value throws InvalidEnumArgumentException.
            switch (positionInfo.LeftRightPosition)
            {
                case StaticTextLabelLeftRightPosition.Left:
                    style.Alignment |= 0u;
                    break;
                case StaticTextLabelLeftRightPosition.Right:
                    style.Alignment |= 512u;
                    break;
                case StaticTextLabelLeftRightPosition.Center:
                    style.Alignment |= 256u;
                    break;
                default:
                    throw new InvalidEnumArgumentException("positionInfo.LeftRightPosition", (int)positionInfo.LeftRightPosition, typeof(StaticTextLabelLeftRightPosition));
            }
            switch (positionInfo.TopBottomPosition)
            {
                case StaticTextLabelTopBottomPosition.Top:
                    style.Alignment |= 0u;
                    break;
                case StaticTextLabelTopBottomPosition.Bottom:
                    style.Alignment |= 8192u;
                    break;
                case StaticTextLabelTopBottomPosition.Middle:
                    style.Alignment |= 4096u;
                    break;
                default:
                    throw new InvalidEnumArgumentException("positionInfo.TopBottomPosition", (int)positionInfo.TopBottomPosition, typeof(StaticTextLabelTopBottomPosition));
            }
            // Convert.ToUInt16 throws OverflowException when a margin is negative or above 65535.
            style.LeftMargin = Convert.ToUInt16(positionInfo.LeftMargin);
            style.TopMargin = Convert.ToUInt16(positionInfo.TopMargin);
            return style;
        }
    }
}
