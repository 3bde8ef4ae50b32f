/*
 * Tree node for OPC UA tags that gives a TreeList its children lazily through ITreeModel and keeps
 * check states consistent. Children are built on first expansion from
 * VariableTagManager.Instance.OPCUATagItems, matched by ParentId, and cached in SubNodes.
 * IsChecked is a CSLA managed property. Its change hook pushes the new value down to SubNodes and
 * updates the parent, and stopEvent keeps that parent update from pushing back down to siblings.
 */
using Csla;
using Torvoto.Controls.TreeList;
using FenviDor.DBModel;
using FenviDor.Hmi.DeviceTag;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Model;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.HMI.HMISetting
{
    public class OPCUATagTreeNode : ModelBase<OPCUATagTreeNode>, ITreeModel
    {
        public string Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// 指示此节点是否被勾选中
        /// </summary>
        public bool IsChecked
        {
            get { return GetProperty(IsCheckedProperty); }
            set { SetProperty(IsCheckedProperty, value); }

        }

        /// <summary>
        /// 父节点
        /// </summary>
        public OPCUATagTreeNode ParentNode { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public List<OPCUATagTreeNode> SubNodes
        {
            get { return _subNodes; }
            // Null is ignored, so SubNodes stays non-null from its field initializer.
            set
            {
                if (value != null)
                {
                    _subNodes = value;
                }
            }
        }

        public OPCUATagTreeNode()
        {
        }

        /// <summary>
        /// Copies Id and Name; a null item leaves both null.
        /// </summary>
        public OPCUATagTreeNode(VariableTagNodeInfo item)
        {
            if (item != null)
            {
                this.Id = item.Id;
                this.Name = item.Name;
            }
        }

        /// <summary>
        /// Iterator. A non-node parent, such as the tree root, yields this node's own SubNodes. A
        /// node with no cached children gets them built from the shared cache and appended to its
        /// SubNodes as enumeration proceeds, so later calls take the last branch.
        /// </summary>
        public IEnumerable GetChildren(object parent)
        {
            OPCUATagTreeNode parentNode = parent as OPCUATagTreeNode;
            if (parentNode == null)
            {
                if (SubNodes == null)
                {
                    yield break;
                }
                foreach (var subItem in SubNodes)
                {
                    yield return subItem;
                }
            }
            else if (parentNode.SubNodes.Count == 0)
            {
                //如果字节点为空
                List<OPCUATagItem> childList = VariableTagManager.Instance.OPCUATagItems.FindAll(x => x.ParentId == parentNode.Id);
                if (childList != null && childList.Count > 0)
                {
                    //如果父节点勾选，则所有子节点勾选
                    bool IsParentNodeChecked = childList.Any(item => item.IsChecked== true) && childList.Any(item => item.IsChecked== false);

                    foreach (var subItem in childList)
                    {
                        OPCUATagTreeNode opcuaNode = new OPCUATagTreeNode();
                        opcuaNode.Id = subItem.Id;
                        opcuaNode.Name = subItem.Name;
                        // IsChecked is set before ParentNode is assigned, so the change hook
                        // returns before it can touch the parent.
                        opcuaNode.IsChecked = IsParentNodeChecked ==true? subItem.IsChecked:parentNode.IsChecked;
                        opcuaNode.ParentNode = parentNode;
                        parentNode.SubNodes.Add(opcuaNode);
                        yield return opcuaNode;
                    }
                }
            }
            else
            {
                //如果字节点不为空
                foreach (var subItem in parentNode.SubNodes)
                {
                    yield return subItem;
                }
            }
        }

        /// <summary>
        /// Reads the shared cache, not SubNodes, and is true when any cached item has this node's
        /// Id as ParentId. A non-node argument gives false.
        /// </summary>
        public bool HasChildren(object parent)
        {
            OPCUATagTreeNode parentNode = parent as OPCUATagTreeNode;

            return parentNode != null && VariableTagManager.Instance.OPCUATagItems.Find(x => x.ParentId == parentNode.Id) != null;
        }

        public static readonly PropertyInfo<bool> IsCheckedProperty = RegisterProperty<bool>(c => c.IsChecked);

        /// <summary>
        /// Reacts only to IsChecked. Unless stopEvent is set, the value is pushed to every child,
        /// whose own hooks recurse. If the parent then differs, it is recomputed without pushing
        /// down.
        /// </summary>
        protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            if (property.Name != IsCheckedProperty.Name)
            {
                return;
            }

            if (!stopEvent)
            {
                if (SubNodes?.Count > 0)
                {
                    SubNodes.ForEach(node => node.IsChecked = IsChecked);
                }
            }

            if (ParentNode == null)
            {
                return;
            }

            if (IsChecked == ParentNode.IsChecked)
            {
                return;
            }

            // Example: A and B are checked under a checked parent, and A is unchecked. The parent
            // becomes false while B is untouched, because stopEvent blocks the push-down, and the
            // parent's hook carries the change further up.
            ParentNode.SetIsCheckWithoutTriggerEvent(IsChecked);
        }

        /// <summary>
        /// True only while SetIsCheckWithoutTriggerEvent runs.
        /// </summary>
        private bool stopEvent;
        private List<OPCUATagTreeNode> _subNodes = new List<OPCUATagTreeNode>();

        /// <summary>
        /// Checking sets this node true only if every child is checked; unchecking always sets it
        /// false.
        /// </summary>
        public void SetIsCheckWithoutTriggerEvent(bool isChecked)
        {
            stopEvent = true;
            if (isChecked)
            {

                IsChecked = SubNodes.All(node => node.IsChecked);
            }
            else
            {
                IsChecked = false;
            }

            stopEvent = false;
        }
    }
}
