/*
 * Holds the list of scheduled tasks and converts it to and from PlanTaskInfoDto sequences.
 * Instances come only from CreateAsChild, which starts empty, or FetchAsChild, whose Child_Fetch
 * builds one PlanTaskInfo per DTO in order; Save writes one new DTO per task. PlanTaskInfo's
 * Description rule reads this collection as its parent to find duplicate names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.HMI
{
    /// <summary>
    /// 计划任务集合
    /// </summary>
    [Serializable]
    public class PlanTaskInfoCollection : XmlModelList<PlanTaskInfoCollection, PlanTaskInfo>
   {
        #region Ctor
        private PlanTaskInfoCollection() { }

        public static PlanTaskInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<PlanTaskInfoCollection>();
        }
        #endregion Ctor

        #region DTO数据操作
        public static PlanTaskInfoCollection FetchAsChild(IEnumerable<PlanTaskInfoDto> planTaskInfoDtoList)
        {
            return DataPortal.FetchChild<PlanTaskInfoCollection>(planTaskInfoDtoList);
        }

        [Obfuscation(Exclude = true)]
        private void Child_Fetch(IEnumerable<PlanTaskInfoDto> planTaskInfoDtoList)
        {
            // A null sequence throws ArgumentNullException; an empty one yields an empty
            // collection.
            if (planTaskInfoDtoList == null) throw new ArgumentNullException("planTaskInfoDtoList");

            foreach (PlanTaskInfoDto planTaskInfoDto in planTaskInfoDtoList)
            {
                Add(PlanTaskInfo.FetchAsChild(planTaskInfoDto));
            }
        }

        public void Save(ICollection<PlanTaskInfoDto> planTaskInfoDtoList)
        {
            // The target is not cleared, so entries already in it stay and one DTO per task is
            // appended after them, in collection order.
            if (planTaskInfoDtoList == null) throw new ArgumentNullException("planTaskInfoDtoList");

            foreach (PlanTaskInfo planTaskInfo in this)
            {
                var planTaskInfoDto = new PlanTaskInfoDto();
                planTaskInfo.Save(planTaskInfoDto);
                planTaskInfoDtoList.Add(planTaskInfoDto);
            }
        }
        #endregion DTO数据操作
    }
}
