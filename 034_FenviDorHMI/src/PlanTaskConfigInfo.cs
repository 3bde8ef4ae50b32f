/*
 * Keeps the project's list of plan tasks and stores it in a file at the relative path in
 * RelativeFileName. Loading reads a PlanTaskConfigInfoDto from that file with
 * DataContractSerializerHelper and builds PlanTaskInfos from it. Saving goes the other way: it
 * builds the Dto, writes the file, logs the save and queues a PlanTask build item. The same
 * collection is also exposed as IPlanTaskModel items through IPlanTaskConfigModel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    [Serializable]
    public class PlanTaskConfigInfo : XmlFileModelBase<PlanTaskConfigInfo>, ILocationDescriptor, IPlanTaskConfigModel
    {
        #region 常量
        /// <summary>
        /// 任务计划文件的相对路径
        /// </summary>
        public const string RelativeFileName = @"HMI\System\PlanTaskConfigInfo.cfg";
        #endregion

        #region 依赖属性
        /// <summary>
        /// 任务计划集合
        /// </summary>
        public static readonly PropertyInfo<PlanTaskInfoCollection> PlanTaskInfosProperty =
            RegisterProperty<PlanTaskInfoCollection>(c => c.PlanTaskInfos);
        /// <summary>
        /// 任务计划集合
        /// </summary>
        public PlanTaskInfoCollection PlanTaskInfos
        {
            get { return GetProperty(PlanTaskInfosProperty); }
            set { SetProperty(PlanTaskInfosProperty, value); }
        }
        #endregion


        /// <summary>
        /// A new configuration starts with an empty, non-null task collection. It is created under
        /// BypassPropertyChecks, so no rules or notifications run before the base call.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                PlanTaskInfos = PlanTaskInfoCollection.CreateAsChild();
            }
            base.Child_Create();
        }


        #region ILocationDescriptor 成员

        /// <summary>
        /// The location text comes from a resource key through StringParser.Parse.
        /// </summary>
        string ILocationDescriptor.Location
        {
            get { return StringParser.Parse("${res:任务计划}"); }
        }

        #endregion

        #region IPlanTaskConfigModel 成员

        /// <summary>
        /// Exposes the same collection through the model interface without copying it; a null
        /// collection reads as empty.
        /// </summary>
        IEnumerable<IPlanTaskModel> IPlanTaskConfigModel.PlanTaskInfos
        {
            get { return PlanTaskInfos ?? Enumerable.Empty<IPlanTaskModel>(); }
        }


        #endregion
        #region 从Dto加载

        /// <summary>
        /// 从Dto加载
        /// </summary>
        /// <param name="planTaskConfigInfoDto">数据传输对象</param>
        private void LoadFromDto(PlanTaskConfigInfoDto planTaskConfigInfoDto)
        {
            // LoadFromDto needs a Dto, so a null result from LoadDto in Child_Fetch ends in
            // ArgumentNullException here.
            if (planTaskConfigInfoDto == null)
                throw new ArgumentNullException("planTaskConfigInfoDto");

            using (BypassPropertyChecks)
            {
                // A Dto without a task list leaves PlanTaskInfos as it is, instead of setting it
                // to null.
                if (planTaskConfigInfoDto.PlanTaskInfos != null)
                    PlanTaskInfos = PlanTaskInfoCollection.FetchAsChild(planTaskConfigInfoDto.PlanTaskInfos);
            }
        }

        /// <summary>
        /// 从文件加载
        /// </summary>
        /// <param name="fileName">文件名</param>
        protected override void Child_Fetch(string fileName)
        {
            // The base class handles the file name first; then the Dto is read from the same file
            // and copied in.
            base.Child_Fetch(fileName);
            PlanTaskConfigInfoDto dto = DataContractSerializerHelper.LoadDto<PlanTaskConfigInfoDto>(fileName);
            LoadFromDto(dto);
        }
        #endregion


        #region 保存
        /// <summary>
        /// 保存任务计划
        /// </summary>
        /// <param name="fileName">文件名</param>
        protected override void Save(string fileName)
        {
            // The file is written before the log entry and the build request, so if SaveDto
            // throws, no PlanTask build item is queued.
            PlanTaskConfigInfoDto dto = SaveTo();
            DataContractSerializerHelper.SaveDto(dto, fileName);
            PerfLog.AddPerfLog("Save PlanTaskConfigInfo", LogType.PerfLog);
            BuildQueueService.AddBuildItem(BuildItemType.PlanTask);
        }

        /// <summary>
        /// 保存属性到Dto
        /// </summary>
        /// <returns>数据传输对象</returns>
        private PlanTaskConfigInfoDto SaveTo()
        {
            PlanTaskConfigInfoDto dto = new PlanTaskConfigInfoDto();
            // When PlanTaskInfos is null, the Dto is returned with whatever list its constructor
            // gives. Otherwise a list sized to the current task count is created if the Dto has
            // none, and the collection's Save fills it.
            if (PlanTaskInfos != null)
            {
                if (dto.PlanTaskInfos == null)
                    dto.PlanTaskInfos = new List<PlanTaskInfoDto>(this.PlanTaskInfos.Count);
                PlanTaskInfos.Save(dto.PlanTaskInfos);
            }
            return dto;

        }
        #endregion
    }
}
