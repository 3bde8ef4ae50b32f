/*
 * Dialog that copies a source graph into a favorites category folder. The constructor proposes a
 * name, builds a path-to-label list of category folders and selects the favorites root. While the
 * view is open, each change on the model re-raises CanOK, so the OK button follows the model's
 * validity. AddCategroy can create a new category folder with its thumbnail config and select it.
 * OK looks for a same-named .fsvg file in the selected folder, resolves any clash through a
 * conflict dialog, then copies the graph and closes with a true result.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using Csla;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using FenviDor.HMI;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// 选择工程目录树
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: AvoidExcessiveClassCoupling")]
    public sealed class AddToFavoritesCategoryViewModel : ScreenBase<CreateGraphInfo>
    {
        #region Constructors

        /// <param name="sourceGraph">图元</param>
        public AddToFavoritesCategoryViewModel(GraphInfo sourceGraph)
        {
            // The _rootFavoriteCategory initializer runs before this body, so the root path is
            // already set when the name, category and list are built below.
            _sourceGraph = sourceGraph;
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.SelectIntoProjectCategoryViewModel_Title}");
            Model = CreateGraphInfo.CreateAsChild();
            var service = Torvoto.Infrastructure.IoC.Resolve<IGraphLibraryLanguageService>();
            Model.Name = service.GetSystemGrpahName(_sourceGraph.Name, _sourceGraph.Name);
            Model.CurrentCategoryDir = _rootFavoriteCategory;
            GetGraphDirectorys();
            SelectedPath = _rootFavoriteCategory;
            // Rules are checked last, after Name and CurrentCategoryDir are set, so Model.IsValid,
            // and with it CanOK, is correct before any edit.
            Model.CheckRules();
        }

        #endregion

        #region Properties

        /// <summary>
        /// 获取选择的节点
        /// </summary>
        public ObservableDictionary<string, string> GraphCategoryList { get; private set; }

        private string _selectedPath;

        /// <summary>
        /// 选中的路径
        /// </summary>
        public string SelectedPath
        {
            get
            {
                return _selectedPath;
            }
            set
            {
                // Setting the same path again raises no change notification.
                if (value == _selectedPath) return;
                _selectedPath = value;
                NotifyOfPropertyChange(() => SelectedPath);
            }
        }

        public bool IsAddDirectory { get; set; }

        #endregion

        #region EventProcessing

        /// <summary>
        /// 数据改变触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Whatever model property changed, CanOK is raised, because its value comes from
            // Model.IsValid.
            NotifyOfPropertyChange(() => CanOK);
        }

        #endregion

        #region Override

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The handler is attached only while the view is open and removed again in
            // OnViewClosed, so a closed dialog no longer reacts to model changes.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            Model.PropertyChanged -= Model_PropertyChanged;
            base.OnViewClosed();
        }

        protected override object CreateView()
        {
            return new AddToFavoritesCategoryView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            var control = view as AddToFavoritesCategoryView;
            //窗口不允许更改大小
            var parentWindow = control.Parent as Window;
            // The parent is expected to be the hosting Window; its size is fixed and it is kept
            // off the taskbar.
            parentWindow.ResizeMode = ResizeMode.NoResize;
            parentWindow.ShowInTaskbar = false;

            //获取焦点
            var textBox = control.txtName;
            // Focus is queued at Background priority so it runs after the pending load and layout
            // work; selecting all lets typing replace the proposed name at once.
            textBox.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                new Action(() =>
                {
                    textBox.Focus();
                    textBox.SelectAll();
                }));
        }

        #endregion
        /// <summary>
        /// 取得当前工程目录树
        /// </summary>
        private void GetGraphDirectorys()
        {
            // Only direct subfolders of the root are listed. DirectoryInfo.GetDirectories throws
            // DirectoryNotFoundException if the root folder does not exist.
            var directoryInfo = new DirectoryInfo(_rootFavoriteCategory);
            var txt = "${res:FenviDor.HMI.GraphCategory_FavoritesNode}".Parse();
            GraphCategoryList = new ObservableDictionary<string, string>{
                                                 {_rootFavoriteCategory, txt}
                                             };
            foreach (var dirInfo in directoryInfo.GetDirectories())
            {
                if (dirInfo.Name.Equals("Thumbnails"))
                {
                    continue;
                }

                // Keys are full paths and values are display labels; for a subfolder "Pumps" the
                // key is the root path plus "\Pumps" and the label is the favorites node text plus
                // "\Pumps".
                GraphCategoryList.Add(dirInfo.FullName, txt + "\\" + dirInfo.Name);
            }
        }

        /// <summary>
        /// 创建目录
        /// </summary>
        public void AddCategroy()
        {
            var tempName = GraphLibraryPaths.FavoritesGraphLibDir + "\\common";
            var windowsManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            var viewModel = new CreateGraphDirectoryViewModel(tempName, null, false);
            // Nothing is created unless the directory dialog returns true; false or null leaves
            // the list unchanged.
            var r = windowsManager.ShowDialog(viewModel);
            if (r == true)
            {
                IsAddDirectory = true;
                var dir = new DirectoryInfo(Path.Combine(tempName, viewModel.Name));
                if (!dir.Exists)
                {
                    dir.Create();
                }
                // The new entry uses the same key and label form as GetGraphDirectorys, and the
                // next line selects it.
                GraphCategoryList.Add(Path.Combine(_rootFavoriteCategory, viewModel.Name), ("${res:FenviDor.HMI.GraphCategory_FavoritesNode}".Parse() + "\\" + viewModel.Name));
                SelectedPath = Path.Combine(_rootFavoriteCategory, viewModel.Name);
                // A Thumbnails subfolder is created inside the new category; GetGraphDirectorys
                // skips folders with that name when listing.
                var thumbnailsPath = new DirectoryInfo(Path.Combine(dir.FullName, "Thumbnails"));
                if (!thumbnailsPath.Exists)
                    thumbnailsPath.Create();
                var thumbConfigFilePath = Path.Combine(thumbnailsPath.FullName, "ThumbnailConfigs.xml");
                if (
                    !File.Exists(thumbConfigFilePath))
                {
                    // An empty Guid-to-string dictionary is written only when the config file does
                    // not exist yet, so an existing file is not overwritten.
                    DataContractSerializerHelper.SaveDto(new System.Collections.Generic.Dictionary<System.Guid, string>(),
                    thumbConfigFilePath);
                }
            }
        }

        /// <summary>
        /// 确定按钮操作
        /// </summary>
        public void OK()
        {
            //取得图元
            var temDirInfo = new DirectoryInfo(SelectedPath);
            foreach (var fileInfo in temDirInfo.GetFiles())
            {
                // The match is an exact, case-sensitive name comparison against the proposed name
                // plus ".fsvg"; with no match the loop ends and the copy runs under Model.Name
                // unchanged.
                if (fileInfo.Name.Equals(Model.Name + ".fsvg"))
                {
                    var destGraph = XmlFileModelBase<GraphInfo>.FetchAsChild(fileInfo.FullName);
                    destGraph.GraphConfigDir = fileInfo.Directory?.FullName;

                    var param = new GraphConflictParameter(_sourceGraph, destGraph, null) { ToCurrentProject = false };
                    if (
                        true == Caliburn.Micro.IoC.Get<IWindowManager>()
                            .ShowDialog(new GraphConflictViewModel(param, Visibility.Hidden)))
                    {
                        var graph = param.DestGraph;
                        if (!string.IsNullOrEmpty(param.NewName))
                        {
                            graph.Name = param.NewName;
                        }
                        // After the dialog is accepted, Model.Name becomes the non-empty NewName
                        // if one was given, otherwise the destination graph's name, and the copy
                        // below uses that name.
                        Model.Name = graph.Name;
                    }
                    else
                    {
                        // Cancelling the conflict dialog returns without copying and leaves this
                        // dialog open.
                        return;
                    }
                    // Only the first matching file is handled.
                    break;
                }
            }
            // The copy follows the loop unless the conflict dialog was cancelled.
            GraphCategory.CopyGraphToCategory(_sourceGraph, Model.Name, SelectedPath);
            // Closing with true gives the caller a positive dialog result after the copy.
            TryClose(true);
        }

        /// <summary>
        /// 是否可以确定操作
        /// </summary>
        public bool CanOK => Model.IsValid;

        #region Fields
        //favorites模块绝对路径
        readonly string _rootFavoriteCategory = Path.Combine(GraphLibraryPaths.FavoritesGraphLibDir, "common");
        private readonly GraphInfo _sourceGraph;

        #endregion
    }
}
