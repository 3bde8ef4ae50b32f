/*
 * An ordered Csla list of a graph's statuses that keeps each item's index, and the name
 * UpdateIndexAndName derives from it, in step with its position. Loading turns DTOs into items,
 * and Save turns items back into DTOs. InitialPropertyChangedEvent wires the owner's change
 * callback into the items present at that moment.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.HMI
{
    [Serializable]
    public class GraphStatusCollection : XmlModelList<GraphStatusCollection, GraphStatusInfo>
    {
        private GraphStatusCollection()
        { }

        public static GraphStatusCollection CreateAsChild()
        {
            return DataPortal.CreateChild<GraphStatusCollection>();
        }

        /// <summary>
        /// Only items from the insert point onward shift, so only those are renumbered. Example:
        /// inserting at 1 into three items renumbers positions 1, 2 and 3.
        /// </summary>
        protected override void InsertItem(int index, GraphStatusInfo item)
        {
            base.InsertItem(index, item);
            for (int i = index; i < Count; i++)
            {
                this[i].UpdateIndexAndName(i);
            }
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // Removing the last item leaves nothing after it to renumber. Example: removing index
            // 0 of three renumbers the two remaining items to 0 and 1.
            if (index >= Count)
            { 
                return;
            }
            for (int i = index; i < Count; i++)
            {
                this[i].UpdateIndexAndName(i);
            }
        }

        public static GraphStatusCollection FetchAsChild(IEnumerable<GraphStatusInfoDto> graphStatusInfoDtoList)
        {
            return DataPortal.FetchChild<GraphStatusCollection>(graphStatusInfoDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<GraphStatusInfoDto> graphStatusInfoDtoList)
        {
            if (graphStatusInfoDtoList == null)
            {
                throw new ArgumentNullException("graphStatusInfoDtoList");
            }
            foreach (var graphStatusInfoDto in graphStatusInfoDtoList)
            {
                Add(GraphStatusInfo.FetchAsChild(graphStatusInfoDto));
            }
        }

        /// <summary>
        /// Appends to the given list without clearing it. A null list throws.
        /// </summary>
        public void Save(ICollection<GraphStatusInfoDto> graphStatusInfoDtoList)
        {
            if (graphStatusInfoDtoList == null)
            {
                throw new ArgumentNullException("graphStatusInfoDtoList");    
            }
            foreach (var graphStatusInfo in this)
            {
                var graphStatusInfoDto = new GraphStatusInfoDto();
                graphStatusInfo.Save(graphStatusInfoDto);
                graphStatusInfoDtoList.Add(graphStatusInfoDto);
            }
        }

        /// <summary>
        /// Assigns the callback on each current item, rather than adding to it, so any earlier
        /// callback is replaced. Items added afterwards get none.
        /// </summary>
        public void InitialPropertyChangedEvent(Action propertyChanged)
        {
            if (Count > 0)
            {
                foreach (var graphStatusInfo in this)
                {
                    graphStatusInfo.PropertyChanged = propertyChanged;
                }
            }
        }
    }
}
