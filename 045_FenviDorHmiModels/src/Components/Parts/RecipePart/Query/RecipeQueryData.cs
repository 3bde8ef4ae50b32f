/*
 * Holds a recipe query part's configuration as a CSLA business object with three child sections:
 * query, import and export. It is made either with recipe defaults or from a RecipeQueryDto, and
 * SaveTo turns the children back into a new DTO. The IRecipeQuery members expose the same children
 * under interface types. Those interface types are what RecipeQueryAddressProvider,
 * RecipeQueryChecker and RecipeQueryLocationManager work with.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Common.GuiImport;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.Query
{
    [Serializable]
    public class RecipeQueryData : ReversableBusinessBase<RecipeQueryData>, IRecipeQuery
    {
        /// <summary>
        /// With a Child relationship, the section is managed by this object as a child rather than
        /// stored as a plain value.
        /// </summary>
        public static readonly PropertyInfo<GuiQueryData> GuiQueryProperty =
            RegisterProperty<GuiQueryData>(c => c.GuiQuery, RelationshipTypes.Child);

        public GuiQueryData GuiQuery
        {
            get { return GetProperty(GuiQueryProperty); }
            set { SetProperty(GuiQueryProperty, value); }
        }

        public static readonly PropertyInfo<GuiImportData> GuiImportProperty =
            RegisterProperty<GuiImportData>(c => c.GuiImport, RelationshipTypes.Child);

        public GuiImportData GuiImport
        {
            get { return GetProperty(GuiImportProperty); }
            set { SetProperty(GuiImportProperty, value); }
        }

        public static readonly PropertyInfo<GuiExportData> GuiExportProperty =
            RegisterProperty<GuiExportData>(c => c.GuiExport, RelationshipTypes.Child);

        public GuiExportData GuiExport
        {
            get { return GetProperty(GuiExportProperty); }
            set { SetProperty(GuiExportProperty, value); }
        }

        /// <summary>
        /// The explicit interface members return the concrete children typed as interfaces, so
        /// users of the interface get the same objects.
        /// </summary>
        IGuiQuery IRecipeQuery.GuiQuery
        {
            get { return GuiQuery; }
        }

        IGuiExport IRecipeQuery.GuiExport
        {
            get { return GuiExport; }
        }

        IGuiImport IRecipeQuery.GuiImport
        {
            get { return GuiImport; }
        }

        /// <summary>
        /// The query type is set to Recipe. Export defaults to daily saving into "CSV_Recipe", a
        /// non-empty SubDir, so RecipeQueryChecker's empty-subdirectory rule does not fire on a new
        /// part. Import keeps its own defaults.
        /// </summary>
        public RecipeQueryData()
        {
            GuiQuery = new GuiQueryData {QureyType = SearchType.Recipe};
            GuiExport = new GuiExportData
            {
                SaveMethod = HistoryDataSaveMethod.EveryDay,
                SubDir = "CSV_Recipe"
            };
            GuiImport = new GuiImportData();
        }

        public RecipeQueryData([NotNull] FenviDor.Components.Parts.RecipePart.RecipeQueryDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // Authorization and rule checks are skipped while the DTO's three sections are loaded.
            using (BypassPropertyChecks)
            {
                GuiQuery = new GuiQueryData(dto.GuiQuery);
                GuiExport = new GuiExportData(dto.GuiExport);
                GuiImport = new GuiImportData(dto.GuiImport);
            }
        }

        /// <summary>
        /// SaveTo dereferences all three children, which both constructors set.
        /// </summary>
        public FenviDor.Components.Parts.RecipePart.RecipeQueryDto SaveTo()
        {
            return new FenviDor.Components.Parts.RecipePart.RecipeQueryDto
            {
                GuiQuery = GuiQuery.SaveTo(),
                GuiExport = GuiExport.SaveTo(),
                GuiImport = GuiImport.SaveTo()
            };
        }
    }
}
