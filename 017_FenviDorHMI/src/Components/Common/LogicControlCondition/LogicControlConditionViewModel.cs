/*
 * Screen for editing the condition items of a LogicControlConditionInfo. Items are added, edited
 * and deleted through a popup dialog, and AND and OR are offered as relations. The code keeps the
 * first item's relation at None: Add sets it when the list is empty, and Delete resets it on the
 * new first item. Edit and Delete are enabled only while an item is selected. Locate follows a
 * path of location frames. It expects the LogicCondition identity, then an optional index, opens
 * the popup for that item and passes the remaining frames to the popup.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using IoC = Caliburn.Micro.IoC;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;

#pragma warning disable 108

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    /// <summary>
    /// Logic control condition ViewModel
    /// </summary>
    public class LogicControlConditionViewModel : ConductorWithModel<object, LogicControlConditionInfo>, ILocator
    {
        #region Constructors

        public LogicControlConditionViewModel([NotNull] IDependencyResolver resolver, IWindowManager windowManager)
        {
            if(resolver == null) throw new ArgumentNullException(nameof(resolver));
            if(windowManager == null) throw new ArgumentNullException(nameof(windowManager));

            _resolver = resolver;
            _windowManager = windowManager;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Maps each relation choice to its display text. OnInitialize fills it with AND and OR
        /// only; None is not among the choices.
        /// </summary>
        public ObservableDictionary<RelationshipType, string> RelationshipTypes
        {
            get { return _relationshipTypes; }
            set
            {
                if(value == _relationshipTypes) return;
                _relationshipTypes = value;
                NotifyOfPropertyChange(() => RelationshipTypes);
            }
        }

        /// <summary>
        /// Setting the selection raises change notices for CanEdit and CanDelete, because both are
        /// computed from it.
        /// </summary>
        public LogicConditionItemInfo SelectedConditionItem
        {
            get { return _selectedConditionItem; }
            set
            {
                if(value == _selectedConditionItem) return;
                _selectedConditionItem = value;
                NotifyOfPropertyChange(() => SelectedConditionItem);
                NotifyOfPropertyChange(() => CanEdit);
                NotifyOfPropertyChange(() => CanDelete);
            }
        }

        /// <summary>
        /// Caliburn.Micro's Can-prefix convention uses this to enable the Edit action. The getter
        /// is computed from the selection.
        /// </summary>
        public bool CanEdit
        {
            get { return SelectedConditionItem != null; }
            set
            {
                if(value == _canEdit) return;
                _canEdit = value;
                NotifyOfPropertyChange(() => CanEdit);
            }
        }

        /// <summary>
        /// Enables the Delete action by the same convention, while an item is selected.
        /// </summary>
        public bool CanDelete
        {
            get { return SelectedConditionItem != null; }
            set
            {
                if(value == _canDelete) return;
                _canDelete = value;
                NotifyOfPropertyChange(() => CanDelete);
            }
        }

        #endregion

        #region ConductorWithModel Implements

        protected override void OnInitialize()
        {
            base.OnInitialize();
            RelationshipTypes = new ObservableDictionary<RelationshipType, string>
            {
                {RelationshipType.AND, "AND"},
                {RelationshipType.OR, "OR"}
            };
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Builds a new item from a new LogicConditionItemData and the model's services, then shows
        /// the popup. The item is added only when the dialog returns true. Cancel or close returns
        /// false or null, and the item is dropped.
        /// </summary>
        public void Add()
        {
            var viewModel = _resolver.Resolve<LogicConditionPopupViewModel>();
            viewModel.Model = _resolver.Resolve<LogicConditionItemInfo>().Load(new LogicConditionItemData(Model.DeviceService), Model.DeviceService, Model.AddressLabelService);
            var result = _windowManager.ShowDialog(viewModel);
            if(result == true)
            {
                // The first item has no preceding item to relate to. For example, on an empty
                // list, an item saved with AND is stored with None.
                if(!Model.LogicConditionItems.Any() && viewModel.Model != null)
                {
                    viewModel.Model.LogicRelation = RelationshipType.None;
                }
                Model.LogicConditionItems.Add(viewModel.Model);
            }
        }

        /// <summary>
        /// The popup edits the selected item in place. On OK, the selection notice is raised again
        /// so that bound views refresh the row.
        /// </summary>
        public void Edit()
        {
            if(SelectedConditionItem != null)
            {
                var viewModel = _resolver.Resolve<LogicConditionPopupViewModel>();
                viewModel.Model = SelectedConditionItem;
                var result = _windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                if(result == true)
                {
                    NotifyOfPropertyChange(() => SelectedConditionItem);
                }
            }
        }

        /// <summary>
        /// Needs a selection and a yes to the confirmation question. After removal, the new first
        /// item gets None. Example: for A(None), B(AND), C(OR), deleting A leaves B with None and C
        /// with OR.
        /// </summary>
        public void Delete()
        {
            if(SelectedConditionItem != null && MessageService.AskQuestion(StringParser.Parse("${res:LogicCondition_SureDelete}")))
            {
                Model.LogicConditionItems.Remove(SelectedConditionItem);
                if(Model.LogicConditionItems.Any())
                {
                    Model.LogicConditionItems.First().LogicRelation = RelationshipType.None;
                }
            }
        }

        /// <summary>
        /// Double-click opens the editor only when the event has an original source. Edit does
        /// nothing if no row is selected.
        /// </summary>
        public void ConditionGridDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if(e.OriginalSource != null)
            {
                Edit();
            }
        }

        #endregion

        #region ILocator

        public Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // An empty context throws, because this screen needs at least its identity frame.
            if(!locatingContext.HasFrame) throw new NotExpectedLocationFrameException(typeof(IdentityLocationFrame), ConditionControlLocationTable.LogicCondition);

            var identity = locatingContext.Dequeue<IdentityLocationFrame>();
            if(identity == ConditionControlLocationTable.LogicCondition)
            {
                // A path that ends at the identity frame completes at once without opening a
                // dialog.
                if(!locatingContext.HasFrame) return TaskExtensions.FromResult();

                var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
                // The index is used without a range check; an index outside the list makes the
                // indexer throw.
                var item = Model.LogicConditionItems[index];
                // Runs on the UI message loop. The popup is created and its modal ShowDialog is
                // queued as a separate invocation, so this code is not blocked. Locating then
                // continues inside the popup with the remaining frames. The dialog uses the locate
                // window's manager if the main window is a LocateWindow, and the IoC manager
                // otherwise.
                return MessageLoop.InvokeAsync(() =>
                                               {
                                                   var popupViewModel = _resolver.Resolve<LogicConditionPopupViewModel>();
                                                   popupViewModel.Model = item;

                                                   MessageLoop.InvokeAsyncAndForget(() =>
                                                                                    {
                                                                                        var locateWindowManager = (Application.Current.MainWindow as LocateWindow)?.WindowManager ?? IoC.Get<IWindowManager>();
                                                                                        locateWindowManager.ShowDialog(popupViewModel);
                                                                                    });

                                                   return popupViewModel.Locate(locatingContext, token, errorCallback);
                                               });
            }

            // Any identity other than LogicCondition throws.
            throw new NotRecognizedLocationFrameException(identity);
        }

        #endregion

        private readonly IDependencyResolver _resolver;
        private readonly IWindowManager _windowManager;
        private ObservableDictionary<RelationshipType, string> _relationshipTypes;
        private LogicConditionItemInfo _selectedConditionItem;
        private bool _canEdit;
        private bool _canDelete;
    }
}
