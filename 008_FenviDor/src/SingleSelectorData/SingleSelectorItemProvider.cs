/*
 * Collects the font-and-text pairs a single selector component needs, choosing the source by the
 * model's data source root type: no data source, user permissions, recipe group names, or the
 * selector's own state texts. The state-text paths go through GetActualDataSource, which resolves
 * each text from the text library, the stored language texts or a supplied recipe value.
 * Language-independent selectors go through ExtractNoLanguageDataSource, which builds one
 * read-only text per state. Both feed the font-and-text overload, which yields the text and, for a
 * bit-typed selector with an enable control address, a second entry holding the Disabled text in
 * the same font.
 */
using FenviDor.Hmi.FormulaLibrary;
using System.Collections.Generic;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.DBModel;
using System.Linq;
using System;
using FenviDor.DAL;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using BuildContexts;
using BuildServices;
using ComponentRendering;
using FontItems;
using GraphicExtensions;

namespace SingleSelectorData
{
    /// <summary>
    /// 单选器数据源建造器
    /// </summary>
    internal class SingleSelectorItemProvider : GraphicBuildStrategy
    {
        /// <summary>
        /// 不可用的情况,展示“禁用”
        /// </summary>
        private const string Disabled = "Disabled";
  

        /// <summary>
        /// 提取实际的数据源
        /// </summary>
        /// <param name="model"></param>
        /// <param name="buildContext"></param>
        /// <returns></returns>
        public override IEnumerable<FontText> BuildGraphics(IGraphicModel model,
            IBuildContext buildContext)
        {

            // Every branch below reads NormalInfo and SettingInfo, so the incoming model is
            // expected to be a single selector model.
            SingleSelectorModel selectorModel = model.CastTo<SingleSelectorModel>();
       
            //优先判断数据源的区别
            if (selectorModel.NormalInfo.DataSourceRootType == DataSourceRootType.无数据源)
            {
                List<FontText> list = new List<FontText>();

                // With no data source there are no fixed texts, so a whole glyph range is
                // requested instead. It is the ASCII charset when IsAscii is true; any other value
                // of IsAscii takes the AllTextMarker branch.
                if (selectorModel.SettingInfo.IsAscii == true)
                {
                    list.Add(new FontText(selectorModel.SettingInfo.FontModel, GetAsciiCharset()));
                }
                else
                {
                    list.Add(new FontText(selectorModel.SettingInfo.FontModel, FontCache.FontCacheBuilder.AllTextMarker));
                    
                }

            
                return list;
            }
            else if (selectorModel.NormalInfo.DataSourceRootType == DataSourceRootType.UserPurview)
            {
                List<FontText> list = new List<FontText>();
                // Only the first state and its first language text supply the font. If either is
                // missing, or the permission config or its list is null, the returned list is
                // empty. For example, three permission entries and a font give three entries, one
                // per permission name.
                var stateInfo = selectorModel.SettingInfo.SingleSelectorStateInfos.FirstOrDefault();
                var textInfo = stateInfo?.LanguageTextInfos.FirstOrDefault();
                FontModel font = textInfo?.FontInfo;
                List<UserPermissionModel> ups = buildContext.Services.UserPermissionService().UserPermissionConfig?.UserPermissionInfos;
                if (font != null && ups != null)
                {
                    foreach (var up in ups)
                    {
                        list.Add(new FontText(font, up.Name));
                    }
                }
                return list;

            }
            else if(selectorModel.NormalInfo.DataSourceRootType==DataSourceRootType.RecipeGroupName)
            {

                // With a fixed recipe, RecipeId selects the recipe. Guid.Empty skips the lookup
                // and returns an empty list.
                if (selectorModel.NormalInfo.IsEnterAddress==false)
                {
                    var list = new List<FontText>();

                    if (selectorModel.NormalInfo.RecipeId != Guid.Empty)
                    {
                        var dicRecipeData = RecipeFunctionDAL.GetListRecipeDataById(selectorModel.NormalInfo.RecipeId.ToString());

                        foreach (var recipeData in dicRecipeData)
                        {
                            // Passing isIgnore as true makes each recipe value the text for every
                            // state, and in TextLib mode for every language too. For example, 2
                            // states and 3 languages give 6 entries per recipe value, doubled when
                            // the Disabled entry applies.
                            list.AddRange(GetActualDataSource(selectorModel, buildContext, true, recipeData.Value));
                        }

                    }
                    return list;
                }
                else
                {
                    // The settings service is cast to the formula service and its registers are
                    // grouped by key id. A null result or an empty grouping falls through to the
                    // state-text path in the else branch.
                    var variableGroup = buildContext.Services.ProjectSettingsService();
                    var variableGroupService = ((FenviDor.Hmi.FormulaLibrary.IReadonlyFormulaService)variableGroup)?.FormulaRegisters
                      .GroupBy(x => x.Key.Id);
                    // The recipe data is read by each register group's own recipe id, so every
                    // group adds the texts of its own recipe.
                    if (variableGroupService != null && variableGroupService.Count() > 0)
                    {

                        var list = new List<FontText>();


                        foreach (var variableKv in variableGroupService)
                        {
                            var dicRecipeDatas = RecipeFunctionDAL.GetListRecipeDataById(variableKv.Key.ToString());

                            foreach (var recipeData in dicRecipeDatas)
                            {
                                list.AddRange(GetActualDataSource(selectorModel, buildContext, true, recipeData.Value));
                            }


                        }

                        return list;
                    }
                    else
                    {
                        // This fallback matches the last branch of the method:
                        // language-independent selectors use the read-only per-state texts, and
                        // the rest use the configured text source.
                        if (selectorModel.SettingInfo.IsLanguageIndependent)
                        {
                        return ExtractNoLanguageDataSource(selectorModel, buildContext);
                        }

                        //1)获取数据源,根据是否是语言无关型进行分类
                        return GetActualDataSource(selectorModel, buildContext);
                    }
                    

                }
            }
            else
            {
                var variableGroup = buildContext.Services.ProjectSettingsService();

                // Any other root type uses the selector's own state texts, picked by whether they
                // are language-independent.
                if (selectorModel.SettingInfo.IsLanguageIndependent)
                {
                    return ExtractNoLanguageDataSource(selectorModel, buildContext);
                }

                return  GetActualDataSource(selectorModel, buildContext);
            }



        }

