/*
 * Backs the macro editor dialog: it loads the project's macro library, keeps a set of open source
 * documents, and lets the user create, edit, copy, paste and delete macros and their address
 * aliases. Selecting a macro sets the Can* flags through MacroSelChanged. Handlers that
 * Docs_PropertyChanged moves to whichever document becomes active mirror that document's edit
 * state. Search position lives in cursor fields shared by SearchNext, ReplaceCurrentSelection and
 * CancelSearch, while SearchNew lists matches across all macros of the current type. Compile
 * saves, decrypts when needed and builds the selected macro, collecting compiler messages into
 * TaskList; macro source also passes through MacroService encrypt and decrypt calls around saves,
 * searches and inserts, and closing applies or reverts pending edits on the macros.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Caliburn.Micro;
using Csla.Core;
using ContinuousLinq;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Obdetor.Commons.Windows.Converters;
using Torvoto.Obdetor.Commons.Windows.Interop;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using Torvoto.FsDataException;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls;
using FenviDor.Locating;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit;
using ICSharpCode.Core;
using MessageService = FenviDor.Services.Fs.MessageService;
using PresentationMessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Macro
{
    /// <summary>
    /// 宏编辑界面
    /// </summary>
    public sealed class MacroViewModel : DialogScreenBase<MacroLibInfo>
    {
        /// <summary>
        /// Starting window size handed to DefaultWindowSize by both constructors; OnWindowLoaded
        /// later sets a minimum of 800 by 600 on top of it.
        /// </summary>
        private static readonly Size DefaultSize = new Size(880, 610);

        /// <summary>
        /// Macro type used by CreateMacro to pick the name prefix and template, and by SearchNew to
        /// limit which macros are scanned; setting the same value again raises no notification.
        /// </summary>
        private MacroType _currentMacroType;

        /// <summary>
        /// 构造MacroViewModel
        /// </summary>
        /// <param name="isSelectMode">是否为选择模式</param>
        /// <param name="isCreateMode">是否为创建模式</param>
        /// <param name="defaultType">默认选中宏</param>
        public MacroViewModel(bool isSelectMode,
                              bool isCreateMode,
                              MacroType defaultType = MacroType.CommonMacro) : base(null, true)
        {
            // FilteredMacros is built here as a ContinuousLinq query over Model.Macros, fixed to
            // defaultType. It follows additions to and removals from the library, but a later
            // change of CurrentMacroType does not rebuild it.
            DefaultWindowSize = DefaultSize;
            Model = FsProjectService.CurrentProject.MacroLib;
            IsSelectMode = isSelectMode;
            IsCreateMode = isCreateMode;
            DisplayName = defaultType == MacroType.CommonMacro ? "${res:CommonMacro}".Translate() : "${res:SubMacro}".Translate();
            Docs = new Documents();
            SearchDirection = SearchDirection.Backward;
            InputHelperTree = Macro.InputHelperTree.Instance;
            // _propertyChangedHandler holds one delegate instance, so Docs_PropertyChanged and
            // OnViewClosed attach and detach the same object.
            _propertyChangedHandler = ActiveDoc_PropertyChanged;
            CurrentMacroType = defaultType;
            FilteredMacros = Model.Macros.Where(t => t.MacroType == defaultType);
        }

        /// <summary>
        /// 构造MacroViewModel并选中指定的宏
        /// </summary>
        /// <param name="id">宏的标识</param>
        /// <param name="isSelectMode">是否为选择模式</param>
        /// <param name="defaultType">默认选中宏</param>
        public MacroViewModel(Guid id,
                              bool isSelectMode = false,
                              MacroType defaultType = MacroType.CommonMacro) : base(null, true)
        {
            // This constructor preselects the macro with the given id and leaves IsCreateMode
            // false, so OnMacroViewLoaded opens that macro instead of creating one. SelMacro is
            // null when no macro carries the id.
            DefaultWindowSize = DefaultSize;
            Model = FsProjectService.CurrentProject.MacroLib;
            // Assigning SelMacro already runs MacroSelChanged, so the Can* flags match the
            // preselected macro before the view exists.
            SelMacro = Model.Macros.FirstOrDefault(t => t.UniqueId == id);
            IsSelectMode = isSelectMode;
            DisplayName = defaultType == MacroType.CommonMacro ? "${res:CommonMacro}".Translate() : "${res:SubMacro}".Translate();
            Docs = new Documents();
            SearchDirection = SearchDirection.Backward;
            InputHelperTree = Macro.InputHelperTree.Instance;
            _propertyChangedHandler = ActiveDoc_PropertyChanged;
            CurrentMacroType = defaultType;
            FilteredMacros = Model.Macros.Where(t => t.MacroType == defaultType);
        }

        /// <summary>
        /// Resolves a location path. The first frame is a macro id and, when another frame follows,
        /// an index into that macro's AddressCollection. With only the id frame it returns a
        /// completed task and does nothing more. Otherwise it queues the alias dialog for that
        /// entry, saves the whole library if the dialog returns true, and hands the rest of the
        /// context to the dialog's own Locate so deeper frames are resolved inside it.
        /// </summary>
        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            var id = locatingContext.Dequeue<GuidIdentityLocationFrame>().Id;

            if (!locatingContext.HasFrame)
            {
                return TaskExtensions.FromResult();
            }

            var index = locatingContext.Dequeue<IndexLocationFrame>().Index;
            // First throws InvalidOperationException when no macro in the library carries the id.
            var macro = Model.Macros.First(t => t.UniqueId == id);
            var viewModel = new AddressDeclareViewModel(macro.AddressCollection[index], false, CanInsertSelectedMacroAddressAtCaret);

            // InvokeAsyncAndForget queues the modal ShowDialog instead of blocking here, so Locate
            // can return the dialog's locate task at once.
            MessageLoop.InvokeAsyncAndForget(() =>
            {
                if (FenviDor.Services.Fs.WindowManager.ShowDialog(viewModel, null, null) == true)
                {
                    Model.Save();
                }
            });

            return viewModel.Locate(locatingContext, token, errorCallback);
        }

        /// <summary>
        /// 宏类型
        /// </summary>
        public MacroType CurrentMacroType
        {
            get => _currentMacroType;
            set
            {
                if (value == _currentMacroType) return;
                _currentMacroType = value;
                NotifyOfPropertyChange(() => CurrentMacroType);
            }
        }

        private ReadOnlyContinuousCollection<MacroInfo> _filteredMacros;

        public ReadOnlyContinuousCollection<MacroInfo> FilteredMacros
        {
            get => _filteredMacros;

            set
            {
                if (Equals(value, _filteredMacros)) return;
                _filteredMacros = value;
                NotifyOfPropertyChange(() => FilteredMacros);
            }
        }

        private MacroInfo _selMacro;

        /// <summary>
        /// 选中的宏
        /// </summary>
        public MacroInfo SelMacro
        {
            // The setter has no equality check: every assignment, even of the current value,
            // reruns MacroSelChanged and raises the notification. A null value turns the
            // macro-level commands off.
            get => _selMacro;
            set
            {
                _selMacro = value;
                MacroSelChanged();
                NotifyOfPropertyChange(() => SelMacro);
            }
        }

        private ICommand _changeMacroAddressCommand;

        /// <summary>
        /// 修改宏地址
        /// </summary>
        public ICommand ChangeMacroAddressCommand => _changeMacroAddressCommand ?? (_changeMacroAddressCommand = new DelegateCommand(ChangeMacroAddress));

        private MacroAddressInfo _selMacroAddress;

        /// <summary>
        /// 选中的宏地址
        /// </summary>
        public MacroAddressInfo SelMacroAddress
        {
            get => _selMacroAddress;
            set
            {
                // The three Can* properties below are computed from SelMacroAddress and the active
                // document, so they are re-notified here for bound buttons to re-evaluate.
                _selMacroAddress = value;
                NotifyOfPropertyChange(() => SelMacroAddress);
                NotifyOfPropertyChange(() => CanInsertSelectedMacroAddressAtCaret);
                NotifyOfPropertyChange(() => CanChangeMacroAddress);
                NotifyOfPropertyChange(() => CanDelMacroAddress);
            }
        }

        private System.Collections.Generic.List<MacroAddressInfo> _selMacroAddressList;

        /// <summary>
        /// 选中的多个宏地址
        /// </summary>
        public System.Collections.Generic.List<MacroAddressInfo> SelMacroAddressList
        {
            get => _selMacroAddressList;
            set
            {
                _selMacroAddressList = value;
                NotifyOfPropertyChange(() => SelMacroAddressList);
            }
        }

        /// <summary>
        /// Called by the view with its selected items as a non-generic IList. While DelMacroAddress
        /// has MoneDel set, the call is ignored, so the list being removed is not replaced
        /// mid-loop. Otherwise the list is rebuilt: a null argument leaves it empty, and Cast
        /// throws if any item is not a MacroAddressInfo.
        /// </summary>
        public void SelChanged(object selItems)
        {
            if (!MoneDel)
            {
                SelMacroAddressList = new List<MacroAddressInfo>();
                if (selItems != null)
                {
                    List<MacroAddressInfo> list = ((System.Collections.IList)selItems).Cast<MacroAddressInfo>().ToList();
                    SelMacroAddressList = list;
                }
            }
        }
        public bool IsSelectMode { get; }
        public bool IsCreateMode { get; }
        public Documents Docs { get; set; }
        /// <summary>
        /// OpenMacro sets this to 1 to select index 1 of the left pad when a document is shown.
        /// </summary>
        private int _leftPadIndex;
        public int LeftPadIndex
        {
            get => _leftPadIndex;
            set
            {
                _leftPadIndex = value;
                NotifyOfPropertyChange(() => LeftPadIndex);
            }
        }

        public InputHelperTree InputHelperTree { get; set; }

        private InputHelperItem _selInputHelper;

        public InputHelperItem SelInputHelper
        {
            get => _selInputHelper;
            set
            {
                // A null value is stored without a notification and without opening the helper
                // panel; a non-null value notifies and then shows the input helper tab of the
                // lower pane.
                _selInputHelper = value;

                if (value is not null)
                {
                    NotifyOfPropertyChange(() => SelInputHelper);
                    ActivateInputHelperPanel();
                }
            }
        }

        private string _inputHelperCodePreview;

        public string InputHelperCodePreview
        {
            get => _inputHelperCodePreview;
            set
            {
                // CanInsertCode depends on this text being non-blank, so it is re-notified
                // together with it.
                if (value == _inputHelperCodePreview) return;
                _inputHelperCodePreview = value;
                NotifyOfPropertyChange(() => InputHelperCodePreview);
                NotifyOfPropertyChange(() => CanInsertCode);
            }
        }

        /// <summary>
        /// One-based line number used by Goto and GotoSelectedMacro; Goto clamps it to the document
        /// before use.
        /// </summary>
        private int _gotoLine = 1;

        public int GotoLine
        {
            get => _gotoLine;
            set
            {
                if (value == _gotoLine) return;
                _gotoLine = value;
                NotifyOfPropertyChange(() => GotoLine);
            }
        }
        private string _searchText = string.Empty;
        private string _replaceText = string.Empty;
        /// <summary>
        /// Search cursor state shared by SearchNext, ReplaceCurrentSelection and CancelSearch. The
        /// two doc indexes point into Model.Macros, the offsets are character positions in the
        /// source text, and -1 in each means no search is in progress. The origin pair records
        /// where the search began, so SearchNext can tell when it has wrapped back.
        /// </summary>
        private int _curSearchDocIndex = -1;
        private int _curDocOffset = -1;
        private int _originSearchDocIndex = -1;
        private int _originDocOffset = -1;
        private ObservableCollection<MacroSearchItem> _macroSearchItems = new ObservableCollection<MacroSearchItem>();
        private readonly PropertyChangedEventHandler _propertyChangedHandler;
        private bool _debugReentranceGuard;

        /// <summary>
        /// Compiler messages of the last Compile run; it is cleared when a build starts and filled
        /// from the dispatcher as messages arrive.
        /// </summary>
        public IList<TaskItem> TaskList { get; } = new ObservableCollection<TaskItem>();

        private string _statusMessage = "${res:就绪}".Translate();
        private bool _canChangeMacro;
        private bool _canDelMacro;
        private bool _canCreateMacroAddress;
        private bool _canChanageMacroAddress;
        private bool _canDelMacroAddress;
        private bool _canUndo;
        private bool _canRedo;
        private bool _canCut;
        private bool _canCopy;
        /// <summary>
        /// Becomes true the first time SearchNext finds its cursor on the origin position; reaching
        /// the origin again while it is set ends the search.
        /// </summary>
        private bool _atOrigin;
        /// <summary>
        /// The lower pane starts collapsed and is opened by ActivateTaskListPanel or
        /// ActivateInputHelperPanel.
        /// </summary>
        private bool _isLowerPaneCollapsed = true;

        private NativeWindowHelper _nativeWindowHelper;

        private MacroSearchItem _selectedMacroSearchItem;

        /// <summary>
        /// Moves the edit-state handlers to whichever document became active. All documents are
        /// detached first, so only the active one feeds CanUndo, CanRedo, CanCut and CanCopy. With
        /// no active document (index -1), those four flags are cleared instead. Other property
        /// names are ignored.
        /// </summary>
        private void Docs_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "ActiveDocIndex")
            {
                return;
            }

            NotifyOfPropertyChange(() => CanInsertSelectedMacroAddressAtCaret);

            foreach (var document in Docs)
            {
                document.PropertyChanged -= _propertyChangedHandler;
                document.InvokeAddressAliasWizard -= OnDocumentInvokeAddressAliasWizard;
                document.InvokeFunctionHelperWizard -= OnDocumentInvokeFunctionHelperWizard;
            }

            if (Docs.ActiveDocIndex != -1)
            {
                var activeDoc = Docs.ActiveDoc;
                activeDoc.PropertyChanged += _propertyChangedHandler;
                activeDoc.InvokeAddressAliasWizard += OnDocumentInvokeAddressAliasWizard;
                activeDoc.InvokeFunctionHelperWizard += OnDocumentInvokeFunctionHelperWizard;
                return;
            }

            CanRedo = false;
            CanUndo = false;
            CanCut = false;
            CanCopy = false;
        }

        /// <summary>
        /// Raised by the active document with extracted text. When the text names a known function,
        /// the helper item is selected, which opens the input helper panel through the
        /// SelInputHelper setter; unknown names do nothing.
        /// </summary>
        private void OnDocumentInvokeFunctionHelperWizard(object sender, TextExtractionEventArgs e)
        {
            var helperItem = InputHelperTree.TryGetFunctionByName(e.Text);

            if (helperItem is not null)
            {
                SelInputHelper = helperItem;
            }
        }

        /// <summary>
        /// Looks up an alias with exactly the extracted name in the selected macro and opens its
        /// edit dialog through EditMacroAddress; no selected macro or no match does nothing.
        /// </summary>
        private void OnDocumentInvokeAddressAliasWizard(object sender, TextExtractionEventArgs e)
        {
            var address = SelMacro?.AddressCollection.FirstOrDefault(x => x.Name == e.Text);

            if (address is null)
            {
                return;
            }

            EditMacroAddress(address);
        }

        /// <summary>
        /// Attached only to the active document, so Docs.ActiveDoc is read here without a null
        /// check. It copies the four edit flags and re-notifies the properties computed from the
        /// active document.
        /// </summary>
        private void ActiveDoc_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CanRedo = Docs.ActiveDoc.CanRedo;
            CanUndo = Docs.ActiveDoc.CanUndo;
            CanCut = Docs.ActiveDoc.CanCut;
            CanCopy = Docs.ActiveDoc.CanCopy;
            NotifyOfPropertyChange(() => ActiveCodeBox);
            NotifyOfPropertyChange(() => CanSaveAll);
            NotifyOfPropertyChange(() => CanSave);
        }

        /// <summary>
        /// Builds the view and wires two keyboard commands. Ctrl+S is added to the shared gesture
        /// list of ApplicationCommands.Save, and Ctrl+Shift+S goes to a local RoutedUICommand. Both
        /// bindings find their view model from the sender through ViewModelLocator instead of
        /// capturing this instance. OnMacroViewLoaded is queued on the view's dispatcher at Loaded
        /// priority, so it runs once loading is done.
        /// </summary>
        protected override object CreateView()
        {
            _debugReentranceGuard = true;

            ApplicationCommands.Save.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Control));

            var saveBinding = new CommandBinding(ApplicationCommands.Save,
                                                 (sender, e) => ((MacroViewModel)ViewModelLocator.LocateForView(sender)).Save(),
                                                 (sender, e) => e.CanExecute = ((MacroViewModel)ViewModelLocator.LocateForView(sender)).CanSave);

            var saveAllCommand = new RoutedUICommand
            {
                InputGestures = { new KeyGesture(Key.S, ModifierKeys.Control | ModifierKeys.Shift) }
            };

            var saveAllBinding = new CommandBinding(saveAllCommand,
                                                    (sender, e) => ((MacroViewModel)ViewModelLocator.LocateForView(sender)).SaveAll(),
                                                    (sender, e) => e.CanExecute = ((MacroViewModel)ViewModelLocator.LocateForView(sender)).CanSaveAll);

            var view = new MacroView();
            view.CommandBindings.Add(saveBinding);
            view.CommandBindings.Add(saveAllBinding);
            view.Dispatcher.BeginInvoke(new Action<MacroViewModel>(x => x.OnMacroViewLoaded()), DispatcherPriority.Loaded, this);

            return view;
        }

        /// <summary>
        /// Runs after the view loads. In create mode it starts CreateMacro and closes the window
        /// when that returns false. Otherwise, outside select mode, a preselected macro gets its
        /// flags refreshed and its document opened. Addresses are then renumbered, and a selected
        /// macro is passed to EncrypteCurrentMacro and saved; with no current project that last
        /// step is skipped.
        /// </summary>
        private void OnMacroViewLoaded()
        {
            if (IsCreateMode)
            {
                if (!CreateMacro())
                {
                    TryClose();
                }
            }
            else if (!IsSelectMode && SelMacro is not null)
            {
                MacroSelChanged();
                OpenMacro();
            }

            UpdateAddressIndex();

            if (SelMacro is not null)
            {
                if (HmiServices.ProjectService.CurrentProject is null) return;
                IMacroPasswordConfigService macroPasswordConfigService = HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;
                MacroService.EncrypteCurrentMacro(SelMacro, macroPasswordConfigService);
                SelMacro.Save();
            }
        }

        /// <summary>
        /// Docs_PropertyChanged is subscribed only once the view is open, and OnViewClosed removes
        /// it again.
        /// </summary>
        protected override void OnViewOpened()
        {
            OnViewShown();
            Docs.PropertyChanged += Docs_PropertyChanged;
        }

        /// <summary>
        /// Resizing is allowed from the start; OnWindowLoaded later switches to a resize grip and
        /// sets minimum sizes.
        /// </summary>
        protected override void OnWindowPrepared(Window window)
        {
            base.OnWindowPrepared(window);
            window.ResizeMode = ResizeMode.CanResize;
        }

        /// <summary>
        /// Only the minimize button is disabled, through the native window helper; the cast yields
        /// null if the sender is not a Window.
        /// </summary>
        protected override void OnWindowSourceInitialized(object sender, EventArgs e)
        {
            new NativeWindowHelper(sender as Window).DisableMinimizeButton();
        }

        public bool IsLowerPaneCollapsed
        {
            get => _isLowerPaneCollapsed;
            set
            {
                _isLowerPaneCollapsed = value;
                NotifyOfPropertyChange(() => IsLowerPaneCollapsed);
            }
        }

        /// <summary>
        /// SizeToContent is set to Manual so the window keeps the size the user gives it instead of
        /// following its content.
        /// </summary>
        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);

            if (sender is Window window)
            {
                window.MinHeight = 600;
                window.MinWidth = 800;
                window.SizeToContent = SizeToContent.Manual;
                window.ResizeMode = ResizeMode.CanResizeWithGrip;
            }
        }

        /// <summary>
        /// Turns the four macro-level commands on together when a macro is selected, and off
        /// together when SelMacro is null.
        /// </summary>
        public void MacroSelChanged()
        {
            if (SelMacro is not null)
            {
                CanChangeMacro = true;
                CanDelMacro = true;
                CanCreateMacroAddress = true;
                CanCompile = true;
                return;
            }

            CanCreateMacroAddress = false;
            CanChangeMacro = false;
            CanDelMacro = false;
            CanCompile = false;
        }

        /// <summary>
        /// Overwrites the active document's selection with the selected helper's code; with no
        /// active document or no helper it does nothing.
        /// </summary>
        public void ReplaceSelectedText()
        {
            if (Docs.ActiveDocIndex != -1 && SelInputHelper is not null)
            {
                Docs[Docs.ActiveDocIndex].CodeBox.SelectedText = SelInputHelper.Code;
            }
        }

        public void Goto()
        {
            if (Docs.ActiveDoc != null)
            {
                var codeBox = Docs.ActiveDoc.CodeBox;
                // GetLineByNumber does not clamp, so GotoLine is kept from 1 to the line count.
                var lineNumber = Math.Max(1, Math.Min(GotoLine, codeBox.Document.LineCount));
                codeBox.CaretOffset = codeBox.Document.GetLineByNumber(lineNumber).Offset;
                // Focus returns the keyboard to the editor, so typing continues at the start of
                // the chosen line.
                Docs.ActiveDoc.CodeBox.Focus();
            }
        }

        /// <summary>
        /// Inserting the selected alias needs both an open document and a selected alias. The next
        /// property needs only the document and is passed to the create dialog, where no alias is
        /// selected yet.
        /// </summary>
        public bool CanInsertSelectedMacroAddressAtCaret => Docs.ActiveDocIndex != -1 && SelMacroAddress is not null;

        public bool CanInsertMacroAddressAtCaret => Docs.ActiveDocIndex != -1;

        /// <summary>
        /// Inserts at the caret of the active document without touching any selection; nothing
        /// happens when no document is active.
        /// </summary>
        private void InsertTextAtCaret(string text)
        {
            if (Docs.ActiveDocIndex != -1)
            {
                var codeBox = Docs[Docs.ActiveDocIndex].CodeBox;
                codeBox.Document.Insert(codeBox.CaretOffset, text);
            }
        }

        /// <summary>
        /// Creates a macro of CurrentMacroType and returns whether it was kept. The macro gets the
        /// next free name and the matching template text, is passed to EncrypteCurrentMacro and is
        /// added to Model.Macros before the dialog shows. On OK it is logged, saved, selected,
        /// opened and registered with this window in MacroService.MacroWindowsDic. On cancel it is
        /// removed and the library is saved. With no current project it returns false before
        /// anything is added.
        /// </summary>
        public bool CreateMacro()
        {
            var macro = MacroInfo.CreateAsChild();
            macro.MacroType = CurrentMacroType;

            var windowManager = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
            var createMacroViewModel = new CreateMacroViewModel(macro, true);

            // Only CommonMacro and SubMacro get a name and a template file here; each reads its
            // own template path from MacroCompiler.
            if (macro.MacroType == MacroType.CommonMacro)
            {
                macro.Name = GetNewMacroName("macro_");
                macro.SourceCode = File.ReadAllText(MacroCompiler.TemplateMacroFilePath);
            }
            else if (macro.MacroType == MacroType.SubMacro)
            {
                macro.Name = GetNewMacroName("subMacro_");
                macro.SourceCode = File.ReadAllText(MacroCompiler.TemplateSubMacroFilePath);
            }

            if (HmiServices.ProjectService.CurrentProject is null) return false;
            IMacroPasswordConfigService macroPasswordConfigService = HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;
            MacroService.EncrypteCurrentMacro(macro, macroPasswordConfigService);

            Model.Macros.Add(macro);

            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            settings.ResizeMode = ResizeMode.NoResize;

            if (windowManager.ShowDialog(createMacroViewModel, null, settings) == true)
            {
                if (macro.MacroType == MacroType.CommonMacro)
                {
                    PerfLog.AddPerfLog("Create Common Macro: " + macro.UniqueId, LogType.PerfLog);
                }
                else if (macro.MacroType == MacroType.SubMacro)
                {
                    PerfLog.AddPerfLog("Create Sub Macro: " + macro.UniqueId, LogType.PerfLog);
                }

                macro.Save();
                SelMacro = macro;
                OpenMacro();

                // The id is added only when absent, so the dictionary never receives a duplicate
                // key from here.
                if (!MacroService.MacroWindowsDic.ContainsKey(macro.UniqueId))
                {
                    MacroService.MacroWindowsDic.Add(macro.UniqueId, this);
                }

                return true;
            }

            Model.Macros.Remove(macro);
            Model.Save();
            return false;
        }

        /// <summary>
        /// Returns the prefix followed by one more than the largest number already used after that
        /// prefix, ignoring names whose remainder is not an integer. Example with "macro_":
        /// existing macro_1, macro_7 and macro_x give a maximum of 7, so the result is macro_8.
        /// With no match the result is macro_1. The prefix test is case-sensitive, so subMacro_
        /// names do not count toward macro_.
        /// </summary>
        private string GetNewMacroName(string startString)
        {
            var maxNumber = 0;

            foreach (var macro in Model.Macros)
            {
                if (macro.Name.StartsWith(startString)
                    && macro.Name.Length > startString.Length
                    && int.TryParse(macro.Name.Substring(startString.Length), out var number))
                {
                    maxNumber = Math.Max(maxNumber, number);
                }
            }

            maxNumber++;
            return startString + maxNumber;
        }

        /// <summary>
        /// Shows the selected macro in the editor and returns its document. An already open
        /// document is activated rather than duplicated; otherwise a new one is created, added and
        /// activated. Returns null when no macro is selected.
        /// </summary>
        public Document OpenMacro()
        {
            if (SelMacro is null)
            {
                return null;
            }

            LeftPadIndex = 1;

            var document = Docs.FindDocument(SelMacro);
            if (document != null)
            {
                Docs.ActiveDocs(document);
                return document;
            }

            var newDocument = new Document(SelMacro);
            Docs.Add(newDocument);
            Docs.ActiveDocs(newDocument);
            return newDocument;
        }

        /// <summary>
        /// Makes the macro of the active tab both the selection and, through SelectedMacroRef, the
        /// source of the references list.
        /// </summary>
        public void ActiveDocChanged()
        {
            if (Docs.ActiveDocIndex != -1)
            {
                SelMacro = Docs[Docs.ActiveDocIndex].Model;

                var activeDoc = Docs.ActiveDoc;
                if (activeDoc != null)
                {
                    SelectedMacroRef = activeDoc.Model;
                }
            }
        }

        public bool CanChangeMacro
        {
            get => _canChangeMacro;
            set
            {
                _canChangeMacro = value;
                NotifyOfPropertyChange(() => CanChangeMacro);
            }
        }

        /// <summary>
        /// Edits SelMacro through CSLA's edit levels: BeginEdit takes a snapshot, ApplyEdit keeps
        /// the dialog's changes and CancelEdit rolls them back. An exception from BeginEdit is
        /// swallowed and the dialog still opens. On OK the change is logged and the macro is saved.
        /// </summary>
        public void ChangeMacro()
        {
            var windowManager = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
            var createMacroViewModel = new CreateMacroViewModel(SelMacro, false);

            try
            {
                SelMacro.BeginEdit();
            }
            catch (Exception)
            {
            }

            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            settings.ResizeMode = ResizeMode.NoResize;

            if (windowManager.ShowDialog(createMacroViewModel, null, settings) == true)
            {
                if (SelMacro.MacroType == MacroType.CommonMacro)
                {
                    PerfLog.AddPerfLog("Change Common Macro: " + SelMacro.UniqueId, LogType.PerfLog);
                }
                else if (SelMacro.MacroType == MacroType.SubMacro)
                {
                    PerfLog.AddPerfLog("Change Sub Macro: " + SelMacro.UniqueId, LogType.PerfLog);
                }

                SelMacro.ApplyEdit();
                SelMacro.Save();
                return;
            }

            SelMacro.CancelEdit();
        }

        public bool CanDelMacro
        {
            get => _canDelMacro;
            set
            {
                _canDelMacro = value;
                NotifyOfPropertyChange(() => CanDelMacro);
            }
        }

        /// <summary>
        /// After confirmation, closes the macro's open document with Close(true) and removes the
        /// macro from the library. Only the first document with that model is closed. When no
        /// document was open, CancelEdit is called on the macro before deletion.
        /// </summary>
        public void DelMacro()
        {
            if (PresentationMessageService.Show("${res:HMI_Macro_ConfirmDelete}".Translate(), "${res:HMI_Macro_Edit}".Translate(), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return;
            }

            var macro = SelMacro;
            var closedIndex = -1;

            for (var i = 0; i < Docs.Count; i++)
            {
                if (Docs[i].Model == macro)
                {
                    Docs[i].Close(true);
                    closedIndex = i;
                    break;
                }
            }

            if (closedIndex == -1)
            {
                macro.CancelEdit();
            }

            Model.DeleteMacroInfo(macro);
        }

        public bool CanCreateMacroAddress
        {
            get => _canCreateMacroAddress;
            set
            {
                _canCreateMacroAddress = value;
                NotifyOfPropertyChange(() => CanCreateMacroAddress);
            }
        }

        /// <summary>
        /// Creates an empty alias and opens the declare dialog for it. On OK it becomes the
        /// selected alias, and when the dialog's InsertNow is set, its alias text goes in at the
        /// caret.
        /// </summary>
        public void CreateMacroAddress()
        {
            var macroAddress = MacroAddressInfo.CreateAsChild();
            var windowManager = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
            var addressDeclareViewModel = new AddressDeclareViewModel(macroAddress, true, CanInsertMacroAddressAtCaret);

            // The alias is added before the dialog opens and renumbered at once. A cancelled
            // dialog removes it again.
            SelMacro.AddressCollection.Add(macroAddress);
            UpdateAddressIndex();

            if (windowManager.ShowDialog(addressDeclareViewModel) == true)
            {
                if (HmiServices.ProjectService.CurrentProject is null) return;

                SelMacroAddress = macroAddress;

                if (addressDeclareViewModel.InsertNow)
                {
                    InsertMacroAddressAtCaret(macroAddress);
                }
            }
            else
            {
                SelMacro.AddressCollection.Remove(macroAddress);
                UpdateAddressIndex();
            }
        }

        /// <summary>
        /// Turns address labels picked in the label library dialog into aliases of the selected
        /// macro. If no label is checked, the dialog's single selected item is used; otherwise each
        /// checked label is processed in order. A label is skipped as a duplicate when an alias of
        /// the same name exists, or as illegal when IsLegalName rejects it. The rest are added
        /// through AddMacroAddressFromLabel, and a message reports the created, duplicate and
        /// illegal counts.
        /// </summary>
        public void CreateAutoMacro()
        {
            var addressLabelViewModel = new AddressLabelViewModel(false);
            var windowManager = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
            addressLabelViewModel.IsShowOK = true;
            // The first label is preselected, so the single-item path has something to use even if
            // the user checks nothing.
            addressLabelViewModel.SelectedItem = addressLabelViewModel.Model.AddressLabels.FirstOrDefault();

            if (windowManager.ShowDialog(addressLabelViewModel, null, ViewSettingsProvider.GetWindowSettings("AddressLabelLibView")) != true)
            {
                return;
            }

            var duplicateNames = string.Empty;
            var createdCount = 0;
            var duplicateCount = 0;
            var illegalNames = string.Empty;
            var illegalCount = 0;
            var addressCollection = SelMacro.AddressCollection;
            var addressIndex = 0;

            // Numbering continues after the highest existing AddressIndex; an empty collection
            // starts from 0. Example: existing indexes 1, 2 and 5 give 5, so the first checked
            // label gets 6.
            if (SelMacro.AddressCollection.Any())
            {
                addressIndex = SelMacro.AddressCollection.Max(x => x.AddressIndex);
            }

            if (addressLabelViewModel.SelectedAddressLabels.Where(p => p.IsChecked).Count <= 0)
            {
                var selectedItem = addressLabelViewModel.SelectedItem;

                if (selectedItem is not null)
                {
                    var existing = addressCollection.FirstOrDefault(x => x.Name == selectedItem.Name);

                    if (existing is not null)
                    {
                        duplicateNames = duplicateNames + existing.Name + ",";
                        duplicateCount++;
                    }
                    else if (!IsLegalName(selectedItem.Name))
                    {
                        illegalNames = illegalNames + selectedItem.Name + ",";
                        illegalCount++;
                    }
                    else
                    {
                        // A false result means no project is current; the method then stops
                        // without showing a summary.
                        if (!AddMacroAddressFromLabel(selectedItem, addressIndex)) return;
                        createdCount++;
                    }
                }
            }
            else
            {
                var selectedLabels = addressLabelViewModel.SelectedAddressLabels.Where(p => p.IsChecked).Select(x => x.AddressLabelInfo);

                // The counter advances for every checked label, including skipped ones. The
                // UpdateAddressIndex call inside AddMacroAddressFromLabel then renumbers the
                // definitions in any case.
                for (var i = 0; i < selectedLabels.Count; i++)
                {
                    addressIndex++;

                    var label = selectedLabels[i];
                    var existing = addressCollection.FirstOrDefault(x => x.Name == label.Name);

                    if (existing is not null)
                    {
                        duplicateNames = duplicateNames + existing.Name + ",";
                        duplicateCount++;
                    }
                    else if (!IsLegalName(label.Name))
                    {
                        illegalNames = illegalNames + label.Name + ",";
                        illegalCount++;
                    }
                    else
                    {
                        if (!AddMacroAddressFromLabel(label, addressIndex)) return;
                        createdCount++;
                    }
                }
            }

            // With no skips, only the short message with the created count is shown.
            if (duplicateCount == 0 && illegalCount == 0)
            {
                MessageService.ShowMessage(string.Format("${res:Macro.entries.successfully.created}".Translate(), createdCount));
                return;
            }

            // The collected names end in a comma, which Trim removes: "A,B," becomes "A,B".
            var message = string.Format("${res:Successfully.created.skipped.duplicate.names.duplicate.names.include.Trim}".Translate(),
                                        createdCount,
                                        duplicateCount,
                                        duplicateNames.Trim(','),
                                        illegalCount,
                                        illegalNames.Trim(','));

            MessageService.ShowMessage(string.Format(message, createdCount, duplicateCount));
        }

        /// <summary>
        /// Copies the name and address type from the label, and stores its address in the bit or
        /// word slot according to that type. The entry starts with a reference count of 0, is added
        /// to the selected macro, and numbering is refreshed. Returns false when no project is
        /// current, after the entry was already added; otherwise the new entry becomes the selected
        /// alias.
        /// </summary>
        private bool AddMacroAddressFromLabel(AddressLabelInfo label, int addressIndex)
        {
            var macroAddress = MacroAddressInfo.CreateAsChild();
            macroAddress.Name = label.Name;
            macroAddress.AddressType = label.AddressInfo.AddressType;

            if (label.AddressInfo.AddressType == AddressType.Bit)
            {
                macroAddress.BitAddress = label.AddressInfo;
            }
            else
            {
                macroAddress.WordAddress = label.AddressInfo;
            }

            macroAddress.AddressIndex = addressIndex;
            macroAddress.ReferenceCount = 0;

            SelMacro.AddressCollection.Add(macroAddress);
            UpdateAddressIndex();

            if (HmiServices.ProjectService.CurrentProject is null) return false;

            SelMacroAddress = macroAddress;
            return true;
        }

        /// <summary>
        /// Accepts letters, digits and underscores. Any other character is accepted only when its
        /// code lies strictly between 0x4E00 and 0x9FFF, and the first character outside that range
        /// makes the name illegal. Example: "a-b" fails because '-' is 0x2D. An empty name has no
        /// character to reject and counts as legal.
        /// </summary>
        private bool IsLegalName(string input)
        {
            var isLegal = true;

            foreach (var c in input)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                {
                    if (c >= 0x9FFF || c <= 0x4E00)
                    {
                        isLegal = false;
                        break;
                    }
                }
            }

            return isLegal;
        }

        private void InsertMacroAddressAtCaret(MacroAddressInfo newInfo)
        {
            InsertTextAtCaret(newInfo.MacroAliasString);
        }

        /// <summary>
        /// Reads SelMacroAddress without a null check; CanInsertSelectedMacroAddressAtCaret gates
        /// the bound action.
        /// </summary>
        public void InsertSelectedMacroAddressAtCaret()
        {
            InsertTextAtCaret(SelMacroAddress.MacroAliasString);
        }

        public bool CanChangeMacroAddress => SelMacroAddress is not null;

        /// <summary>
        /// Opens the declare dialog on the selected alias and saves the macro on OK. InsertNow is
        /// checked after either dialog result, and a set flag inserts the alias at the caret.
        /// </summary>
        public void ChangeMacroAddress()
        {
            var windowManager = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
            var macroAddress = SelMacroAddress;
            var addressDeclareViewModel = new AddressDeclareViewModel(macroAddress, false, CanInsertSelectedMacroAddressAtCaret);

            if (windowManager.ShowDialog(addressDeclareViewModel) == true)
            {
                SelMacro.Save();
            }

            if (addressDeclareViewModel.InsertNow)
            {
                InsertMacroAddressAtCaret(macroAddress);
            }
        }

        public bool CanDelMacroAddress => SelMacroAddress is not null;

        /// <summary>
        /// Set by DelMacroAddress while it removes several aliases, so SelChanged ignores selection
        /// updates until the flag is cleared in finally.
        /// </summary>
        public bool MoneDel { get; set; }

        /// <summary>
        /// After confirmation, removes either every alias in SelMacroAddressList or, when that list
        /// is empty, the single SelMacroAddress. After each removal the addresses are renumbered,
        /// and the macro is passed to EncrypteCurrentMacro and saved. Exceptions are logged, and
        /// MoneDel is reset in finally so later selection changes are handled again.
        /// </summary>
        public void DelMacroAddress()
        {
            if (PresentationMessageService.Show("${res:HMI_Macro_DeleteAddressDeclaration}".Translate(), "${res:HMI_Macro_Edit}".Translate(), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return;
            }

            try
            {
                if (SelMacroAddressList.Count > 0)
                {
                    MoneDel = true;

                    for (var i = 0; i < SelMacroAddressList.Count; i++)
                    {
                        SelMacro.AddressCollection.Remove(SelMacroAddressList[i]);
                        UpdateAddressIndex();

                        if (HmiServices.ProjectService.CurrentProject is null) return;
                        IMacroPasswordConfigService macroPasswordConfigService = HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;
                        MacroService.EncrypteCurrentMacro(SelMacro, macroPasswordConfigService);
                        SelMacro.Save();
                    }
                }
                else
                {
                    SelMacro.AddressCollection.Remove(SelMacroAddress);
                    UpdateAddressIndex();

                    if (HmiServices.ProjectService.CurrentProject is null) return;
                    IMacroPasswordConfigService macroPasswordConfigService = HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;
                    MacroService.EncrypteCurrentMacro(SelMacro, macroPasswordConfigService);
                    SelMacro.Save();
                }
            }
            catch (Exception ex)
            {
                FenviDor.Services.Fs.LoggingService.Error("FenviDor.Macro.MacroViewModel.DelMacroAddress() Failed", ex);
            }
            finally
            {
                MoneDel = false;
            }
        }

        /// <summary>
        /// Saves every open document before closing with a true dialog result.
        /// </summary>
        public override void OK()
        {
            foreach (var document in Docs)
            {
                document.Save();
            }

            TryClose(true);
        }

        /// <summary>
        /// Documents mark unsaved changes by setting IsDirty to "*", so both save checks compare
        /// against that string.
        /// </summary>
        public bool CanSave => Docs.ActiveDoc != null && Docs.ActiveDoc.IsDirty == "*";

        /// <summary>
        /// Saves the active document, then starts MacroService.PreBuildMacro for its macro in the
        /// background without waiting for it.
        /// </summary>
        public void Save()
        {
            if (Docs.ActiveDoc != null)
            {
                Docs.ActiveDoc.Save();
                TaskExtensions.Run<Task>(async () => await MacroService.PreBuildMacro(Docs.ActiveDoc.Model));
            }
        }

        public bool CanSaveAll => Docs.Any(x => x.IsDirty == "*");

        /// <summary>
        /// Each iteration's lambda captures its own document, so each background prebuild uses the
        /// macro it was started for. Documents without changes are saved as well.
        /// </summary>
        public void SaveAll()
        {
            foreach (var document in Docs)
            {
                document.Save();
                TaskExtensions.Run<Task>(async () => await MacroService.PreBuildMacro(document.Model));
            }
        }

        public bool CanUndo
        {
            get => _canUndo;
            set
            {
                _canUndo = value;
                NotifyOfPropertyChange(() => CanUndo);
            }
        }

        /// <summary>
        /// Undo, Redo, Cut, Copy, Paste and SelectAll forward to the active document with null
        /// arguments and expect one to be active. The Can* flags for the first four are cleared by
        /// Docs_PropertyChanged when no document is active.
        /// </summary>
        public void Undo()
        {
            Docs.ActiveDoc.Undo(null, null);
        }

        public bool CanRedo
        {
            get => _canRedo;
            set
            {
                _canRedo = value;
                NotifyOfPropertyChange(() => CanRedo);
            }
        }

        public void Redo()
        {
            Docs.ActiveDoc.Redo(null, null);
        }

        public bool CanCut
        {
            get => _canCut;
            set
            {
                _canCut = value;
                NotifyOfPropertyChange(() => CanCut);
            }
        }

        public void Cut()
        {
            Docs.ActiveDoc.Cut(null, null);
        }

        public bool CanCopy
        {
            get => _canCopy;
            set
            {
                _canCopy = value;
                NotifyOfPropertyChange(() => CanCopy);
            }
        }

        public void Copy()
        {
            Docs.ActiveDoc.Copy(null, null);
        }

        public void Paste()
        {
            Docs.ActiveDoc.Paste(null, null);
        }

        public void SelectAll()
        {
            Docs.ActiveDoc.SelectAll(null, null);
        }

        /// <summary>
        /// A sender that is not an InputHelperItem sets the selection to null, which the
        /// SelInputHelper setter stores without notifying.
        /// </summary>
        public void HeplerTreeSelItemChanged(object sender)
        {
            SelInputHelper = sender as InputHelperItem;
        }

        public void HelperTreeClicked()
        {
            ActivateInputHelperPanel();
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                NotifyOfPropertyChange(() => SearchText);
            }
        }

        public string ReplaceText
        {
            get => _replaceText;
            set
            {
                _replaceText = value;
                NotifyOfPropertyChange(() => ReplaceText);
            }
        }

        public SearchType SearchType { get; set; }

        public SearchRange SearchRange { get; set; }

        public SearchDirection SearchDirection { get; set; }

        /// <summary>
        /// These six actions only set the mode properties read by Search, SearchNext and
        /// ReplaceAll, and raise no notifications.
        /// </summary>
        public void SearchMode()
        {
            SearchType = SearchType.Search;
        }

        public void ReplaceMode()
        {
            SearchType = SearchType.Replace;
        }

        public void All()
        {
            SearchRange = SearchRange.All;
        }

        public void Current()
        {
            SearchRange = SearchRange.Current;
        }

        public void Forward()
        {
            SearchDirection = SearchDirection.Forward;
        }

        public void Backward()
        {
            SearchDirection = SearchDirection.Backward;
        }

        /// <summary>
        /// Forgets the search position and origin so the next Search starts again from the caret,
        /// and drops the current selection.
        /// </summary>
        public void CancelSearch()
        {
            _curSearchDocIndex = -1;
            _curDocOffset = -1;
            _originSearchDocIndex = -1;
            _originDocOffset = -1;
            _atOrigin = false;

            if (Docs.ActiveDoc != null)
            {
                Docs.ActiveDoc.CodeBox.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Finds the next match in SelMacro and selects it. It returns null when the text is not
        /// found, false when the search has come back to where it began, and true otherwise. The
        /// first call fixes the origin macro index, and the first match sets the origin offset.
        /// Backward scans toward the end of the text with IndexOf, and Forward scans toward the
        /// start with LastIndexOf. When a macro has no further match, the cursor wraps (to the next
        /// or previous macro in range All) and the method calls itself.
        /// </summary>
        private bool? SearchNext()
        {
            if (_originSearchDocIndex == -1)
            {
                // With nothing open, range All opens a macro (the first one if none is selected);
                // range Current has nothing to search and returns null.
                if (Docs.ActiveDoc == null)
                {
                    if (SearchRange == SearchRange.All && Model.Macros.Count > 0)
                    {
                        if (SelMacro is null)
                        {
                            SelMacro = Model.Macros[0];
                        }

                        OpenMacro();
                    }
                    else
                    {
                        return null;
                    }
                }

                if (Docs.ActiveDoc != null)
                {
                    SelMacro = Docs.ActiveDoc.Model;
                }

                _originSearchDocIndex = Model.Macros.IndexOf(SelMacro);
            }

            // Arriving at the origin sets _atOrigin; arriving again after that ends the search
            // with false.
            if (_curSearchDocIndex == _originSearchDocIndex && _curDocOffset == _originDocOffset)
            {
                if (_atOrigin)
                {
                    return false;
                }

                _atOrigin = true;
            }

            // The cursor starts at the selection start of the active document, or stays -1 when
            // none is open.
            if (_curSearchDocIndex == -1)
            {
                _curSearchDocIndex = _originSearchDocIndex;

                if (Docs.ActiveDoc != null)
                {
                    _curDocOffset = Docs.ActiveDoc.CodeBox.SelectionStart;
                }
            }

            if (SearchDirection == SearchDirection.Backward)
            {
                // Trace in range Current, with source "x=a; y=a;", SearchText "a" and the caret at
                // 0. The first call finds 2, sets the origin offset to 3 and returns true. The
                // second call sees the origin, sets _atOrigin and finds 7. The third finds nothing
                // after 8, resets the cursor to 0 and recurses; the recursion finds 2 again,
                // leaves the cursor at 3 and returns false.
                var foundIndex = SelMacro.SourceCode.IndexOf(SearchText, _curDocOffset, StringComparison.InvariantCulture);

                if (_originDocOffset == -1)
                {
                    _originDocOffset = foundIndex == -1 ? 0 : foundIndex + SearchText.Length;
                }

                // No match with the cursor already at the start means the text is absent. Range
                // Current and any non-empty macro give null; only an empty macro in range All
                // carries on.
                if (foundIndex == -1 && _curDocOffset == 0)
                {
                    if (SearchRange == SearchRange.Current || SelMacro.SourceCode.Length != 0)
                    {
                        return null;
                    }

                    _atOrigin = true;
                }

                _curDocOffset = foundIndex;

                if (_curDocOffset == -1)
                {
                    _curDocOffset = 0;

                    if (SearchRange == SearchRange.All)
                    {
                        _curSearchDocIndex++;
                        // The modulo wraps past the last macro back to index 0.
                        _curSearchDocIndex %= Model.Macros.Count;
                        SelMacro = Model.Macros[_curSearchDocIndex];

                        if (Docs.ActiveDoc != null)
                        {
                            Docs.ActiveDoc.CodeBox.SelectionLength = 0;
                        }
                    }

                    return SearchNext();
                }

                if (Docs.ActiveDoc?.Model != SelMacro)
                {
                    OpenMacro();
                }

                if (Docs.ActiveDoc != null)
                {
                    Docs.ActiveDoc.CodeBox.Select(_curDocOffset, SearchText.Length);
                    // The cursor moves past the match so the next IndexOf starts after it; a
                    // replacement shifts it further.
                    _curDocOffset += SearchText.Length;

                    if (SearchType == SearchType.Replace)
                    {
                        ReplaceCurrentSelection();
                    }

                    ScrollToCurrentOffset();
                }

                return !(_curSearchDocIndex == _originSearchDocIndex && _curDocOffset == _originDocOffset && _atOrigin);
            }

            // Forward searches only the text before the cursor, so LastIndexOf returns the closest
            // match that lies wholly before it.
            var lastIndex = SelMacro.SourceCode.Substring(0, _curDocOffset).LastIndexOf(SearchText, StringComparison.InvariantCulture);

            if (_originDocOffset == -1)
            {
                _originDocOffset = lastIndex == -1 ? SelMacro.SourceCode.Length : lastIndex;
            }

            if (lastIndex == -1 && _curDocOffset == SelMacro.SourceCode.Length)
            {
                if (SearchRange == SearchRange.Current || SelMacro.SourceCode.Length != 0)
                {
                    return null;
                }

                _atOrigin = true;
            }

            _curDocOffset = lastIndex;

            if (_curDocOffset == -1)
            {
                if (SearchRange == SearchRange.Current)
                {
                    _curDocOffset = SelMacro.SourceCode.Length;
                }

                if (SearchRange == SearchRange.All)
                {
                    // Adding Count - 1 before the modulo steps back one macro without going
                    // negative: from index 0 with 4 macros it gives 3.
                    _curSearchDocIndex = _curSearchDocIndex + Model.Macros.Count - 1;
                    _curSearchDocIndex %= Model.Macros.Count;
                    SelMacro = Model.Macros[_curSearchDocIndex];
                    _curDocOffset = SelMacro.SourceCode.Length;

                    if (Docs.ActiveDoc != null)
                    {
                        Docs.ActiveDoc.CodeBox.SelectionLength = 0;
                    }
                }

                return SearchNext();
            }

            if (Docs.ActiveDoc != null && Docs.ActiveDoc.Model != SelMacro)
            {
                OpenMacro();
            }

            if (Docs.ActiveDoc != null)
            {
                // The cursor stays at the match start, so the next prefix ends there and excludes
                // this match.
                Docs.ActiveDoc.CodeBox.Select(_curDocOffset, SearchText.Length);

                if (SearchType == SearchType.Replace)
                {
                    ReplaceCurrentSelection();
                }

                ScrollToCurrentOffset();
            }

            return !(_curSearchDocIndex == _originSearchDocIndex && _curDocOffset == _originDocOffset && _atOrigin);
        }

        /// <summary>
        /// Replaces the selected match and shifts the cursors by the length difference. The origin
        /// moves too when the match sits at or before it in the origin macro, so it keeps pointing
        /// at the same text. Example: replacing "ab" with "xyz" gives +1, and an origin at 10 with
        /// the cursor at 4 becomes 11. Both offsets are kept at 0 or above.
        /// </summary>
        private void ReplaceCurrentSelection()
        {
            var lengthDelta = ReplaceText.Length - SearchText.Length;
            Docs.ActiveDoc.CodeBox.SelectedText = ReplaceText;

            if (_curSearchDocIndex == _originSearchDocIndex && _curDocOffset <= _originDocOffset)
            {
                _originDocOffset += lengthDelta;
            }

            _curDocOffset += lengthDelta;

            if (_originDocOffset < 0)
            {
                _originDocOffset = 0;
            }

            if (_curDocOffset < 0)
            {
                _curDocOffset = 0;
            }
        }

        /// <summary>
        /// Scrolls to the cursor's line, taken as the number of newline characters before it: a
        /// cursor after two newlines scrolls to 2. Nothing scrolls when the cursor is at the start.
        /// </summary>
        private void ScrollToCurrentOffset()
        {
            var textBefore = Docs.ActiveDoc.CodeBox.Text.Substring(0, _curDocOffset);

            if (!string.IsNullOrEmpty(textBefore))
            {
                var line = textBefore.Count(ch => ch == '\n');
                Docs.ActiveDoc.CodeBox.ScrollTo(line, 0);
            }
        }

        public ObservableCollection<MacroSearchItem> MacroSearchItems
        {
            get => _macroSearchItems;
            set
            {
                if (value == _macroSearchItems) return;
                _macroSearchItems = value;
                NotifyOfPropertyChange(() => MacroSearchItems);
            }
        }

        public MacroSearchItem SelectedMacroSearchItem
        {
            get => _selectedMacroSearchItem;
            set
            {
                if (value == _selectedMacroSearchItem) return;
                _selectedMacroSearchItem = value;
                NotifyOfPropertyChange(() => SelectedMacroSearchItem);
            }
        }

        /// <summary>
        /// Lists every occurrence of SearchText, ignoring case, in the macros of CurrentMacroType.
        /// A macro not yet decrypted is decrypted first, and each scanned macro is passed to
        /// EncrypteCurrentMacro afterwards.
        /// </summary>
        public void SearchNew()
        {
            MacroSearchItems.Clear();

            IMacroPasswordConfigService macroPasswordConfigService = HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;

            foreach (var macro in Model.Macros.Where(t => t.MacroType == CurrentMacroType))
            {
                if (!macroPasswordConfigService.HasDecrypted(macro.UniqueId))
                {
                    MacroService.DecrypteCurrentMacro(macro, macroPasswordConfigService);
                }

                // The pattern is escaped so every character of the search text matches literally.
                var pattern = Regex.Escape(SearchText);

                var parts = Regex.Split(macro.SourceCode, pattern, RegexOptions.IgnoreCase);
                var lineCount = 0;

                for (var i = 0; i < parts.Length - 1; i++)
                {
                    lineCount += parts[i].Count(ch => ch == '\n');

                    MacroSearchItems.Add(new MacroSearchItem
                    {
                        Id = macro.UniqueId,
                        Name = macro.Name,
                        LineNo = lineCount + 1
                    });
                }

                MacroService.EncrypteCurrentMacro(macro, macroPasswordConfigService);
            }
        }

        /// <summary>
        /// Opens the macro of the chosen result and moves the caret to the start of its one-based
        /// line. First throws if the macro was removed after the search.
        /// </summary>
        public void GotoSelectedMacro()
        {
            if (SelectedMacroSearchItem == null)
            {
                return;
            }

            SelMacro = Model.Macros.First(t => t.UniqueId == SelectedMacroSearchItem.Id);

            if (Docs.ActiveDoc?.Model != SelMacro)
            {
                OpenMacro();
            }

            GotoLine = SelectedMacroSearchItem.LineNo;

            var codeBox = Docs.ActiveDoc.CodeBox;
            if (codeBox is null)
            {
                return;
            }

            codeBox.ScrollTo(GotoLine, 0);
            codeBox.CaretOffset = codeBox.Document.GetLineByNumber(GotoLine).Offset;
            codeBox.Focus();
        }

        /// <summary>
        /// Range All lists results through SearchNew instead of stepping; range Current steps with
        /// SearchNext. A null or false result resets the search through CancelSearch and shows a
        /// message, so the next Search starts fresh. The caption follows SearchType.
        /// </summary>
        public void Search()
        {
            if (SearchRange == SearchRange.All)
            {
                SearchNew();
                return;
            }

            var result = SearchNext();
            var caption = SearchType == SearchType.Search ? "查找宏" : "替换宏";

            if (!result.HasValue)
            {
                CancelSearch();
                PresentationMessageService.Show("没有找到“" + SearchText + "”", caption);
                return;
            }

            if (!result.Value)
            {
                CancelSearch();
                PresentationMessageService.Show("查找已经到了最开始的位置!", caption);
            }
        }

        /// <summary>
        /// Replaces every occurrence after confirmation. In range All, a macro whose open document
        /// contains the text is changed in the editor only, to be saved with that document. Other
        /// macros containing it have their SourceCode replaced and are saved at once. Range Current
        /// changes only the active document's text.
        /// </summary>
        public void ReplaceAll()
        {
            var caption = "宏替换";

            if (SearchRange == SearchRange.All
                && PresentationMessageService.Show("将要对所有的宏进行替换包括未打开的宏,确定吗?", caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                var found = false;

                foreach (var macro in Model.Macros)
                {
                    var document = Docs.FindDocument(macro);

                    if (document != null && document.CodeBox.Text.IndexOf(SearchText, StringComparison.InvariantCulture) != -1)
                    {
                        found = true;
                        document.CodeBox.Text = document.CodeBox.Text.Replace(SearchText, ReplaceText);
                    }
                    else if (macro.SourceCode.IndexOf(SearchText, StringComparison.InvariantCulture) != -1)
                    {
                        found = true;
                        macro.SourceCode = macro.SourceCode.Replace(SearchText, ReplaceText);
                        macro.Save();
                    }
                }

                if (found)
                {
                    PresentationMessageService.Show("全部替换完成!", caption);
                    return;
                }

                PresentationMessageService.Show("没有找到“" + SearchText + "”", caption);
                return;
            }

            if (SearchRange == SearchRange.Current
                && PresentationMessageService.Show("将要对当前打开的宏进行替换,确定吗?", caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                if (Docs.ActiveDoc.CodeBox.Text.IndexOf(SearchText, StringComparison.InvariantCulture) != -1)
                {
                    Docs.ActiveDoc.CodeBox.Text = Docs.ActiveDoc.CodeBox.Text.Replace(SearchText, ReplaceText);
                    PresentationMessageService.Show("全部替换完成!", caption);
                    return;
                }

                PresentationMessageService.Show("没有找到“" + SearchText + "”", caption);
            }
        }

        private ICommand _addMacroAddressCommand;

        /// <summary>
        /// Commands are built on first use and cached in their fields. The typed ones refuse a null
        /// parameter, while PasteMacroAddressCommand accepts any.
        /// </summary>
        public ICommand AddMacroAddressCommand => _addMacroAddressCommand ?? (_addMacroAddressCommand = new DelegateCommand(AddMacroAddress));

        private void AddMacroAddress()
        {
            CreateMacroAddress();
        }

        private ICommand _insertAtCaretCommand;

        public ICommand InsertAtCaretCommand => _insertAtCaretCommand ?? (_insertAtCaretCommand = new DelegateCommand<MacroAddressInfo>(InsertMacroAddressAtCaret, x => x is not null));

        private ICommand _editMacroAddressCommand;

        public ICommand EditMacroAddressCommand => _editMacroAddressCommand ?? (_editMacroAddressCommand = new DelegateCommand<MacroAddressInfo>(EditMacroAddress, x => x is not null));

        private ICommand _removeMacroAddressCommand;

        public ICommand RemoveMacroAddressCommand => _removeMacroAddressCommand ?? (_removeMacroAddressCommand = new DelegateCommand<MacroAddressInfo>(RemoveMacroAddress, x => x is not null));

        private ICommand _copyMacroAddressCommand;

        public ICommand CopyMacroAddressCommand => _copyMacroAddressCommand ?? (_copyMacroAddressCommand = new DelegateCommand<MacroAddressInfo>(CopyMacroAddress, x => x is not null));

        private ICommand _pasteMacroAddressCommand;

        public ICommand PasteMacroAddressCommand => _pasteMacroAddressCommand ?? (_pasteMacroAddressCommand = new DelegateCommand<MacroAddressInfo>(PasteMacroAddress, x => true));

        public string StatusMessage
        {
            get => _statusMessage;
            private set
            {
                _statusMessage = value;
                NotifyOfPropertyChange(() => StatusMessage);
            }
        }

        private void SetStatusMessage(string msg)
        {
            StatusMessage = msg;
        }

        /// <summary>
        /// Pastes the alias list that CopyMacroAddress put on the clipboard. Each name gets "_Copy"
        /// appended until it is unique in the selected macro: "A", with "A" and "A_Copy" present,
        /// becomes "A_Copy_Copy". A null item stops the paste and keeps the items added so far.
        /// </summary>
        private void PasteMacroAddress(MacroAddressInfo macroAddressInfo)
        {
            var dataObject = Clipboard.GetDataObject();
            var list = dataObject?.GetData(typeof(List<MacroAddressInfo>)) as List<MacroAddressInfo>;

            if (list == null) return;

            foreach (var item in list)
            {
                if (null == item) return;

                while (SelMacro.AddressCollection.Any(x => x.Name == item.Name)) item.Name = item.Name + "_Copy";

                SelMacro.AddressCollection.Add(item);
            }
        }

        /// <summary>
        /// Puts the whole multi-selection list on the clipboard rather than the single command
        /// parameter.
        /// </summary>
        private void CopyMacroAddress(MacroAddressInfo macroAddressInfo)
        {
            Clipboard.SetDataObject(SelMacroAddressList);
        }

        private void RemoveMacroAddress(MacroAddressInfo macroAddressInfo)
        {
            DelMacroAddress();
        }

        private void EditMacroAddress(MacroAddressInfo macroAddressInfo)
        {
            SelMacroAddress = macroAddressInfo;
            ChangeMacroAddress();
        }

        private ICommand _addMacroCommand;

        public ICommand AddMacroCommand => _addMacroCommand ?? (_addMacroCommand = new DelegateCommand(AddMacro));

        private void AddMacro()
        {
            CreateMacro();
        }

        private ICommand _editMacroCommand;

        public ICommand EditMacroCommand => _editMacroCommand ?? (_editMacroCommand = new DelegateCommand<MacroInfo>(EditMacro, x => x is not null));

        private ICommand _removeMacroCommand;

        public ICommand RemoveMacroCommand => _removeMacroCommand ?? (_removeMacroCommand = new DelegateCommand<MacroInfo>(RemoveMacro, x => x is not null));

        private ICommand _copyMacroCommand;

        public ICommand CopyMacroCommand => _copyMacroCommand ?? (_copyMacroCommand = new DelegateCommand<MacroInfo>(CopyMacro, x => x is not null));

        private ICommand _pasteMacroCommand;

        /// <summary>
        /// Paste is enabled only while the clipboard holds a MacroInfoDto, which CopyMacro places
        /// there.
        /// </summary>
        public ICommand PasteMacroCommand => _pasteMacroCommand ?? (_pasteMacroCommand = new DelegateCommand(PasteMacro, () =>
                                                                     {
                                                                         IDataObject dataObject = Clipboard.GetDataObject();
                                                                         return dataObject != null && dataObject.GetDataPresent(typeof(MacroInfoDto));
                                                                     }));

        private ICommand _taskListDoubleClickCommand;

        /// <summary>
        /// 选中某个编译消息时，双击跳转到相应的行
        /// </summary>
        public ICommand TaskListDoubleClickCommand =>
            _taskListDoubleClickCommand ?? (_taskListDoubleClickCommand = new DelegateCommand<TaskItem>(LocateInSourceCode, o => o is not null));

        private int _selectedLowerTabIndex;

        public int SelectedLowerTabIndex
        {
            get => _selectedLowerTabIndex;
            set
            {
                _selectedLowerTabIndex = value;
                NotifyOfPropertyChange(() => SelectedLowerTabIndex);
            }
        }

        /// <summary>
        /// Both activators open the lower pane if it is collapsed and then pick its tab: index 1
        /// here for compiler messages, index 0 below for the input helper.
        /// </summary>
        private void ActivateTaskListPanel()
        {
            if (IsLowerPaneCollapsed)
            {
                IsLowerPaneCollapsed = false;
            }

            SelectedLowerTabIndex = 1;
        }

        private void ActivateInputHelperPanel()
        {
            if (IsLowerPaneCollapsed)
            {
                IsLowerPaneCollapsed = false;
            }

            SelectedLowerTabIndex = 0;
        }

        /// <summary>
        /// Jumps to a compiler message, searching only open documents and matching them by macro
        /// name. Source-file messages raise line and column to at least 1 and cap the line at the
        /// document's line count before computing the caret offset. Header-file messages open the
        /// macro header file through the shell. Others open their FilePath, and any failure is
        /// traced.
        /// </summary>
        private void LocateInSourceCode(TaskItem taskItem)
        {
            var document = Docs.FirstOrDefault(x => x.Model.Name == taskItem.MacroName);

            if (document is null)
            {
                return;
            }

            if (taskItem.IsSourceFile)
            {
                var lineNumber = taskItem.LineNumber < 1 ? 1 : taskItem.LineNumber;

                if (lineNumber > document.CodeBox.Document.LineCount)
                {
                    lineNumber = document.CodeBox.Document.LineCount;
                }

                var columnNumber = taskItem.ColumnNumber < 1 ? 1 : taskItem.ColumnNumber;

                document.CodeBox.ScrollToLine(taskItem.LineNumber);
                document.CodeBox.CaretOffset = document.CodeBox.Document.GetOffset(lineNumber, columnNumber);

                document.CodeBox.Focus();

                return;
            }

            if (taskItem.IsHeaderFile)
            {
                Process.Start(MacroCompiler.MacroHeaderFilePath);

                return;
            }

            try
            {
                Process.Start(taskItem.FilePath);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// A pasted macro gets a new id and "_Copy" appended to its name so it does not clash with
        /// its source. It is saved before being added to the library.
        /// </summary>
        private void PasteMacro()
        {
            var dataObject = Clipboard.GetDataObject();

            if (dataObject?.GetData(typeof(MacroInfoDto)) is not MacroInfoDto macroInfo)
            {
                return;
            }

            macroInfo.UniqueId = Guid.NewGuid();
            macroInfo.Name = $"{macroInfo.Name}_Copy";

            var newMacroInfo = MacroInfo.CreateAsChild(macroInfo);
            newMacroInfo.Save();

            Model.Macros.Add(newMacroInfo);
        }

        private void CopyMacro(MacroInfo macroInfo)
        {
            Clipboard.SetDataObject(macroInfo.SaveToDto());
        }

        public void RemoveMacro(MacroInfo macroInfo)
        {
            SelMacro = macroInfo;
            DelMacro();
        }

        public void EditMacro(MacroInfo macroInfo)
        {
            SelMacro = macroInfo;

            ChangeMacro();
        }

        /// <summary>
        /// Runs the edit dialog on the macro, then the dialog's own ApplyEdit.
        /// </summary>
        public void EditMacroNameOrDescription(MacroInfo macroInfo)
        {
            SelMacro = macroInfo;
            ChangeMacro();
            ApplyEdit();
        }

        /// <summary>
        /// Routes the base class's cancel-edit step to ApplyEdit.
        /// </summary>
        protected override void CancelEdit()
        {
            ApplyEdit();
        }

        private bool _canCompile;

        public bool CanCompile
        {
            get => _canCompile;
            set
            {
                _canCompile = value;
                NotifyOfPropertyChange(() => CanCompile);
            }
        }

        /// <summary>
        /// Builds the selected macro. A decrypted macro whose type uses a password is passed to
        /// EncrypteCurrentMacro, and the macro is saved. The build then cleans the old output and,
        /// when the source is still encrypted, decrypts it with the type's password, stopping with
        /// a message if that fails. Compiler messages are posted to the dispatcher and added to
        /// TaskList, which is filtered and shown when not empty. The status bar and a message box
        /// then report failure, success with warnings, or success.
        /// </summary>
        public void Compile()
        {
            if (HmiServices.ProjectService.CurrentProject is null) return;
            IMacroPasswordConfigService macroPasswordConfigService = HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;
            if (macroPasswordConfigService.HasDecrypted(SelMacro.UniqueId) && macroPasswordConfigService.IsUse(SelMacro.MacroType))
            {
                MacroService.EncrypteCurrentMacro(SelMacro, macroPasswordConfigService);
            }
            SelMacro.Save();

            var currentMacro = SelMacro;
            var compiler = new MacroCompiler(Model);

            ClearTaskList();

            bool isCompilingSucceeded;
            try
            {
                compiler.Clean(currentMacro);

                if (HmiServices.ProjectService.CurrentProject is null) return;
                IMacroPasswordConfigService macroesPassword = HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;
                if (!macroesPassword.HasDecrypted(currentMacro.UniqueId) && macroesPassword.IsUse(currentMacro.MacroType))
                {
                    try
                    {
                        currentMacro.SourceCode = MacroEncrypt.Decrypt(currentMacro.SourceCode, macroesPassword.Password(currentMacro.MacroType));
                        macroesPassword.AddDecryptedMacroId(currentMacro.UniqueId);
                    }
                    catch (Exception)
                    {
                        MessageService.ShowMessage("${res:DecryptFailed}".Translate());
                        return;
                    }
                }

                // The message callback may run off the UI thread, so each message is marshalled
                // with BeginInvoke and added to TaskList there; the list, macro and message go in
                // as arguments.
                isCompilingSucceeded = compiler.Build(currentMacro, msg => Application.Current.Dispatcher.BeginInvoke(new Action<IList<TaskItem>, MacroInfo, MacroCompiler.CompilerMessage>((x, y, z) => x.Add(new TaskItem(z, y))), TaskList, currentMacro, msg), out _, out _);
            }
            catch (UnauthorizedAccessException)
            {
                // UnauthorizedAccessException is reported with the text for compiling while
                // simulating, and the method stops.
                Torvoto.Infrastructure.IoC.Resolve<Torvoto.Services.IMessageService>().ShowMessage("${res:CannotCompileMacroWhenSimulating}".Translate(), "${res:MacroEditor}".Translate());
                return;
            }
            catch (FsProjectFileLostException exception)
            {
                MessageService.ShowMessage(exception.Message);
                return;
            }

            // An empty synchronous Invoke at Background priority lets the queued message additions
            // run before the task list is read.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new System.Action(() => { }));

            FilterErrorMessages(TaskList);

            if (TaskList.Count > 0)
            {
                ActivateTaskListPanel();
            }

            var title = "${res:编译}".Translate();
            var successContent = "${res:编译成功}".Translate();
            var warningContent = "${res:编译成功，但存在警告}".Translate();
            var failureContent = "${res:编译失败}".Translate();
            var unknownFailureContent = "${res:编译失败，出现未知错误。请到以下路径查看编译日志：}".Translate();

            if (!isCompilingSucceeded)
            {
                SetStatusMessage(failureContent);

                var messageBoxContent = failureContent;

                // A failed build with no Error item has no message to explain it, so the
                // compiler's output directory is put into the unknown-failure text.
                if (TaskList.All(x => x.Type != TaskItemType.Error))
                {
                    messageBoxContent = string.Format(unknownFailureContent, compiler.OutputDir);
                }

                PresentationMessageService.Show(messageBoxContent, title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (TaskList.Any(x => x.Type == TaskItemType.Warning))
            {
                SetStatusMessage(warningContent);
                PresentationMessageService.Show(warningContent, title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            SetStatusMessage(successContent);
            PresentationMessageService.Show(successContent, title, MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }

        /// <summary>
        /// When some error is not from the header file, every header-file message is removed,
        /// leaving the macro's own errors. Header messages stay when no other error exists.
        /// </summary>
        private void FilterErrorMessages(IList<TaskItem> taskItems)
        {
            if (taskItems.Any(x => x.IsHeaderFile is false && x.Type == TaskItemType.Error))
            {
                taskItems.RemoveAll(x => x.IsHeaderFile);
            }
        }

        private void ClearTaskList()
        {
            TaskList.Clear();
        }

        /// <summary>
        /// Builds severity text, then the line text when LineNumber is 0 or more, then the column
        /// text only when both numbers are 0 or more, then ": " and the content. A line of -1 drops
        /// both numbers.
        /// </summary>
        private string FormatCompilerMessage(MacroCompiler.CompilerMessage msg)
        {
            var messageBuilder = new StringBuilder();
            messageBuilder.Append(ResourceEnumTextConverter.Instance.Convert(msg.Severity));

            if (msg.LineNumber >= 0)
            {
                messageBuilder.AppendFormat("${res:HMI_Macro_LineNo}".Translate(), msg.LineNumber);
            }

            if (msg.LineNumber >= 0 && msg.ColumnNumber >= 0)
            {
                messageBuilder.AppendFormat("${res:HMI_Macro_ColumnNo}".Translate(), msg.ColumnNumber);
            }

            messageBuilder.Append(": ");

            messageBuilder.Append(msg.Content);

            return messageBuilder.ToString();
        }

        /// <summary>
        /// Any exception while reading the active document is turned into null.
        /// </summary>
        public TextEditor ActiveCodeBox
        {
            get
            {
                try
                {
                    return Docs.ActiveDoc?.CodeBox;
                }
                catch
                {
                    return null;
                }
            }
        }

        private bool _canInsertCode;
        private ICommand _insertCodeCommand;
        private MacroInfo _selectedMacroRef;
        private IList<MacroReferenceVM> _macroRefereneces;
        private ICommand _macroRefDoubleClickedCommand;

        public ICommand InsertCodeCommand => _insertCodeCommand ?? (_insertCodeCommand = new DelegateCommand(InsertCode, () => CanInsertCode));

        /// <summary>
        /// Inserts the preview at the caret of the active editor; CanInsertCode gates the bound
        /// command. The selected macro is then passed to EncrypteCurrentMacro when a project is
        /// current.
        /// </summary>
        public void InsertCode()
        {
            ActiveCodeBox.Document.Insert(ActiveCodeBox.CaretOffset, InputHelperCodePreview);
            if (HmiServices.ProjectService.CurrentProject is null) return;
            IMacroPasswordConfigService macroesPassword = HmiServices.ProjectService.CurrentProject.Services.MacroConfigService;
            MacroService.EncrypteCurrentMacro(SelMacro, macroesPassword);
        }

        public bool CanInsertCode
        {
            get => ActiveCodeBox is not null && !string.IsNullOrWhiteSpace(InputHelperCodePreview);
        }

        public IList<MacroReferenceVM> MacroRefereneces
        {
            get => _macroRefereneces;
            set
            {
                if (Equals(value, _macroRefereneces)) return;
                _macroRefereneces = value;
                NotifyOfPropertyChange(() => MacroRefereneces);
            }
        }

        public MacroInfo SelectedMacroRef
        {
            get => _selectedMacroRef;
            set
            {
                if (Equals(value, _selectedMacroRef)) return;
                _selectedMacroRef = value;
                NotifyOfPropertyChange(() => SelectedMacroRef);
            }
        }

        public ICommand MacroRefDoubleClickedCommand => _macroRefDoubleClickedCommand ?? (_macroRefDoubleClickedCommand = new DelegateCommand<MacroReferenceVM>(LocateMacroId, x => x is not null));

        /// <summary>
        /// The dialog closes before locating. The target is the owner and property recorded for the
        /// reference of SelectedMacroRef.
        /// </summary>
        private void LocateMacroId(MacroReferenceVM component)
        {
            TryClose();
            LocationService.Locate(SelectedMacroRef.UniqueId, component.Owner, component.PropertyName, true);
        }

        /// <summary>
        /// With unsaved documents the user chooses. Yes saves and applies edits on each open
        /// document, No cancels edits on every macro in the library, and Cancel refuses the close.
        /// Without unsaved documents, or after Yes or No, the base class decides.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            if (CanSaveAll)
            {
                var msg = "${res:尚有未保存的文档，是否保存并退出？}".Translate();

                var result = PresentationMessageService.Show(msg, "${res:宏编辑器}".Translate(), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                if (result == MessageBoxResult.Yes)
                {
                    foreach (var document in Docs)
                    {
                        document.Save();
                        document.Model.ApplyEdit();
                    }
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    callback(false);
                    return;
                }
                else if (result == MessageBoxResult.No)
                {
                    RevertAll();
                }
            }

            base.CanClose(callback);
        }

        /// <summary>
        /// Saves and applies every open document without asking, then closes.
        /// </summary>
        public void CanCloseAll()
        {
            foreach (var document in Docs)
            {
                document.Save();
                document.Model.ApplyEdit();
            }

            TryClose();
        }

        /// <summary>
        /// Applies pending edits on every macro, detaches the handlers from each document and from
        /// Docs, and empties the document list.
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            FinalizeEdit();

            foreach (var documnet in Docs)
            {
                documnet.PropertyChanged -= _propertyChangedHandler;
                documnet.InvokeAddressAliasWizard -= OnDocumentInvokeAddressAliasWizard;
                documnet.InvokeFunctionHelperWizard -= OnDocumentInvokeFunctionHelperWizard;
            }

            Docs.PropertyChanged -= Docs_PropertyChanged;

            Docs.Clear();
        }

        /// <summary>
        /// ApplyEdit failures are ignored per macro, so one macro cannot keep the others from being
        /// applied.
        /// </summary>
        private void FinalizeEdit()
        {
            foreach (var macro in Model.Macros)
            {
                try
                {
                    macro.ApplyEdit();
                }
                catch (Exception)
                {
                    //ignore;
                }
            }
        }

        /// <summary>
        /// Calls CancelEdit on every macro in the library, whether or not its document was opened.
        /// </summary>
        private void RevertAll()
        {
            foreach (var macro in Model.Macros)
            {
                macro.CancelEdit();
            }
        }

        public void Help()
        {
            Torvoto.Infrastructure.IoC.Resolve<IContextualHelpService>().ShowLocalHelp("MacroEditor");
        }

        /// <summary>
        /// 更新地址索引
        /// </summary>
        private void UpdateAddressIndex()
        {
            // Numbers the selected macro's definitions from 1 in collection order and overwrites
            // earlier values: three entries numbered 2, 5 and 6 become 1, 2 and 3.
            if (SelMacro is not null)
            {
                var index = 0;
                foreach (var item in SelMacro.AddressDefinitions)
                {
                    item.AddressIndex = ++index;
                }
            }
        }

        /// <summary>
        /// 宏查找结果
        /// </summary>
        public class MacroSearchItem
        {
            /// <summary>
            /// One hit from SearchNew: the macro's id, its name and the one-based line of the
            /// match, which GotoSelectedMacro uses.
            /// </summary>
            public Guid Id { get; set; }

            public string Name { get; set; }

            public int LineNo { get; set; }
        }
    }
}
