/*
 * Holds the plan task configuration as a list of task models and converts it to and from a
 * serializable DTO. Loading from a file reads the DTO through DataContractSerializerHelper, then
 * maps each DTO entry with PlanTaskModel.Load. Saving runs the reverse: it maps each task's Save
 * result into a new DTO and writes it. A null task list stays null in both directions instead of
 * becoming empty.
 */
using Torvoto.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.HMI;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models.Configurations.PlanTask
{
    [Serializable]
    public class PlanTaskConfigModel : ModelBaseModel, IPlanTaskConfigModel
    {

        #region Constants

        /// <summary>
        /// The path is relative; Load and Save take a full file name and do not read this property
        /// themselves.
        /// </summary>
        public string RelativeFileName { get { return @"HMI\System\PlanTaskConfigInfo.cfg"; } }
        #endregion

        #region PlanTask


        /// <summary>
        /// Stays null when the loaded DTO has no task list; Save then leaves the DTO's list unset
        /// as well.
        /// </summary>
        public List<PlanTaskModel> PlanTaskInfos { get; set; }



        #endregion PlanTask
        #region IPlanTaskConfigModel Members

        /// <summary>
        /// A null task list reads as empty here, so readers through the interface need no check.
        /// </summary>
        IEnumerable<IPlanTaskModel> IPlanTaskConfigModel.PlanTaskInfos
        {
            get { return PlanTaskInfos ?? Enumerable.Empty<IPlanTaskModel>(); }
        }

        #endregion

        #region Static Members

        [NotNull]
        public static PlanTaskConfigModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            // The FileName is converted explicitly to a string for the helper, and the whole DTO
            // is read before any task is mapped.
            var planTaskConfigInfoDto = DataContractSerializerHelper.LoadDto<PlanTaskConfigInfoDto>((string)fileName);
            return Load(planTaskConfigInfoDto);
        }

        [NotNull]
        public static PlanTaskConfigModel Load(PlanTaskConfigInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            PlanTaskConfigModel res = new PlanTaskConfigModel();
            // Construct first, then fill, so LoadCore can assign through the instance; a DTO whose
            // list is null yields a model whose PlanTaskInfos stays null.
            res.LoadCore(dto);
            return res;
        }

        private void LoadCore(PlanTaskConfigInfoDto planTaskConfigInfoDto)
        {
            if (planTaskConfigInfoDto.PlanTaskInfos != null)
            {
                this.PlanTaskInfos = planTaskConfigInfoDto.PlanTaskInfos.Select(PlanTaskModel.Load).ToList();
            }
        }

        #endregion

        #region IPlanTaskConfigModel Members

        [NotNull]
        public PlanTaskConfigInfoDto Save()
        {
            PlanTaskConfigInfoDto planTaskConfigInfoDto = new PlanTaskConfigInfoDto();

            if (this.PlanTaskInfos != null)
            {
                // ToList builds a fresh list, so later edits to the model's list do not change the
                // returned DTO.
                planTaskConfigInfoDto.PlanTaskInfos = this.PlanTaskInfos.Select(t => t.Save()).ToList();
            }

            return planTaskConfigInfoDto;
        }

        public void Save(string fileName)
        {
            var dto = this.Save();
            DataContractSerializerHelper.SaveDto(dto, fileName);
        }

        #endregion
    }
}
