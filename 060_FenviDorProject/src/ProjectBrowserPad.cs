using FenviDor.Project;
using FenviDor.Services.Fs;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Project
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using Torvoto.Core;
    using FenviDor.Hmi.Device;
    using FenviDor.HMIWizard;
    using FenviDor.HMIWizard.Configurations;
    using Services;
    using Services.Fs;
    /// <summary>
    /// Workbench pad that hosts the project tree. The view model and view are created and bound
    /// once. The tree is rebuilt by InitProject on project load, on an HMI ID change and whenever
    /// Control is read, and it is cleared on close.
    /// </summary>
    public class ProjectBrowserPad : AbstractPadContent
    {
        private readonly ProjectBrowserViewModel _viewModel;

        private readonly ProjectBrowserView _view;

        public override object Control
        {
            get
            {
                // Every read rebuilds the tree from the current project, replacing any root
                // already shown.
                InitProject();
                return _view;
            }
        }

        public ProjectBrowserPad()
        {
            _viewModel = new ProjectBrowserViewModel();
            _view = _viewModel.GetView() as ProjectBrowserView;
            // Caliburn binds the view to the view model; the three static event subscriptions made
            // next are undone in Dispose.
            Caliburn.Micro.ViewModelBinder.Bind(_viewModel, _view, null);
            FsProjectService.ProjectLoaded += Fs1ProjectServiceProjectLoaded;
            FsProjectService.ProjectClosed += Fs1ProjectServiceProjectClosed;
            CultureOptions.LanguageChanged += CultureOptions_LanguageChanged;
        }

        private void CultureOptions_LanguageChanged(object sender, EventArgs e)
        {
            // With no tree loaded there is nothing to rename. Otherwise every descendant that
            // implements ITreeNodeNameUpdate re-reads its localized caption.
            if (_viewModel.RootNode == null) return;

            foreach (var node in _viewModel.RootNode.ChildrenAllLevels().OfType<ITreeNodeNameUpdate>())
            {
                node.UpdateName();
            }
        }

        private void Fs1ProjectServiceProjectClosed(object sender, FsProjectEventArgs e)
        {
            _viewModel.RootNode = null;
        }

        private void Fs1ProjectServiceProjectLoaded(object sender, FsProjectEventArgs e)
        {
            InitProject();
        }

        private void HMIInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of HMI ID triggers a rebuild, since the port configuration is looked
            // up by that ID; other property changes are ignored.
            if (e.PropertyName=="ID")
            {
                _viewModel.RootNode = null;
                InitProject();
            }
        }

        private void InitProject()
        {
            // Without a current project, the existing root is left as it is.
            if (FsProjectService.CurrentProject != null)
            {
                var currentHmi = FsProjectService.CurrentProject.HMIInfo;
                _viewModel.RootNode = new FS1ProjectNode();

                var currentConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == FsProjectService.CurrentProject.HMIInfo.ID);
                // Every project HMI needs a matching entry in HMIConfigCollection; otherwise
                // building the tree throws.
                if (currentConfig == null)
                    throw new DeviceConfigurationMissingException("Hmi not found.");

                // Adds a PortInfo for each configured port whose ID has no entry yet, before
                // currentHmi is passed to BuildHMINode. With configured ports A and B and an
                // existing entry for A, only B is added, so repeated calls add nothing new.
                foreach (var portConfig in currentConfig.Ports.Where(p => currentHmi.LocalConnectionInfo.Ports.All(i => i.PortID != p.ID)))
                {
                    var portInfo = currentHmi.LocalConnectionInfo.Ports.AddNew();
                    portInfo.PortID = portConfig.ID;
                    portInfo.PortName = portConfig.DeviceName;
                }

                _viewModel.RootNode.BuildHMINode(currentHmi);

                var hmiNode = _viewModel.RootNode.HMINode;

                hmiNode.CommunicationNode.LocalConnectionNode.IsExpanded = true;

                // The Ethernet branch can be absent, so it is expanded only when present.
                if (hmiNode.CommunicationNode.EthernetConnectionNode != null)
                {
                    hmiNode.CommunicationNode.EthernetConnectionNode.IsExpanded = true;
                }
                hmiNode.CommunicationNode.ServiceNode.IsExpanded = true;
                hmiNode.HMIConfigNode.IsExpanded = true;
                hmiNode.LibraryNode.IsExpanded = true;
                hmiNode.MacroNode.IsExpanded = true;
                hmiNode.FormulaNode.IsExpanded = true;

                // Each InitProject call unsubscribes first, so repeated rebuilds keep a single
                // handler.
                currentHmi.PropertyChanged -= HMIInfo_PropertyChanged;
                currentHmi.PropertyChanged += HMIInfo_PropertyChanged;
            }
        }

        public override void Dispose()
        {
            if (FsProjectService.CurrentProject != null)
            {
                FsProjectService.CurrentProject.HMIInfo.PropertyChanged -= HMIInfo_PropertyChanged;
            }
            FsProjectService.ProjectLoaded -= Fs1ProjectServiceProjectLoaded;
            FsProjectService.ProjectClosed -= Fs1ProjectServiceProjectClosed;
            CultureOptions.LanguageChanged -= CultureOptions_LanguageChanged;
            base.Dispose();
        }
    }
}
