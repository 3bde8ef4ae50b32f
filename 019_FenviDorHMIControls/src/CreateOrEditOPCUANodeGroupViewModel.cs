/*
 * Backs the dialog that creates or edits an OPC UA node group under a parent, holding the group's
 * name and node id. It validates both through OPCUAServerDAL against the browse names and node ids
 * already stored for the server. Each change to Name or NodeId also notifies the validity flags,
 * and re-reading them reruns the database checks and sets the tip for the failing rule. In edit
 * mode the original name and formatted node id are kept, so unchanged values don't count as
 * duplicates.
 */
using Caliburn.Micro;
using FenviDor.DAL;
using FenviDor.Models.HMI;
using ICSharpCode.Core;
using System;
using System.Windows;

namespace FenviDor.HMI.Controls
{
    public class CreateOrEditOPCUANodeGroupViewModel : Screen
    {
        private string _oldName;
        private string _oldNodeId;

        /// <summary>
        /// Edited in place: the NodeId property reads and writes its numeric Identifier, and
        /// NameSpace reads its namespace index.
        /// </summary>
        public NodeId _nodeId;
        private string _organizes;
        private string _serverId;
        private string _name;
        private string _nameTip;
        private string _nodeIdTip;

        //是否是编辑状态
        private readonly bool _isEdit;

        public string NodeId
        {
            get { return _nodeId.Identifier.ToString(); }
            set
            {
                if (_nodeId.Identifier.ToString() == value) return;
                // The text is parsed as an unsigned integer; the view's key filter admits only
                // digits and editing keys.
                _nodeId.Identifier = uint.Parse(value);
                NotifyOfPropertyChange(() => NodeId);
                NotifyOfPropertyChange(() => IsValid);
                NotifyOfPropertyChange(() => IsNodeIdValid);
            }
        }

        public ushort NameSpace
        {
            get { return _nodeId.NamespaceIndex; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value) return;
                _name = value;
                NotifyOfPropertyChange(() => Name);
                NotifyOfPropertyChange(() => IsValid);
                NotifyOfPropertyChange(() => IsNameValid);
            }
        }

        public string NameTip { get{ return _nameTip;} set { 
            if(_nameTip==value) return;
            _nameTip = value;
            NotifyOfPropertyChange(()=>NameTip);
        
        } }
        public string NodeIdTip { get{ return _nodeIdTip;} set { 
            if(_nodeIdTip==value) return;
            _nodeIdTip = value;
            NotifyOfPropertyChange(()=>NodeIdTip);
        
        } }
        public bool IsValid
        {
            get
            {
                return IsNameValid && IsNodeIdValid;
            }
        }

        public bool IsNameValid
        {
            get
            {
                return NameCheck();
            }
        }

        public bool IsNodeIdValid
        {
            get
            {
                return NodeIdCheck();
            }
        }

        /// <summary>
        /// In edit mode the old name and formatted node id are captured before any change, so the
        /// duplicate checks can exempt them.
        /// </summary>
        public CreateOrEditOPCUANodeGroupViewModel(string organizes, NodeId nodeId, string serverId,string name = null, bool isEdit = false)
        {
            _isEdit = isEdit;
            _organizes = organizes;
            _nodeId = nodeId;
            _serverId = serverId;
            if (isEdit)
            {
                _oldName = name;
                Name = name;
                _oldNodeId = nodeId.Format();
            }
            DisplayName = isEdit ? StringParser.Parse("${res:HmiConfiguration_OPCUATag_Title_EditGroup}") : StringParser.Parse("${res:HmiConfiguration_OPCUATag_Title_AddGroup}");
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The view's parent is the hosting window, which is made fixed-size and kept out of
            // the taskbar.
            System.Windows.Window window = (view as CreateOrEditOPCUANodeGroupView).Parent as System.Windows.Window;
            window.ResizeMode = ResizeMode.NoResize;
            window.ShowInTaskbar = false;
        }

        public void OK()
        {
            // Closes with a true result; IsValid is not rechecked here.
            TryClose(true);
        }

        public override object GetView(object context = null)
        {
            return new CreateOrEditOPCUANodeGroupView();
        }

        private bool NameCheck()
        {
            // NameTip is assigned only on failure; a passing check leaves the previous text in
            // place.
            if (string.IsNullOrEmpty(Name?.Trim())) { NameTip = StringParser.Parse("${res:HmiConfiguration_OPCUATag_NeedGroupName}"); return false; }
            bool exist = OPCUAServerDAL.IsBrowseNameExist(Name, _organizes, _serverId);
            if (!_isEdit)
            {
                if (exist) { NameTip = StringParser.Parse("${res:HmiConfiguration_OPCUATag_Rule4}"); return false; }
            }
            else
            {
                // Example: editing group "A" and keeping "A" passes even though that name exists,
                // while renaming it to another existing name fails.
                if (_oldName != Name && exist) { NameTip = StringParser.Parse("${res:HmiConfiguration_OPCUATag_Rule4}"); return false; }
            }
            return true;
        }
        private bool NodeIdCheck()
        {
            // Empty text and the identifier "0" both count as a missing node id.
            if (string.IsNullOrEmpty(NodeId?.Trim()) || NodeId == "0") { NodeIdTip = StringParser.Parse("${res:HmiConfiguration_OPCUATag_AddressSelect_NeedNodeId}"); return false; }
            // The duplicate lookup uses the formatted node id, compared in edit mode with the
            // formatted original.
            bool exist = OPCUAServerDAL.IsNodeIdExist(_nodeId.Format(), _serverId);
            if (!_isEdit)
            {
                if (exist) { NodeIdTip = StringParser.Parse("${res:HmiConfiguration_OPCUATag_NodeId_Exist}"); return false; }
            }
            else
            {
                if (_oldNodeId != _nodeId.Format() && exist) { NodeIdTip = StringParser.Parse("${res:HmiConfiguration_OPCUATag_NodeId_Exist}"); return false; }
            }
            return true;
        }
    }
}
