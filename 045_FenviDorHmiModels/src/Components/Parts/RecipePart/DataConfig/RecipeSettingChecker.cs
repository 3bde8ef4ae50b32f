/*
 * Validates a recipe display component's settings and reports each problem to the rule context as
 * an error tied to a location. Check runs in a fixed order: the selected recipe must be set and
 * exist, otherwise it stops early. Next the recipe-group-name rule is applied, either to the
 * selected formula or to every formula in the project depending on display format. Then text
 * library references for used items, the used-item count and finally every address the settings
 * expose are checked. Two static fields cache a language-dependent message shared by all
 * instances.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Services;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig
{
    /// <summary>
    /// 配方显示结构体参数的检查器
    /// </summary>
    public class RecipeSettingChecker : IChecker
    {
        /// <summary>
        /// 配方设置实体
        /// </summary>
        private readonly IRecipeSetting _model;

        /// <summary>
        /// 配方列表实体基类
        /// </summary>
        private readonly IRecipeNormalSetting _recipeDisplay;

        /// <summary>
        /// RecipeSettingChecker
        /// </summary>
        /// <param name="model">配方设置模型</param>
        /// <param name="recipeDisplay">RecipeDisplay</param>
        public RecipeSettingChecker(IRecipeSetting model,IRecipeNormalSetting recipeDisplay)
        {
            // Both arguments are required; a null for either throws ArgumentNullException at
            // construction, so Check never sees null fields.
            _model = model ?? throw new ArgumentNullException("model");
            _recipeDisplay = recipeDisplay ?? throw new ArgumentNullException("_recipeDisplay");
        }

        /// <summary>
        /// Static, so shared by every checker instance and kept between calls; holds the language
        /// code seen when the cached message was last parsed.
        /// </summary>
        private static string OldLanguage = string.Empty;

        /// <summary>
        /// Cached parsed message for OldLanguage; re-parsed only when the current language differs
        /// from OldLanguage.
        /// </summary>
        private static string LastCurrentStr = string.Empty;
        /// <inheritdoc/>
        public void Check([NotNull]IRuleContext ruleContext, [NotNull]Location parentLocation)
        {
            if (ruleContext == null) { throw new ArgumentNullException("ruleContext"); }
            if (parentLocation == null) { throw new ArgumentNullException("parentLocation"); }

            //配方不能为空
            if (_model.RecipeId == null || _model.RecipeId == Guid.Empty)
            {
                // A missing or empty recipe id makes the remaining checks meaningless, so only
                // this error is reported and Check returns.
                ruleContext.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelectRecipeSource}"), parentLocation.AppendNew(RecipeSettingLocationTable.RecipeId));
                return;
            }
            //配方存在性检查
            if (!ruleContext.Services.FormulaService.Exists((Guid)_model.RecipeId))
            {
                // The cast is safe here because the null case returned above.
                ruleContext.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.RecipeSourceNotExist}"), parentLocation.AppendNew(RecipeSettingLocationTable.RecipeId));
                return;
            }
            //配方组名称检查(选中的配方名称有改变的检查)
            var recipeNormalData = _recipeDisplay as RecipeNormalData;
            // Format 0, or format 1 without an entered address, checks only the selected formula;
            // any other case, e.g. format 1 with IsEnterAddress true, checks every formula in the
            // project.
            if(recipeNormalData.ShowDataConfig.DisplayFormat == 0 || (recipeNormalData.ShowDataConfig.DisplayFormat == 1 && !recipeNormalData.IsEnterAddress))
            {
                // Goes through the current project's services rather than ruleContext, and the
                // null-conditional calls make formula null when either service is absent, skipping
                // this check.
                var formula = Services.HmiServices.ProjectService.CurrentProject.Services
                    ?.FormulaService?.GetFormula(Guid.Parse(_model.RecipeId.ToString()));
                if (formula != null)
                {
                    var formulaInfo = formula;
                    var isSetRecipeName = formulaInfo.DataProperty.IsSetRecipeName;
                    var recipe = _model as RecipeSettingData;
                    var recipeName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                    var existItem = (recipe.RecipeItemSettingList).FirstOrDefault(x => x.DataItemName == recipeName);

                    // In format 1 the selected formula must have its recipe name set; the error
                    // points to that formula's normal initialization page rather than to this
                    // component.
                    if (recipeNormalData.ShowDataConfig.DisplayFormat == 1)
                    {
                        if (!isSetRecipeName)
                        {
                            var location = new Location();
                            location = location.AppendNew(RootLocationTable.Formula)
                                .AppendNew(new FormulaLocationFrame(formulaInfo.Id, formulaInfo.Normal.Name))
                                .AppendNew(FormulaLocationTable.Normal)
                                .AppendNew(FormulaNormalLocationTable.Initialization);
                            var msg = string.Format(StringParser.Parse("${res:The.recipe.group.must.be.checked.in.the.drop.down.list}"), formulaInfo.Normal.Name);
                            ruleContext.AddErrorResult(msg, location);
                        }
                    }
                    else
                    {
                        // Format 0 reports nothing here; it only refreshes the cached message when
                        // the UI language has changed since the last call.
                        var str = FenviDor.LanguageCodeService.GetCurrentLanguage();
                        if (OldLanguage != str)
                        {
                            OldLanguage = str;
                            LastCurrentStr = StringParser.Parse("${res:The.recipe.group.name.has.changed.please.check.again}");
                        }
                    }
                }
            }
            else
            {
                // A null formula collection skips this branch; null entries are skipped, and each
                // formula lacking a recipe name gets its own error.
                var formulas = Services.HmiServices.ProjectService.CurrentProject.Services?.FormulaService?.Formulas;
                if (null != formulas)
                {
                    foreach (var f in formulas)
                    {
                        if (null != f)
                        {
                            IFormulaInfo formulaInfo = f;
                            if (!formulaInfo.DataProperty.IsSetRecipeName)
                            {
                                var location = new Location();
                                location = location.AppendNew(RootLocationTable.Formula)
                                    .AppendNew(new FormulaLocationFrame(f.Id, f.Normal.Name))
                                    .AppendNew(FormulaLocationTable.Normal)
                                    .AppendNew(FormulaNormalLocationTable.Initialization);
                                var msg = string.Format(StringParser.Parse("${res:The.recipe.group.must.be.checked.in.the.drop.down.list}"), formulaInfo.Normal.Name);
                                ruleContext.AddErrorResult(msg, location);
                            }
                        }
                    }
                }
            }
            // Without labels each used item needs a title from the text library: an empty id and
            // an id not in the library give different messages, both located at the recipe items
            // frame.
            if (!_model.RecipeCommonSetting.UseLabel)
            {
                foreach (IRecipeItemSetting addSetting in _model.RecipeConfigures.ToList().Where(p => p.IsUse))
                {
                    if (addSetting.TitleDescriptionId == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(TextLibItemCannotBeEmpty(), parentLocation.AppendNew(RecipeSettingLocationTable.RecipeItems));
                    }
                    else
                    {
                        if (!ruleContext.Services.TextLibraryService.Items.Contains(addSetting.TitleDescriptionId))
                        {
                            ruleContext.AddErrorResult(TextLibItemNotExist(), parentLocation.AppendNew(RecipeSettingLocationTable.RecipeItems));
                        }
                    }
                }
            }
            // Only items with IsUse count; 1000 passes and 1001 reports one error, independent of
            // the label check above.
            var cfgCount = _model.RecipeConfigures.ToArray().Count(t => t.IsUse);
            if (cfgCount > 1000)
            {
                ruleContext.AddErrorResult(Fs.StringParser.Parse("${res:RecipeMaxGuiDisplayItems}"), parentLocation.AppendNew(RecipeSettingLocationTable.RecipeItems));
            }
            //地址检查
            var provider = new RecipeSettingAddressProvider(_model);
            // The provider collects the addresses in these settings together with their locations
            // under parentLocation, so each address error points at its own field.
            var addressList = provider.GetAddresses(parentLocation);
            foreach (AddressSearchResult searchResult in addressList)
            {
                Address.AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, false);
            }
        }

        /// <summary>
        ///当基本配方配置文本库条目ID不存在时
        /// </summary>
        public static string TextLibItemCannotBeEmpty()
        {
            // Public and static so the localized message can be built without an instance; parsed
            // again on every call.
            return Fs.StringParser.Parse("${res:请选择一个文本库条目。}");
        }
        /// <summary>
        /// 当基本配方配置文本库条目ID不存在时
        /// </summary>
        public static string TextLibItemNotExist()
        {
            // Used when a title id is set but the text library no longer contains it.
            return Fs.StringParser.Parse("${res:引用的文本库条目不存在。}");
        }
    }
}
