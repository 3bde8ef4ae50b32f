/*
 * Turns a static text component's model into its compiled Text structure and into the text items
 * shown for editing. Serialize and GetTextItems both branch on IsLanguageIndependent. The
 * language-independent path resolves one read-only text through CreateInstance. The multi-language
 * path works per configured language. It collects a font and a PositionFlags for each language,
 * and it chooses the text by UsingType. Every buildContext must be a BuildContext whose Services
 * is a ServiceHost, because each helper casts it to get the language, text library and font style
 * services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Font;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.TextLibrary;

namespace TextBuild
{
    /// <summary>
    /// 静态文本的序列化器
    /// </summary>
    internal static class TextLabelBuilder
    {
        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <param name="obj">静态文本的标准信息</param>
        /// <param name="context">静态文本</param>
        /// <param name="buildContext">编译上下文</param>
        /// <returns>静态文本的结构体</returns>
        public static Text Serialize(this object obj, object context, object buildContext)
        {
            // The cast throws InvalidCastException unless obj is a StaticTextNormalModel. The
            // language-independent branch builds from context, which CreateInstance later casts to
            // IStaticTextModel. The multi-language branch builds from the normal model itself.
            var model = (StaticTextNormalModel)obj;

            // 如果与语言无关
            if (model.IsLanguageIndependent) {
                // 返回结构体
                return CreateStructInstance(context, buildContext);
            }
            // 否则
            return model.SerializeObjectWithMultiLanguage(buildContext);
        }

        /// <summary>
        /// 获取文本项的列表
        /// </summary>
        /// <param name="obj">静态文本的标准信息</param>
        /// <param name="context">静态文本</param>
        /// <param name="buildContext">编译上下文</param>
        /// <returns>文本项的列表</returns>
        public static IEnumerable<TextItem> GetTextItems(this object obj, object context, object buildContext)
        {
            var staticTextInfo = (StaticTextNormalModel)obj;

            // Uses the same branch as Serialize, so editing items for a given model come from the
            // same path as its compiled structure.
            if (staticTextInfo.IsLanguageIndependent) {
                return GetNormalTextItems(context, buildContext);
            }

            return staticTextInfo.GetMultiLanguageTextItems(buildContext);
        }

        /// <summary>
        /// 实体化<see cref="IReadonlyText"/>
        /// </summary>
        /// <param name="textModel">静态文本</param>
        /// <param name="languageConfigurationService">语言配置服务</param>
        /// <param name="textLibraryService">文本库服务</param>
        /// <returns>只读文本</returns>
        [NotNull]
        private static IReadonlyText CreateInstance(
            this object textModel,
            [NotNull] IReadonlyLanguageConfigService languageConfigurationService,
            [NotNull] IReadonlyTextLibraryService textLibraryService)
        {
            // textModel must implement IStaticTextModel. Only its NormalInfo is wrapped and passed
            // on, and the other arguments go through unchanged.
            return EffectiveTextManager.GetReadonlyText(
                new StaticTextWritableTextModelAdapter(((IStaticTextModel)textModel).NormalInfo),
                1,
                languageConfigurationService,
                textLibraryService);
        }

        /// <summary>
        /// 生成静态文本的结构体
        /// </summary>
        /// <param name="textModel">静态文本</param>
        /// <param name="buildContext">编译上下文</param>
        /// <returns>静态文本的结构体</returns>
        private static Text CreateStructInstance(object textModel, object buildContext)
        {
            // Both services come from the build context, so the resolved text reflects the
            // language configuration and text library of this build.
            var services = (ServiceHost)((BuildContext)buildContext).Services;

            // 实体化文本
            var readOnlyText = textModel.CreateInstance((IReadonlyLanguageConfigService)services.X8mVCiZ6hi, (IReadonlyTextLibraryService)services.R5hVqaEVgn);

            // 返回结构体的实体
            return TextBuilder.GASZEuR5Ri(readOnlyText, (BuildContext)buildContext);
        }

        /// <summary>
        /// 按文本使用方式创建文本
        /// </summary>
        /// <param name="textModel">静态文本的标准信息</param>
        /// <param name="buildContext">编译上下文</param>
        /// <returns>文本</returns>
        private static TextResult CreateUsingText(this object textModel, object buildContext)
        {
            // textModel must be a StaticTextNormalModel. The UsingType decides whether the text
            // comes from the text library or from the per-language labels.
            var info = (StaticTextNormalModel)textModel;
            var services = (ServiceHost)((BuildContext)buildContext).Services;

            // 判断该文本类型
            TextResult text;
            // Normal reads one library entry keyed by TextLibId and TextStatusSN. KepServer builds
            // the text from the label content of each language.
            if (info.UsingType == StaticTextUsingType.Normal) {
                // 普通文本
                text = ((ITextLibraryService)services.R5hVqaEVgn).GetTStr(info.TextLibId, info.TextStatusSN);
            } else if (info.UsingType == StaticTextUsingType.KepServer) {
                // 各语言的标签文本
                text = CreateLanguageText(textModel, buildContext);
            } else {
                // Any other UsingType stops the build. A new enum member needs a branch here and
                // also in GetMultiLanguageTextItems, where the same check is made.
                throw new InvalidOperationException("文本使用方式异常:" + info.UsingType);
            }

            // 返回
            return text;
        }

        /// <summary>
        /// 由各语言的标签内容创建文本
        /// </summary>
        /// <param name="textModel">静态文本的标准信息</param>
        /// <param name="buildContext">编译上下文</param>
        /// <returns>文本</returns>
        private static TextResult CreateLanguageText(object textModel, object buildContext)
        {
            var services = (ServiceHost)((BuildContext)buildContext).Services;
            // The label collection is built with services.HDLVl8da71 as its text source, and the
            // text library turns that collection into the resulting text.
            return ((ITextLibraryService)services.R5hVqaEVgn).GetTStr(textModel.CreateLanguageTextCollection(services.HDLVl8da71, buildContext));
        }

        /// <summary>
        /// 创建各语言的文本集合
        /// </summary>
        /// <param name="textModel">静态文本的标准信息</param>
        /// <param name="textSource">文本的来源</param>
        /// <param name="buildContext">编译上下文</param>
        /// <returns>文本集合</returns>
        private static LanguageTextCollection CreateLanguageTextCollection(this object textModel, object textSource, object buildContext)
        {
            var staticText = (StaticTextNormalModel)textModel;
            var services = (ServiceHost)((BuildContext)buildContext).Services;
            // Every label is appended to the TextList in WGtejIVJhK.
            var result = new LanguageTextCollection { WGtejIVJhK = new TextList() };

            // 遍历语言配置中所有项
            foreach (var languageConfig in ((IReadonlyLanguageConfigService)services.X8mVCiZ6hi).Languages.OrderBy(t => t.Id)) {
                var item = languageConfig;
                // SingleOrDefault throws if two content entries share a LanguageSN. It returns
                // null when a language has none.
                var contentModel = staticText.StaticTextContentInfos.SingleOrDefault(t => t.LanguageSN == item.Id);

                // 该语言没有内容时使用空白内容
                if (contentModel == null) {
                    // The placeholder keeps one entry per configured language. For example,
                    // languages with Ids 3, 1 and 2 and content only for 1 and 3 give three
                    // entries in order 1, 2, 3, and the entry for 2 is empty. Only LabelContent is
                    // read from it here.
                    contentModel = new StaticTextContentModel
                    {
                        LabelContent = string.Empty,
                        LanguageSN = item.Id,
                        Position = new StaticTextTagPositionModel(),
                        FontStyleInfo = new NewFontWithFontStyleData(new NewFontWithFontStyleDto { Font = NewFontDto.Default() }),
                    };
                }

                // Items are added in ascending language Id order, as in
                // SerializeObjectWithMultiLanguage.
                result.WGtejIVJhK.DPTGbcyomD().Add(TextBuilder.hT0Z3QSJoA(contentModel.LabelContent, (yZ2orlZjbxpcvIwhaMs.kUsYY6ZRIRIEJWG8AIp)textSource));
            }

            // The entry count equals the number of configured languages, whatever
            // StaticTextContentInfos holds.
            return result;
        }

        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <param name="textModel">静态文本的标准信息</param>
        /// <param name="buildContext">编译上下文</param>
        /// <returns>静态文本的结构体</returns>
        private static Text SerializeObjectWithMultiLanguage(this object textModel, object buildContext)
        {
            // Fills Fonts and the list from DB3bUGI1PJ in step, with one element of each per
            // language in ascending Id order.
            var model = (StaticTextNormalModel)textModel;
            var infos = model.StaticTextContentInfos;
            var services = (ServiceHost)((BuildContext)buildContext).Services;
            // Sorting by Id makes the per-language order match CreateLanguageTextCollection, so
            // index i in Fonts, in the positions and in the text all refer to the same language.
            var languages = ((IReadonlyLanguageConfigService)services.X8mVCiZ6hi).Languages.OrderBy(t => t.Id);
            var result = new Text();
            foreach (var languageInfo in languages) {
                var languageConfig = languageInfo;
                // This throws when content entries repeat a language. A null result means the
                // fallbacks below are used.
                var info = infos.SingleOrDefault(t => t.LanguageSN == languageConfig.Id);
                // A language with content uses its own FontStyleInfo. A language without content
                // falls back to the font set in its language configuration.
                result.Fonts.Add(info != null
                    ? (ComponentItem)It2Y5j12VLM1s4pAr7C.ObeDSn1o7Fkp8EDI5N9.vFjqVFLtGm(info.FontStyleInfo, buildContext)
                    : (ComponentItem)FontRecords.rF8mamyinXpuIseVqfU.BuildFontAttributes(languageInfo.Font, buildContext));
                // When per-language positions are allowed, each language uses its own position, or
                // the default from Pt4LfcVXt0 when it has no content. Otherwise every language
                // repeats model.TagPosition.
                if (model.AllowSetLabelPosition) {
                    result.DB3bUGI1PJ().Add(info != null ? info.Position.ToStructInstance() : (PositionFlags)uW7kWwK6qS5VcepAKYs.jtfJTpKmSup6VNv61qy.Pt4LfcVXt0());
                } else {
                    result.DB3bUGI1PJ().Add(model.TagPosition.ToStructInstance());
                }
            }

            // The text is set once, after the loop, through CreateUsingText. An unsupported
            // UsingType therefore throws only after all fonts and positions have been built.
            result.glqb2J6HFO = textModel.CreateUsingText(buildContext);

            return result;
        }

        /// <summary>
        /// 获取标签显示位置信息
        /// </summary>
        /// <param name="textPositionInfo">文本位置信息</param>
        /// <returns>标签位置</returns>
        private static PositionFlags ToStructInstance(this object textPositionInfo)
        {
            // textPositionInfo must be a StaticTextTagPositionModel.
            var positionInfo = (StaticTextTagPositionModel)textPositionInfo;
            var result = new PositionFlags();

            // 左右位置
            switch (positionInfo.LeftRightPosition) {
                // 左对齐
                case StaticTextLabelLeftRightPosition.Left: {
                    // Left adds no bit. The horizontal flags are 0x100 for right and 0x200 for
                    // centre.
                    result.o27exSVcGK |= 0x0;
                    break;
                }

                // 居中
                case StaticTextLabelLeftRightPosition.Center: {
                    result.o27exSVcGK |= 0x200;
                    break;
                }

                // 右对齐
                case StaticTextLabelLeftRightPosition.Right: {
                    result.o27exSVcGK |= 0x100;
                    break;
                }

                // An undefined horizontal value throws InvalidEnumArgumentException, naming the
                // property and the bad value.
                default: {
                    throw new InvalidEnumArgumentException("positionInfo.LeftRightPosition", (int)positionInfo.LeftRightPosition, typeof(StaticTextLabelLeftRightPosition));
                }
            }

            // 上下位置
            switch (positionInfo.TopBottomPosition) {
                // 上对齐
                case StaticTextLabelTopBottomPosition.Top: {
                    // Top adds no bit. The vertical flags are 0x1000 for bottom and 0x2000 for
                    // centre. For example, Center with Bottom gives 0x200 | 0x1000 = 0x1200 in
                    // o27exSVcGK.
                    result.o27exSVcGK |= 0x0;
                    break;
                }

                // 居中
                case StaticTextLabelTopBottomPosition.Center: {
                    result.o27exSVcGK |= 0x2000;
                    break;
                }

                // 底对齐
                case StaticTextLabelTopBottomPosition.Bottom: {
                    result.o27exSVcGK |= 0x1000;
                    break;
                }

                // An undefined vertical value throws in the same way as the horizontal check.
                default: {
                    throw new InvalidEnumArgumentException("positionInfo.TopBottomPosition", (int)positionInfo.TopBottomPosition, typeof(StaticTextLabelTopBottomPosition));
                }
            }

            // 左边距
            result.jMOeb91jor = Convert.ToUInt16(positionInfo.LeftMargin);

            // 上边距
            result.TxueeIWIpD = Convert.ToUInt16(positionInfo.TopMargin);

            // 返回
            return result;
        }

        /// <summary>
        /// 获取标准文本的文本项
        /// </summary>
        /// <param name="staticTextInfo">静态文本</param>
        /// <param name="buildContext">编译上下文</param>
        /// <returns>文本项的集合</returns>
        private static IEnumerable<TextItem> GetNormalTextItems(object staticTextInfo, object buildContext)
        {
            // This is an iterator, so the casts and the text lookup run only when the result is
            // enumerated, not when the method is called.
            var services = (ServiceHost)((BuildContext)buildContext).Services;
            var text = staticTextInfo.CreateInstance((IReadonlyLanguageConfigService)services.X8mVCiZ6hi, (IReadonlyTextLibraryService)services.R5hVqaEVgn);
            // Exactly one item is yielded: the font and text of the resolved read-only text.
            yield return new TextItem(text.Font, text.Text);
        }

        /// <summary>
        /// 获取多语言文本的文本项
        /// </summary>
        /// <param name="staticTextInfo">静态文本的标准信息</param>
        /// <param name="buildContext">编译上下文</param>
        /// <returns>文本项的集合</returns>
        private static IEnumerable<TextItem> GetMultiLanguageTextItems(this object staticTextInfo, object buildContext)
        {
            var staticText = (StaticTextNormalModel)staticTextInfo;
            var services = (ServiceHost)((BuildContext)buildContext).Services;
            var textLibraryService = (IReadonlyTextLibraryService)services.R5hVqaEVgn;
            // The font style library is needed only for content whose FontStyleInfo names a style.
            var fontStyleLibraryService = (IReadonlyFontStyleLibraryService)services.eHyV3EDFmu;

            var usingType = staticText.UsingType;
            // This is an iterator as well. An unsupported UsingType throws on first enumeration,
            // not at the call.
            if (usingType == StaticTextUsingType.Normal) {
                // 遍历语言配置中所有项
                foreach (var languageConfig in ((IReadonlyLanguageConfigService)services.X8mVCiZ6hi).Languages) {
                    var item = languageConfig;
                    // Content is looked up per language, and duplicate LanguageSN entries throw
                    // here. Languages are taken in the order Languages yields them, without the Id
                    // sort applied in the serializing methods.
                    var contentModel = staticText.StaticTextContentInfos.SingleOrDefault(t => t.LanguageSN == item.Id);

                    // 取得文本
                    string text = textLibraryService.TryGetText(staticText.TextLibId, staticText.TextStatusSN, item.Id);

                    // 空白文本不返回
                    if (string.IsNullOrEmpty(text)) {
                        // A language with no library text for this entry yields no item, so the
                        // result can hold fewer items than there are languages.
                        continue;
                    }

                    if (contentModel != null) {
                        object font;

                        // 如果使用字体样式
                        if (contentModel.FontStyleInfo.UseFontStyle) {
                            // 由字体样式得到字体数据
                            font = new NewFontData(fontStyleLibraryService.GetNewFontDataByFontStyleName(contentModel.FontStyleInfo.FontStyleName).ToNewFontDto());
                        }
                        // 否则
                        else {
                            // 以自由字体的方式得到字体数据
                            font = contentModel.FontStyleInfo.Font;
                            // A free font left null falls back to NewFontDto.Default(), so the
                            // adapter always receives a font.
                            if (font == null) {
                                font = new NewFontData(NewFontDto.Default());
                            }
                        }

                        // Both the style font and the free font are wrapped in
                        // NewFontInfoToEditableFontInfoAdapter, so every item carries an editable
                        // font.
                        yield return new TextItem(new NewFontInfoToEditableFontInfoAdapter((INewFontInfo)font), text);
                    } else {
                        // 使用语言配置的字体
                        yield return new TextItem(item.Font, text);
                    }
                }
            } else if (usingType == StaticTextUsingType.KepServer) {
                // 遍历各语言的内容
                foreach (var contentModel in staticText.StaticTextContentInfos) {
                    // KepServer walks the content entries themselves, not the languages. A
                    // language without content yields nothing, and an empty LabelContent is still
                    // yielded.
                    object font;

                    // 如果使用字体样式
                    if (contentModel.FontStyleInfo.UseFontStyle) {
                        // 由字体样式得到字体数据
                        font = new NewFontData(fontStyleLibraryService.GetNewFontDataByFontStyleName(contentModel.FontStyleInfo.FontStyleName).ToNewFontDto());
                    }
                    // 否则
                    else {
                        // 以自由字体的方式得到字体数据
                        font = contentModel.FontStyleInfo.Font;
                        // The same default as in the Normal branch applies when no free font is
                        // set.
                        if (font == null) {
                            font = new NewFontData(NewFontDto.Default());
                        }
                    }

                    // 得到编辑界面中的字体数据
                    var editableFont = new NewFontInfoToEditableFontInfoAdapter((INewFontInfo)font);

                    // 返回标签内容
                    yield return new TextItem(editableFont, contentModel.LabelContent);
                }
            } else {
                // The exception surfaces when the caller first enumerates the items.
                throw new InvalidOperationException("文本使用方式异常:" + staticText.UsingType);
            }
        }
    }
}
