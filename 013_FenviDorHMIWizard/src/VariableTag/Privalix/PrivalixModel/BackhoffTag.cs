/*
 * Models one tag as a tree node with a name, a type string and a list of child tags.
 */
using FenviDor.Model;
using System.Collections;
using System.Collections.Generic;
using Torvoto.Controls.TreeList;
using System;

namespace FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel
{
    public class BackhoffTag : ModelBase<BackhoffTag> , ITreeModel
    {
        #region Birth

        public string TagName { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Starts as an empty list and the setter ignores null, so SubNodes is never null.
        /// </summary>
        private List<BackhoffTag> _subNodes = new List<BackhoffTag>();

        public List<BackhoffTag> SubNodes
        {
            get { return _subNodes; }
            set
            {
                if (value == null) return;
                _subNodes = value;
            }
        }

        #endregion

        /// <summary>
        /// Both ITreeModel methods throw NotSupportedException for any argument; children are read
        /// through SubNodes.
        /// </summary>
        public IEnumerable GetChildren(object parent)
        {
            throw new NotSupportedException();
        }

        public bool HasChildren(object parent)
        {
            throw new NotSupportedException();
        }
    }
}
