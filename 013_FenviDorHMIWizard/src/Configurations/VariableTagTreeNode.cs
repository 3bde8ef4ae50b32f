using System;
using FenviDor.Hmi.Address;
using Torvoto.Core;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// A struct or array node of the variable tag tree (VariableTagManager and VariableTagManagerV2).
    /// TagName is the tag's own name; Name, which the tree shows, adds the comment while comments are
    /// shown.
    /// </summary>
    public class VariableTagTreeNode : TreeNode
    {
        private string comments;
        private bool showComments;

        public string TagId { get; set; }
        public string TagName { get; set; }
        public string DataType { get; set; }
        public Guid DeviceId { get; set; }
        public AddressType? AddressType { get; set; }
        public bool IsArray { get; set; }
        public int ArrStart { get; set; }
        public int ArrEnd { get; set; }
        public int Level { get; set; }
        public string CfgUUID { get; set; }
        public string IPAddrA { get; set; }
        public string IPAaddrB { get; set; }
        public string ReduFlag { get; set; }
        public string Index_Z { get; set; }
        public string BitOffset { get; set; }
        public string Offset { get; set; }
        public bool IsSafety { get; set; }
        public int AccessRight { get; set; }

        public string Comments
        {
            get { return comments; }
            set
            {
                comments = value;
                UpdateName();
            }
        }

        public VariableTagTreeNode()
        {
        }

        public VariableTagTreeNode(string tagId, string tagName, int level)
        {
            TagId = tagId;
            TagName = tagName;
            Level = level;
            UpdateName();
        }

        public VariableTagTreeNode(string tagId, string tagName, bool isArray, int arrStart, int arrEnd, string comments, int level)
            : this(tagId, tagName, level)
        {
            IsArray = isArray;
            ArrStart = arrStart;
            ArrEnd = arrEnd;
            Comments = comments;
        }

        public VariableTagTreeNode(string tagId, string tagName, int level, Guid deviceId, AddressType? addressType)
            : this(tagId, tagName, level)
        {
            DeviceId = deviceId;
            AddressType = addressType;
        }

        public VariableTagTreeNode(string tagId, string tagName, string dataType, Guid deviceId, bool isArray, int arrStart, int arrEnd, string comments, int level, AddressType? addressType,
            string cfgUUID, string ipAddrA, string ipAaddrB, string reduFlag, string index_Z, string bitOffset, string offset, bool isSafety, int accessRight)
            : this(tagId, tagName, isArray, arrStart, arrEnd, comments, level)
        {
            DataType = dataType;
            DeviceId = deviceId;
            AddressType = addressType;
            CfgUUID = cfgUUID;
            IPAddrA = ipAddrA;
            IPAaddrB = ipAaddrB;
            ReduFlag = reduFlag;
            Index_Z = index_Z;
            BitOffset = bitOffset;
            Offset = offset;
            IsSafety = isSafety;
            AccessRight = accessRight;
        }

        /// <summary>
        /// Shows or hides the comments in the names of this node and every node below it.
        /// </summary>
        public void ShowComments(bool show)
        {
            showComments = show;
            UpdateName();
            foreach (var child in Children)
            {
                (child as VariableTagTreeNode)?.ShowComments(show);
            }
        }

        /// <summary>
        /// Unselects this node and every node below it.
        /// </summary>
        public void ClearSelectedStatus()
        {
            IsSelected = false;
            foreach (var child in Children)
            {
                (child as VariableTagTreeNode)?.ClearSelectedStatus();
            }
        }

        public override void UpdateName()
        {
            Name = showComments && !string.IsNullOrEmpty(comments) ? string.Format("{0}({1})", TagName, comments) : TagName;
        }
    }
}
