/*
 * Drives the splash screen designer document for the current project's splash screen
 * configuration. It exposes the display area size, with the axes swapped for rotated displays, and
 * re-raises that size whenever the model's canvas size changes. Mouse input selects or deselects
 * the display area, and the view turns that into showing or hiding the resize thumbs. Center, full
 * screen, original size, colour and the property dialog each run in an undo transaction that is
 * committed only when the step completes or its dialog is confirmed. The view model also owns an
 * undo/redo session and exposes its commands.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Presentation.Services;
using FenviDor.HMI.SplashScreen.Exceptions;
using FenviDor.Project;
using FenviDor.UndoRedo;
using Reversible;
using UndoRedoSession = Reversible.UndoRedoSession;
using System.Windows.Forms;
using Caliburn.Micro;
using FenviDor.Hmi;
using FenviDor.View;
using FenviDor.Hmi.Device;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Commands;
using ICSharpCode.SharpDevelop.Gui;
using IWorkbench = ICSharpCode.SharpDevelop.Gui.IWorkbench;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.SplashScreen
{
    public class SplashScreenConfigViewModel : ScreenBase<SplashScreenConfig>, IUndoRedo
    {
        #region 构造函数及其辅助代码

        public SplashScreenConfigViewModel()
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenConfigView_Title}");
            // Bound once to the configuration of the project open at construction time, while the
            // display area getters below read the current project on every access.
            Model = FsProjectService.CurrentProject.SplashScreenConfig;
            // The undo and redo commands share this one session. Its steps are isolated: an edit another window keeps
            // open (the macro editor) doesn't take them in, as it doesn't take the designer's.
            var session = new UndoRedoSession(null, true);
            RedoCommand = new RedoCommand(session);
            UndoCommand = new UndoCommand(session);
            UndoRedoSession = session;
        }

        protected override object CreateView()
        {
            // Removing the handler before adding it keeps a single handler on the model even if
            // the view is created again.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
            return new SplashScreenConfigView();
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The display area getters don't read the canvas, but bindings re-read both of them
            // whenever canvas width or height changes.
            if ("CanvasWidth".Equals(e.PropertyName) || "CanvasHeight".Equals(e.PropertyName))
            {
                NotifyOfPropertyChange("DisplayAreaWidth");
                NotifyOfPropertyChange("DisplayAreaHeight");
            }
        }

        public int DisplayAreaWidth
        {
            get
            {
                // For Clockwise or Counterclockwise displays the axes are swapped. With
                // DisplaySize X=800 and Y=480, a clockwise display gives width 480 and
                // DisplayAreaHeight 800, and any other display type gives 800 by 480.
                if ((FsProjectService.CurrentProject.HMIInfo.DisplayType == DisplayType.Clockwise)
                    ||
                    (FsProjectService.CurrentProject.HMIInfo.DisplayType == DisplayType.Counterclockwise))
                {
                    return FsProjectService.CurrentProject.HMIInfo.DisplaySize.Y;

                }
                return FsProjectService.CurrentProject.HMIInfo.DisplaySize.X;
            }
        }
        public int DisplayAreaHeight
        {
            get
            {
                if ((FsProjectService.CurrentProject.HMIInfo.DisplayType == DisplayType.Clockwise)
                    ||
                    (FsProjectService.CurrentProject.HMIInfo.DisplayType == DisplayType.Counterclockwise))
                {
                    return FsProjectService.CurrentProject.HMIInfo.DisplaySize.X;
                }
                return FsProjectService.CurrentProject.HMIInfo.DisplaySize.Y;
            }
        }
        #endregion

        #region 界面显示逻辑

        public void ucMain_MouseDown(object sender)
        {
            // Expects the sender to be the view. Clearing IsSelected on its display area makes the
            // view remove the resize adorner.
            Selector.SetIsSelected((sender as SplashScreenConfigView).cnDisplayArea, false);
        }

        //根据item是否可编辑来设置其是否被选中
        public void cnDisplayArea_GotMouseCapture(object sender)
        {
            // A disabled splash screen is never selected, so its display area gets no thumbs.
            if (Model.IsEnabled)
            {
                Selector.SetIsSelected((sender as System.Windows.Controls.Control), true);
            }
        }

        #endregion

        #region 命令 属性 方法

        #region 居中显示

        public void Center()
        {
            // The transaction is begun on whatever UndoRedoService.CurrentSession is at call time.
            // Commit is reached unless Model.Center throws, so the whole repositioning is one
            // step.
            using (Transaction t = UndoRedoService.CurrentSession.Begin(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenConfigViewModel_Center}")))
            {
                Model.Center();
                t.Commit();
            }
        }
        #endregion

        #region 全屏显示

        public void FullScreen()
        {
            using (Transaction t = UndoRedoService.CurrentSession.Begin(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenConfigViewModel_FullScreen}")))
            {
                Model.FullScreen();
                t.Commit();
            }
        }
        #endregion

        #region 原始尺寸显示

        public void OriginalSize()
        {
            using (Transaction t = UndoRedoService.CurrentSession.Begin(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenConfigViewModel_OriginalSize}")))
            {
                Model.OriginalSize();
                t.Commit();
            }
        }

        #endregion

        #region public void ImportImage()

        /// <summary>
        /// The chosen path is assigned outside any transaction this method opens, and only the
        /// resize done by OriginalSize runs in one. An ImportImageException from either step shows
        /// a warning instead of propagating.
        /// </summary>
        public void ImportImage()
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_ImportImageDialogFilter}");
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Model.ImageDisplayPath = dlg.FileName;
                    OriginalSize();
                }
            }
            catch (ImportImageException)
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_ImportImageException}"),
                    StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenPropertyViewModel_MessageBoxCaption}"), MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
        }
        #endregion

        #region 选择背景色
        public void SelectColor()
        {
            // The transaction is opened before the dialog and committed only on OK; on cancel it
            // is disposed uncommitted and the colour stays unchanged. The colour round-trips
            // through the model's ARGB string form.
            using (Transaction t = UndoRedoService.CurrentSession.Begin(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenConfigViewModel_SelectColor}")))
            {
                ColorDialog colorDlg = new ColorDialog();
                colorDlg.FullOpen = true;
                colorDlg.Color = SplashScreenConfig.GetColorFromARGBString(Model.BackgroundColor);
                if (colorDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Model.BackgroundColor = SplashScreenConfig.GetARGBStringFromColor(colorDlg.Color);
                    t.Commit();
                }
            }
        }
        #endregion

        #region 设置

        public void Config()
        {
            // An open, unfinished ambient transaction is rolled back first, discarding its pending
            // changes, before the dialog's own transaction begins.
            if (Transaction.Current != null && !Transaction.Current.IsFinished)
            {
                Transaction.Current.Rollback();
            }
            using (Transaction t =
                UndoRedoService.CurrentSession.Begin(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenConfigViewModel_Config}")))
            {
                var manager = IoC.Get<IWindowManager>();
                // The dialog edits this Model directly, so confirming it commits the edits made
                // while t was open. ShowDialog returns bool?, and only true commits; false or null
                // leave t uncommitted when it is disposed.
                var widget = new SplashScreenPropertyViewModel(this.Model);
                var result = true;
                if (manager.ShowDialog(widget) == result)
                {
                    t.Commit();
                }
            }
        }
        #endregion

        /// <summary>
        /// Service entry that shows the same property dialog without a designer document, editing
        /// the current project's configuration directly. Unlike Config, it doesn't roll back an
        /// existing transaction first.
        /// </summary>
        [Torvoto.Core.Service("HMI.OpenSplashScreenConfigView")]
        public static void OpenSplashScreenConfigView()
        {
            var manager = IoC.Get<IWindowManager>();
            using (Transaction t = UndoRedoService.CurrentSession.Begin(StringParser.Parse("${res:FenviDor.HMI.SplashScreen.SplashScreenConfigViewModel_Config}")))
            {
                var widget = new SplashScreenPropertyViewModel(FsProjectService.CurrentProject.SplashScreenConfig);
                var result = true;
                if (manager.ShowDialog(widget) == result)
                {
                    t.Commit();
                }
            }
        }

        #region 撤销/重做

        /// <summary>
        ///     会话
        /// </summary>
        /// <value>The undo redo session.</value>
        [NotNull]
        public UndoRedoSession UndoRedoSession { get; private set; }

        private ICommand _undoCommand;

        /// <summary>
        ///     撤销
        /// </summary>
        /// <value>The undo command.</value>
        [CanBeNull]
        public ICommand UndoCommand
        {
            get { return _undoCommand; }
            private set
            {
                // Reassigning the same instance raises no change notification.
                if (value == _undoCommand)
                {
                    return;
                }
                _undoCommand = value;
                NotifyOfPropertyChange(() => UndoCommand);
            }
        }

        private ICommand _redoCommand;

        /// <summary>
        ///     重做
        /// </summary>
        /// <value>The redo command.</value>
        [CanBeNull]
        public ICommand RedoCommand
        {
            get { return _redoCommand; }
            private set
            {
                if (value == _redoCommand)
                {
                    return;
                }
                _redoCommand = value;
                NotifyOfPropertyChange(() => RedoCommand);
            }
        }
        #endregion
        #endregion
    }
}
