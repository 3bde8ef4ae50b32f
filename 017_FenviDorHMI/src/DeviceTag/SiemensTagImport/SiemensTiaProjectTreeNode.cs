/*
 * Tree model behind the import dialog: each node mirrors one parsed Siemens symbol, and the tree
 * control asks the model for children through ITreeModel. Children are built lazily from
 * VariableTagManager.Instance.SiemensSymbolItems the first time they are requested, inherit the
 * parent's PlcId and check state, and are cached in SubNodes. Checking a node pushes its state
 * down to children that already exist.
 */
using Csla;
using Torvoto.Controls.TreeList;
using FenviDor.DBModel;
using FenviDor.Model;
using FenviDor.HMIWizard.Configurations;
using System.Collections.Generic;

namespace FenviDor.Hmi.DeviceTag.SiemensTagImport
{
    public class SiemensTiaProjectTreeNode : ModelBase<SiemensTiaProjectTreeNode>, ITreeModel
    {
        private List<SiemensTiaProjectTreeNode> _subNodes = new List<SiemensTiaProjectTreeNode>();
        public string Id { get; set; }
        public string Name { get; set; }

        public string DataType { get; set; }

        public int? DataBlockNumber { get; set; }

        public string PlcId { get; set; }

        /// <summary>
        /// The setter ignores null, so assigning through it never leaves SubNodes null.
        /// </summary>
        public List<SiemensTiaProjectTreeNode> SubNodes
        {
            get { return _subNodes; }
            set
            {
                if (value != null) 
                {
                    _subNodes = value;
                }
            }
        }
        /// <summary>
        /// Registered as a CSLA managed property so that changes reach PropertyHasChanged, which
        /// cascades them.
        /// </summary>
        public static readonly PropertyInfo<bool> IsCheckedProperty = RegisterProperty<bool>(c => c.IsChecked);
        public bool IsChecked
        {
            get { return GetProperty(IsCheckedProperty); }
            set { SetProperty(IsCheckedProperty, value); }
        }

        /// <summary>
        /// For a node parent with no cached children, matching symbols are found by ParentId,
        /// turned into nodes, cached and yielded one by one as the control enumerates; otherwise
        /// the cache is returned. A parent that is not a node, such as the top level, yields this
        /// node's SubNodes, the PLC roots.
        /// </summary>
        public System.Collections.IEnumerable GetChildren(object parent)
        {
            var parentNode = parent as SiemensTiaProjectTreeNode;
            if (parentNode != null)
            {
                if (parentNode.SubNodes.Count == 0)
                {
                    var result  = VariableTagManager.Instance.SiemensSymbolItems.FindAll(x => x.ParentId == parentNode.Id);
                    if (result != null && result.Count > 0)
                    {
                        foreach (var item in result)
                        {
                            SiemensTiaProjectTreeNode node = new SiemensTiaProjectTreeNode(item, parentNode.PlcId);
                            node.IsChecked = parentNode.IsChecked;
                            parentNode.SubNodes.Add(node);
                            yield return node;
                        }
                    }
                }
                else
                {
                    foreach (var node in parentNode.SubNodes)
                    {
                        yield return node;
                    }
                }
            }
            else
            {
                if (this.SubNodes != null)
                {
                    foreach (var node in this.SubNodes)
                    {
                        yield return node;
                    }
                }
            }
        }

        /// <summary>
        /// Looks in the shared symbol list rather than SubNodes, so a node reports children before
        /// any have been created; a parent that is not a node gives false.
        /// </summary>
        public bool HasChildren(object parent)
        {
            var parentNode = parent as SiemensTiaProjectTreeNode;
            return parentNode != null && VariableTagManager.Instance.SiemensSymbolItems.Find(x => x.ParentId == parentNode.Id) != null;
        }

        public SiemensTiaProjectTreeNode() { }

        /// <summary>
        /// plcId comes from the caller rather than from the item; DataType takes the item's
        /// SiemensDataType.
        /// </summary>
        public SiemensTiaProjectTreeNode(SiemensSymbolItem item, string plcId)
        {
            if(item != null)
            {
                Id = item.Id;
                PlcId = plcId;
                Name = item.Name;
                DataType = item.SiemensDataType;
                DataBlockNumber = item.DataBlockNumber;
            }
        }

        /// <summary>
        /// Each child's own setter triggers the same cascade, so the whole created subtree follows;
        /// children created later copy the state in GetChildren.
        /// </summary>
        protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if(property.Name == IsCheckedProperty.Name)
            {
                if(SubNodes?.Count>0)
                {
                    SubNodes.ForEach(node => { node.IsChecked = IsChecked; });
                }
            }

        }
    }
}
