/*
 * Drives the modal font template picker over the current project's template config. Once the view
 * is attached, the dialog window is made fixed-size and hidden from the taskbar.
 * SelectedFontTemplateInfo and SelectedIndex hold the current selection, and SelectFont reads the
 * template after a true dialog result. A double-click closes with true only when a template is
 * selected, while OK closes with true even without one. Editing passes the selected index to an
 * application command.
 */
using System.Windows;
using Torvoto.Core;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.HMI.Controls
{
    public class FontTemplateViewModel : ScreenBase<FontTemplateConfigInfo>
    {
        private bool _canEdit;
        private FontTemplateInfo _selectedFontTemplateInfo;
        private int _selectedIndex;

        public FontTemplateViewModel()
        {
            // The template config is read from the current project, so a project must be open when
            // the dialog is built.
            Model = FsProjectService.CurrentProject.HMIConfigInfo.FontTemplateConfigInfo;

            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Controls.FontTemplateViewModel_Title}");
        }

        protected override object CreateView()
        {
            return new FontTemplateView();
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            System.Windows.Window window = (view as FontTemplateView).Parent as System.Windows.Window;
            window.ResizeMode = System.Windows.ResizeMode.NoResize;
            window.ShowInTaskbar = false;
        }

        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                _canEdit = value;
                NotifyOfPropertyChange(() => CanEdit);
            }
        }
        public FontTemplateInfo SelectedFontTemplateInfo
        {
            get { return _selectedFontTemplateInfo; }
            set
            {
                _selectedFontTemplateInfo = value;
                NotifyOfPropertyChange(() => SelectedFontTemplateInfo);
            }
        }
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }

        public void EditFontTemplate()
        {
            // Passes the selected row index, not the template itself, to the command invoked by
            // this name.
            AppService.Invoke("OpenHMIFontTemplateConfigView", SelectedIndex);
        }

        /// <summary>
        /// 双击选中一行记录
        /// </summary>
        public void MouseDoubleClick()
        {
            if (SelectedFontTemplateInfo != null)
            {
                TryClose(true);
            }
        }

        /// <summary>
        /// 保存选定结果并关闭模态窗口
        /// </summary>
        public void OK()
        {
            // With no selection, SelectFont receives a true result but a null template and returns
            // null.
            TryClose(true);
        }
    }
}
