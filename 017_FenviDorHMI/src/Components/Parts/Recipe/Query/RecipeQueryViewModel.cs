/*
 * Hosts the recipe query, export and import sub-views as children of one conductor that are all
 * active at once, each bound to the matching part of a RecipeQueryInfo model. OnInitialize creates
 * the three child view models and wires change handlers on the query settings. When the query use
 * or type changes, or any child of the query model changes, the handlers find the recipe's formula
 * in the current project. The model then recomputes how many words its search, keyword, extension
 * and parameter addresses occupy. A keyword bit-mode message triggers only the keyword recount,
 * and Locate forwards navigation to whichever child the next location frame names.
 */
using Torvoto.Infrastructure;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.GuiExport;
using FenviDor.Hmi.Components.Common.GuiImport;
using FenviDor.Hmi.Components.Common.GuiQuery;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.View;
using System;
using System.Linq;
using System.Threading;
using ICSharpCode.Core;
using System.ComponentModel;
using Csla.Core;
using Torvoto.Services;
using System.Threading.Tasks;

namespace FenviDor.Hmi.Components.Parts.Recipe.Query
{
    public sealed class RecipeQueryViewModel : ConductorWithModel<object, RecipeQueryInfo>.Collection.AllActive, ILocator, IHandle<KeywordUseWordAsBitChangedMessage>
    {
        private readonly IDependencyResolver _resolver;

        private GuiQueryViewModel _queryView;

        private GuiExportViewModel _exportView;

        private GuiImportViewModel _importView;

        /// <summary>
        /// Joins the model's current validation errors into one message for display.
        /// </summary>
        public string ValidationErrorMessages => ModelHelper.GetValidationErrorMessages(Model);

        public GuiQueryViewModel QueryView
        {
            get => _queryView;
            set
            {
                // The same reference returns early, so no change notification fires.
                if (value == _queryView)
                    return;

                _queryView = value;
                NotifyOfPropertyChange(() => QueryView);
            }
        }

        public GuiExportViewModel ExportView
        {
            get => _exportView;
            set
            {
                if (value == _exportView)
                    return;

                _exportView = value;
                NotifyOfPropertyChange(() => ExportView);
            }
        }

        public GuiImportViewModel ImportView
        {
            get => _importView;
            set
            {
                if (value == _importView)
                {
                    return;
                }

                _importView = value;
                NotifyOfPropertyChange(() => ImportView);
            }
        }

        public RecipeQueryViewModel(IDependencyResolver resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException(nameof(resolver));

            _resolver = resolver;
            // The title is looked up from the resource string table.
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.TextLib.Search}");
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Only a final close detaches the PropertyChanged handler; a plain deactivation keeps
            // it, so changes still trigger recounts when the view returns.
            if (close && QueryView.Model != null)
                QueryView.Model.PropertyChanged -= GuiQueryView_PropertyChanged;
        }

        void GuiQueryView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Walks up from the query model to the RecipeDisplayInfo that owns it: the query
            // model, its parent RecipeQueryInfo, that model's Data, and then Data's parent. Any
            // break in this chain, or a missing Model, ends the handler without doing anything.
            RecipeDisplayInfo dataView = (((BusinessBase)QueryView.Model)?.Parent as RecipeQueryInfo)?.Data.Parent as RecipeDisplayInfo;
            if (dataView == null || Model == null)
                return;

            Guid? dataSourceId = dataView.RecipeSetting.RecipeId;

            // The formula whose Id matches the recipe's RecipeId supplies the data for the counts;
            // if no project is open or no formula matches, the update is skipped.
            IFormulaInfo dataSource = HmiServices.ProjectService.CurrentProject?.Services.FormulaService.Formulas.FirstOrDefault(t => t.Id == dataSourceId);
            if (dataSource == null)
                return;

