/*
 * Keeps the ordered list of selector states and converts it to and from sequences of
 * SingleSelectorStateInfoDto. Fetching builds one state per transfer object through
 * SingleSelectorStateInfo.FetchAsChild. Save writes each state into a new transfer object and
 * appends it to the caller's collection. The two id lookups handle failure differently:
 * TryGetItemById lets exceptions propagate, while GetItemById turns any exception, whether from
 * the argument check, a missing id or a duplicate id, into null.
 */
using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Window;
using FenviDor.Model;
using System.Linq;

namespace FenviDor.Components.Parts.SingleSelectorPart
{

    /// <summary> 
    /// List of SingleSelectorStateInfo (Child object).
    /// </summary>
    [Serializable]
    public class SingleSelectorStateInfoCollection : XmlModelList<SingleSelectorStateInfoCollection, SingleSelectorStateInfo>
    {
        #region Constructor



        /// <summary>
        /// 内部构造函数
        /// </summary>
        private SingleSelectorStateInfoCollection()
        { /* require use of factory method */
        }

        /// <summary>
        /// 创建一个单值选择器状态信息集合实例
        /// </summary>
        /// <returns>单值选择器状态信息集合实例</returns>
        public static SingleSelectorStateInfoCollection CreateAsChild()
        {
            // CreateChild with no arguments yields an empty child list, because no Child_Create is
            // declared here.
            return DataPortal.CreateChild<SingleSelectorStateInfoCollection>();
        }

        /// <summary>
        /// 创建一个单值选择器状态信息集合实例
        /// </summary>
        /// <param name="singleSelectorStateInfoDtoList">单值选择器状态信息Dto</param>
        /// <returns>单值选择器状态信息集合实例</returns>
        public static SingleSelectorStateInfoCollection FetchAsChild(IEnumerable<SingleSelectorStateInfoDto> singleSelectorStateInfoDtoList)
        {
            // DataPortal.FetchChild hands the sequence to the private Child_Fetch below.
            return DataPortal.FetchChild<SingleSelectorStateInfoCollection>(singleSelectorStateInfoDtoList);
        }

        /// <summary>
        /// 创建一个单值选择器状态信息集合实例
        /// </summary>
        /// <param name="singleSelectorStateInfoDtoList">单值选择器状态信息Dto</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(IEnumerable<SingleSelectorStateInfoDto> singleSelectorStateInfoDtoList)
        {
            if (singleSelectorStateInfoDtoList == null) { throw new ArgumentNullException("singleSelectorStateInfoDtoList"); }

            // States are added in the order of the sequence. A null element makes
            // SingleSelectorStateInfo's Child_Fetch throw ArgumentNullException, which stops the
            // fetch partway through.
            foreach (var v in singleSelectorStateInfoDtoList)
            {
                Add(SingleSelectorStateInfo.FetchAsChild(v));
            }
        }

        /// <summary>
        /// 持久化当前对象
        /// </summary>
        /// <param name="singleSelectorStateInfoDtoList">单值选择器信息Dto列表</param>
        public void Save(ICollection<SingleSelectorStateInfoDto> singleSelectorStateInfoDtoList)
        {
            if (singleSelectorStateInfoDtoList == null)
            {
                throw new ArgumentNullException("singleSelectorStateInfoDtoList");
            }

            // Entries are appended and existing entries are never removed. For example, a list
            // that already holds one entry ends with three after saving a collection of two
            // states.
            foreach (var item in this)
            {
                var singleSelectorStateInfoDto = new SingleSelectorStateInfoDto();
                item.Save(singleSelectorStateInfoDto);
                singleSelectorStateInfoDtoList.Add(singleSelectorStateInfoDto);
            }
        }

        /// <summary>
        /// 根据指定的 id 查找一个存在的状态
        /// 在类 <see cref="SingleSelectorStateInfoCollection"/> 的成员函数 TryGetItemById 中.
        /// </summary>
        /// <param name="statusId">状态 id</param>
        /// <returns>如果存在，则返回该状态，否则返回 null </returns>
        [CanBeNull]
        public SingleSelectorStateInfo TryGetItemById(int statusId)
        {
            // The argument check runs outside any try block, so whatever it throws reaches the
            // caller.
            statusId.CheckStatusIdArgument("statusId");

            // SingleOrDefault returns null when no state has the id, but it throws
            // InvalidOperationException when two or more states share it. For example, with two
            // states of Id 3, TryGetItemById(3) throws.
            return Items.SingleOrDefault(t => t.Id == statusId); //查找存在的状态，若为空则返回null
        }

        /// <summary>
        /// 根据指定的 id 查找一个存在的状态
        /// 在类 <see cref="SingleSelectorStateInfoCollection"/> 的成员函数 GetItemById 中.
        /// </summary>
        /// <param name="statusId">状态 id</param>
        /// <returns>如果存在返回对应id的状态，否则返回null</returns>
        [NotNull]
        public SingleSelectorStateInfo GetItemById(int statusId)
        {
            // The argument check and the lookup both sit inside the try block, so either one
            // failing leads to the catch below.
            try
            {
                statusId.CheckStatusIdArgument("statusId");
                return Items.Single(t => t.Id == statusId); //查找存在的状态，若为空则抛出异常，返回null
            }
            catch (Exception) //抛出异常则返回null，排除该状态
            {
                // Single throws on zero matches or on more than one. Both cases, and a failed
                // argument check, end here, so with two states of Id 3, GetItemById(3) returns
                // null.
                return null;
            }
        }

        #endregion
    }
}
