/*
 * Validates a recipe query part and records each problem on the rule context, at the location of
 * the setting that caused it. It checks two export settings first. It then runs AddressUtils.Check
 * over every address the part's address provider reports.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.Query
{
    public class RecipeQueryChecker : IChecker
    {
        private readonly IRecipeQuery _model;

        public RecipeQueryChecker(IRecipeQuery model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // This rule applies only when export is on and UseRegSubDir is off. In that case an
            // empty SubDir is reported at parent/RecipeExport/SubDir; RecipeQueryData's default
            // "CSV_Recipe" passes.
            if (_model.GuiExport.UseExport && !_model.GuiExport.UseRegSubDir && _model.GuiExport.SubDir == string.Empty)
            {
                ruleContext.AddErrorResult(
                    ICSharpCode.Core.StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.RecipeFileNameNotEmpty}"),
                    parentLocation.AppendNew(RecipeQueryLocationTable.RecipeExport).AppendNew(
                        GuiExportLocationTable.SubDir));
            }

            // A password-protected export with an empty password is reported at
            // parent/RecipeExport/Password.
            if (_model.GuiExport.UseExport && _model.GuiExport.UsePassword && _model.GuiExport.Password == string.Empty)
            {
                ruleContext.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse("${res:Hmi.Main.Export.PasswordValid}"),
                    parentLocation.AppendNew(RecipeQueryLocationTable.RecipeExport).AppendNew(
                        GuiExportLocationTable.Password));
            }

            // Each search result carries its own location, so an address error points into the
            // query, export or import section it came from.
            foreach (var addressSearchResult in new RecipeQueryAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, true);
            }
        }
    }
}
