/*
 * Tree node with an id, a name, any bound object and child nodes.
 */
using System.Collections.Generic;

namespace FenviDor.HMIWizard
{
    public class TreeItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public object BindingObject { get; set; }

        /// <summary>
        /// Stays null until a caller assigns a list, since nothing here creates one.
        /// </summary>
        public List<TreeItem> Children { get; set; }
    }
}
