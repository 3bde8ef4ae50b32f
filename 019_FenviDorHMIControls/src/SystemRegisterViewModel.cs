/*
 * A dialog view model that shows HMI or PLC system registers as a tree and returns the register
 * the user picks. Only registers whose AddressWidth matches the width passed to the constructor
 * are shown. The constructor loads the HMI collections, and radioButton_HMI and radioButton_PLC
 * swap in the other support type and rebuild TreeItems. button_Selected stores the chosen leaf's
 * register in SystemRegisterInfo and closes with true, and button_Cancel closes with false.
 */
using System.Windows;
using Torvoto.Core;
using FenviDor.Hmi.Address;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.HMI.Controls
{
    public class SystemRegisterViewModel : ScreenBase<SystemRegisterGroupCollection>
    {
        private SystemRegisterGroupCollection _regGroupCollection;
        private SystemRegisterInfoCollection _regCollection;
        /// <summary>
        /// Filter for getTreeItems; every register shown must have exactly this AddressWidth.
        /// </summary>
        private AddressType _addressWidth;
        private bool _enableHMI;
        private bool _enablePLC;
        private object _treeItems;
        private SystemRegisterInfo _systemRegisterInfo;
        public SystemRegisterViewModel(AddressType addressWidth)
        {
            _addressWidth = addressWidth;
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Controls.SystemRegisterView_displayName}");
            _regGroupCollection = SystemRegisterGroupCollection.GetSystemRegiseterGroupCollection(SupportType.HMI);
            _regCollection = SystemRegisterInfoCollection.GetSystemRegisterInfoCollection(SupportType.HMI);
            this.TreeItems = this.getTreeItems();
        }
        /// <summary>
        /// Setting this does not rebuild TreeItems; the new width only applies on the next
        /// radioButton_HMI or radioButton_PLC call.
        /// </summary>
        public AddressType AddressWidth
        {
            get
            {
                return _addressWidth;
            }
            set
            {
                _addressWidth = value;
            }
        }
        public bool EnableHMI
        {
            get
            {
                // The current project is read again on every get, and the result is false when no
                // project is open; the field only keeps the last value read.
                _enableHMI = FsProjectService.CurrentProject == null ? false : FsProjectService.CurrentProject.EnableHMI;
                return _enableHMI;
            }
        }
        public bool EnablePLC
        {
            get
            {
                // Same rule as EnableHMI, applied to the project's PLC flag.
                _enablePLC = FsProjectService.CurrentProject == null ? false : FsProjectService.CurrentProject.EnablePLC;
                return _enablePLC;
            }
        }
        /// <summary>
        /// Holds the children of getTreeItems' hidden root; the setter raises the change
        /// notification so the tree rebinds after each rebuild.
        /// </summary>
        public object TreeItems
        {
            get
            {
                return _treeItems;
            }
            set
            {
                _treeItems = value;
                this.NotifyOfPropertyChange(() => this.TreeItems);
            }
        }
        public SystemRegisterInfo SystemRegisterInfo
        {
            get
            {
                return _systemRegisterInfo;
            }
            set
            {
                _systemRegisterInfo = value;
            }
        }
        private object getTreeItems()
        {
            // The root itself is never shown; only its Children are returned as the top level of
            // the tree.
            SystemRegisterTreeNode root = new SystemRegisterTreeNode();
            foreach (SystemRegisterGroup @group in _regGroupCollection)
            {
                SystemRegisterTreeNode node = new SystemRegisterTreeNode();
                node.NodeType = SystemRegisterTreeNodeType.Branch;
                node.Name = @group.Name;
                node.Description = @group.Description;
                foreach (SystemRegisterInfo regInfo in @group.SystemRegisterInfos)
                {
                    if (regInfo.AddressWidth == _addressWidth)
                    {
                        SystemRegisterTreeNode subNode = new SystemRegisterTreeNode();
                        subNode.NodeType = SystemRegisterTreeNodeType.Leaf;
                        subNode.Name = regInfo.Name;
                        subNode.Description = regInfo.Description;
                        subNode.RegInfo = regInfo;
                        node.AddChild(subNode);
                    }
                }
                // A group with no register of the current width is dropped, so no empty branch
                // appears.
                if (node.Children.Count > 0)
                {
                    root.AddChild(node);
                }
            }
            // Registers outside any group are added after all the groups, as leaves at the top
            // level.
            foreach (SystemRegisterInfo regInfo in _regCollection)
            {
                if (regInfo.AddressWidth == _addressWidth)
                {
                    SystemRegisterTreeNode subNode = new SystemRegisterTreeNode();
                    subNode.NodeType = SystemRegisterTreeNodeType.Leaf;
                    subNode.Name = regInfo.Name;
                    subNode.Description = regInfo.Description;
                    subNode.RegInfo = regInfo;
                    root.AddChild(subNode);
                }
            }
            return root.Children;
        }
        protected override object CreateView()
        {
            return new SystemRegisterView();
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            // The view is hosted directly in a Window; the dialog is made fixed-size and kept out
            // of the taskbar once the view is attached.
            System.Windows.Window parentWindow = (view as System.Windows.Controls.UserControl).Parent as System.Windows.Window;
            parentWindow.ResizeMode = ResizeMode.NoResize;
            parentWindow.ShowInTaskbar = false;
        }

        public void radioButton_HMI()
        {
            _regGroupCollection = SystemRegisterGroupCollection.GetSystemRegiseterGroupCollection(SupportType.HMI);
            _regCollection = SystemRegisterInfoCollection.GetSystemRegisterInfoCollection(SupportType.HMI);
            this.TreeItems = this.getTreeItems();
        }
        public void radioButton_PLC()
        {
            _regGroupCollection = SystemRegisterGroupCollection.GetSystemRegiseterGroupCollection(SupportType.PLC);
            _regCollection = SystemRegisterInfoCollection.GetSystemRegisterInfoCollection(SupportType.PLC);
            this.TreeItems = this.getTreeItems();
        }
        /// <summary>
        /// Selection is allowed only for leaf nodes. Null input, objects that are not tree nodes,
        /// and group branches all return false.
        /// </summary>
        public bool Canbutton_Selected(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            SystemRegisterTreeNode node = obj as SystemRegisterTreeNode;
            if (node == null)
            {
                return false;
            }
            else
            {
                if (node.NodeType == SystemRegisterTreeNodeType.Branch)
                {
                    return false;
                }
            }
            return true;
        }
        public void button_Selected(object obj)
        {
            if (obj != null)
            {
                SystemRegisterTreeNode node = obj as SystemRegisterTreeNode;
                // Canbutton_Selected admits only leaf nodes, and only leaves have RegInfo set. The
                // caller reads SystemRegisterInfo after the dialog closes with true.
                SystemRegisterInfo = node.RegInfo;
                this.TryClose(true);
            }
        }
        public void button_Cancel()
        {
            // Closes with false and leaves SystemRegisterInfo as it was.
            this.TryClose(false);
        }
    }
}