            // 处理对应属性改变 实时刷新
            if (e.PropertyName == GuiQueryInfo.UseQueryProperty.Name ||
                e.PropertyName == GuiQueryInfo.QureyTypeProperty.Name)
            {
                Model.UpdateSearchAddressOccupiedWord(dataSource);
                Model.UpdateKeywordSearchAddressOccupiedWord(dataSource);
                Model.UpdateSearchExtensionAddressOccupiedWord(dataSource);
                Model.UpdateParameterAddressOccupiedWord(dataSource);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            QueryView = _resolver.Resolve<GuiQueryViewModel>();
            QueryView.Model = Model.GuiQuery;
            QueryView.ElementType = GuiQueryElementType.Recipe;
            // Without a query model, the query child is neither wired nor activated, while export
            // and import are activated in every case.
            if (QueryView.Model != null)
            {
                QueryView.Model.PropertyChanged += GuiQueryView_PropertyChanged;
                // Removing the ChildChanged handler before adding it keeps a single subscription
                // if initialization runs again; this event binds to the ChildChangedEventArgs
                // overload of the handler.
                QueryView.Model.ChildChanged -= GuiQueryView_PropertyChanged;
                QueryView.Model.ChildChanged += GuiQueryView_PropertyChanged;
                ActivateItem(QueryView);
            }

            ExportView = _resolver.Resolve<GuiExportViewModel>();
            ExportView.Model = Model.GuiExport;
            // Day-based export is turned off for recipe data.
            ExportView.CanExportByDay = false;
            ActivateItem(ExportView);

            ImportView = _resolver.Resolve<GuiImportViewModel>();
            ImportView.Model = Model.GuiImport;
            ActivateItem(ImportView);
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The next frame is taken off the context, so the chosen child sees only the frames
            // after it; a frame matching none of the three locates nothing.
            IdentityLocationFrame locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (locationFrame == RecipeQueryLocationTable.RecipeQuery)
            {
                QueryView.Locate(locatingContext, token, errorCallback);
            }
            else if (locationFrame == RecipeQueryLocationTable.RecipeExport)
            {
                ExportView.Locate(locatingContext, token, errorCallback);
            }
            else if (locationFrame == RecipeQueryLocationTable.RecipeImport)
            {
                ImportView.Locate(locatingContext, token, errorCallback);
            }

            // Returns a completed task once the child call has been made.
            return TaskExtensions.FromResult();
        }

        public void Handle(KeywordUseWordAsBitChangedMessage message)
        {
            RecipeDisplayInfo dataView = (((BusinessBase)QueryView.Model)?.Parent as RecipeQueryInfo)?.Data.Parent as RecipeDisplayInfo;
            if (dataView == null || Model == null)
                return;

            Guid? dataSourceId = dataView.RecipeSetting.RecipeId;

            IFormulaInfo dataSource = HmiServices.ProjectService.CurrentProject?.Services.FormulaService.Formulas.FirstOrDefault(t => t.Id == dataSourceId);
            if (dataSource == null)
                return;


            // This message leads only to the keyword search recount; the other three address sizes
            // are not recomputed.
            Model.UpdateKeywordSearchAddressOccupiedWord(dataSource);
        }

        /// <summary>
        /// This ChildChanged overload of the handler finds the recipe formula the same way, but
        /// recounts all four addresses for any child change, without checking property names.
        /// </summary>
        private void GuiQueryView_PropertyChanged(object sender, ChildChangedEventArgs e)
        {
            RecipeDisplayInfo dataView = (((BusinessBase)QueryView.Model)?.Parent as RecipeQueryInfo)?.Data.Parent as RecipeDisplayInfo;
            if (dataView == null || Model == null)
                return;

            Guid? dataSourceId = dataView.RecipeSetting.RecipeId;

            IFormulaInfo dataSource = HmiServices.ProjectService.CurrentProject?.Services.FormulaService.Formulas.FirstOrDefault(t => t.Id == dataSourceId);
            if (dataSource == null)
                return;

            // 处理对应属性改变 实时刷新

            Model.UpdateSearchAddressOccupiedWord(dataSource);
            Model.UpdateKeywordSearchAddressOccupiedWord(dataSource);
            Model.UpdateSearchExtensionAddressOccupiedWord(dataSource);
            Model.UpdateParameterAddressOccupiedWord(dataSource);
        }
    }
}