        /// <summary>
        /// 当选择器地址为动态获取的情况
        /// 1)如果是语言无关型，提取没有语言的数据源集合
        /// 2)如果是语言相关型，根据用户选择的文本来源提取不同的数据源集合
        /// </summary>
        /// <param name="selectorModel"></param>
        /// <param name="buildContext"></param>
        /// <param name="isIgnore"></param>
        /// <returns></returns>
        private static IEnumerable<FontText> GetActualDataSource(SingleSelectorModel selectorModel,
            IBuildContext buildContext, bool isIgnore = false,string value=null)
        {
            List<FontText> list = new List<FontText>();
            // Only TextLib and Tag are handled. Any other text source type returns an empty list.
            var textSourceType = selectorModel.SettingInfo.TextSourceUsingType;


            #region 直接指定
            if (textSourceType == SingleSelectorTextSourceType.TextLib)
            {
                //选择下拉列表框
                foreach (var stateItem in selectorModel.SettingInfo.SingleSelectorStateInfos)
                {
                    foreach (var cultureInfo in buildContext.Services.LanguageService().Languages)
                    {


                        var languageId = cultureInfo.Id;
                        var textInfo =
                            stateItem.LanguageTextInfos.SingleOrDefault(t => t.LanguageSN == languageId);
                        string text = "";
                        // The text library is queried only when isIgnore is false and no value is
                        // given. A non-empty value, or isIgnore being true, makes the given value
                        // the text for every state and language.
                        if (isIgnore == false && string.IsNullOrEmpty(value))
                        {
                            text = buildContext.Services.TextLibraryService().TryGetText(selectorModel.SettingInfo.TextLibId,
                                stateItem.Id, languageId);

                        
                        }
                        else
                        {
                            text = value;
                        }

                        // Empty text, whether from a missing library entry or an empty value, adds
                        // nothing. Otherwise the text's own FontInfo wins over the language's
                        // default font.
                        if (!string.IsNullOrEmpty(text))
                            //如果文本指定过字体就使用指定的字体，否则使用相应语言的字体
                            list.AddRange(textInfo != null
                                ? GetActualDataSource(textInfo.FontInfo, text, selectorModel)
                                : GetActualDataSource(cultureInfo.Font, text, selectorModel));
                    }
                }
            }
            #endregion

            #region 使用消息内容
            else if (textSourceType == SingleSelectorTextSourceType.Tag)
            {
          
                // Without a forced value, every non-empty stored language text across all states
                // is emitted with its own font. These texts are not filtered against the languages
                // from the language service.
                if (isIgnore == false && string.IsNullOrEmpty(value))
                {
                    foreach (var textInfo in selectorModel.SettingInfo.SingleSelectorStateInfos.SelectMany(e=>e.LanguageTextInfos).Where(o=>!string.IsNullOrEmpty(o.LanguageText)))
                    {
                        list.AddRange(GetActualDataSource(textInfo.FontInfo, textInfo.LanguageText, selectorModel));

                    }

            
                }
                else
                {
                    // With a forced value there is one entry, using the selector's general
                    // FontModel rather than per-language fonts.
                    list.AddRange(GetActualDataSource(selectorModel.SettingInfo.FontModel, value, selectorModel));


                }
            }
            #endregion
            return list;
        }

        /// <summary>
        /// 提取没有语言的数据源集合
        /// </summary>
        /// <param name="selectorModel"></param>
        /// <param name="buildContext"></param>
        /// <returns></returns>
        private static IEnumerable<FontText> ExtractNoLanguageDataSource(
            SingleSelectorModel selectorModel, IBuildContext buildContext)
        {
            var list = new List<FontText>();

            // CreateReadonlyText builds one text per state from the state info, the setting info,
            // and the language and text library services. Its resulting font and text are then
            // expanded like any other text.
            foreach (var text in selectorModel.SettingInfo.SingleSelectorStateInfos
                    .Select(singleSelectorStateInfo => SingleSelectorTextBuilder.SingleSelectorStateBuilder.CreateReadonlyText(singleSelectorStateInfo, selectorModel.SettingInfo, buildContext.Services.LanguageService(),buildContext.Services.TextLibraryService())))//根据多语言取得语言文本传入
            {
                list.AddRange(GetActualDataSource(text.Font, text.Text, selectorModel));
            }
            return list;
        }

        /// <summary>
        /// 根据文字内容获取实际数据源对象
        /// 若单选器使用启用控制地址，另外加入“禁用”文本
        /// </summary>
        /// <param name="font"></param>
        /// <param name="text"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private static IEnumerable<FontText> GetActualDataSource(IReadonlyFont font, string text,
            SingleSelectorModel info)
        {
            // This is a lazy iterator. Nothing is produced until it is enumerated, which the
            // callers' AddRange does at once.
            yield return new FontText(font, text);

            // The Disabled entry is added only when both conditions hold, so the glyphs for the
            // disabled caption are collected in the same font as the state text.
            if (info.NormalInfo.StateAttribType == StateAttribType.Bit
                && info.SettingInfo.IsUseEnableControlAddress)
            {
                yield return new FontText(font, Disabled);
            }
        }
    }
}
