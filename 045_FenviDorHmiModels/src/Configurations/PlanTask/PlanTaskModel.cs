/*
 * Mutable, serializable model of one plan task: description, enable-control address, start
 * address, model type, end-time settings and the action sets run at start and end. Load builds it
 * from a PlanTaskInfoDto and turns nested DTOs into AddressModel and PlanTaskExcuteModel objects
 * only when they are present. Save produces a new DTO on each call. Through IPlanTaskModel it
 * exposes its addresses as IWritableAddress and its action sets as IPlanTaskExcuteModel, which is
 * how PlanTaskDetailsChecker and PlanTaskDetailsLocationManager read it.
 */
using System;
using Torvoto.Annotations;
using FenviDor.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Configurations.PlanTask
{
    [Serializable]
    public class PlanTaskModel : ModelBaseModel, IPlanTaskModel
    {
        public string Description { get; set; }

        /// <summary>
        /// Gates EnableAddress: the location manager treats EnableAddress as absent while this is
        /// false.
        /// </summary>
        public bool IsEnableControl { get; set; }
        public AddressModel EnableAddress { get; set; }

        public AddressModel StartAddress { get; set; }

        /// <summary>
        /// The location manager resolves StartAddress only when this is PlanTaskModelType.Address.
        /// </summary>
        public PlanTaskModelType Model { get; set; }

        //执行截止设置设置
        public bool IsSetEndTime { get; set; }

        public Byte StartDays { get; set; }
        public Byte EndDays { get; set; }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        //拟操作信息
        public PlanTaskExcuteModel AtStartExcuteInfo { get; set; }
        /// <summary>
        /// Either action set is null when the loaded DTO had none, and Save then writes nothing for
        /// it.
        /// </summary>
        public PlanTaskExcuteModel AtEndExcuteInfo { get; set; }

        #region IPlanTaskModel 成员

        IWritableAddress IPlanTaskModel.EnableAddress
        {
            get { return EnableAddress; }
        }

        IWritableAddress IPlanTaskModel.StartAddress
        {
            get { return StartAddress; }
        }

        IPlanTaskExcuteModel IPlanTaskModel.AtStartExcuteInfo
        {
            get { return AtStartExcuteInfo; }
        }

        IPlanTaskExcuteModel IPlanTaskModel.AtEndExcuteInfo
        {
            get { return AtEndExcuteInfo; }
        }
        #endregion

        [NotNull]
        public static PlanTaskModel Load(PlanTaskInfoDto planTaskInfoDto)
        {
            if (planTaskInfoDto == null)
            {
                throw new ArgumentNullException("planTaskInfoDto");
            }

            var model = new PlanTaskModel();
            model.LoadCore(planTaskInfoDto);
            return model;
        }

        private void LoadCore(PlanTaskInfoDto planTaskInfoDto)
        {
            Description = planTaskInfoDto.Description;

            IsEnableControl = planTaskInfoDto.IsEnableControl;
            if (planTaskInfoDto.EnableAddress != null)
            {
                EnableAddress = AddressModel.Load(planTaskInfoDto.EnableAddress);
            }

            // The incoming DTO's RegCount is set to 9 before loading. StartAddress therefore
            // always loads with that count, and the caller's DTO keeps the change.
            if (planTaskInfoDto.StartAddress != null)
            {
                planTaskInfoDto.StartAddress.RegCount = 9;
                StartAddress = AddressModel.Load(planTaskInfoDto.StartAddress);
            }

            // The model type is converted with FromDto here and converted back with ToDto in Save.
            Model = planTaskInfoDto.Model.FromDto();
            
            IsSetEndTime = planTaskInfoDto.IsSetEndTime;
            StartDays = planTaskInfoDto.StartDays;
            EndDays = planTaskInfoDto.EndDays;
            // Days and times are copied as is, with no range or ordering check.
            StartTime = planTaskInfoDto.StartTime;
            EndTime = planTaskInfoDto.EndTime;

            if (planTaskInfoDto.AtStartExcuteInfo != null)
            {
                AtStartExcuteInfo = PlanTaskExcuteModel.Load(planTaskInfoDto.AtStartExcuteInfo);
            }

            if (planTaskInfoDto.AtEndExcuteInfo != null)
            {
                AtEndExcuteInfo = PlanTaskExcuteModel.Load(planTaskInfoDto.AtEndExcuteInfo);
            }
        }

        [NotNull]
        public PlanTaskInfoDto Save()
        {
            var dto = new PlanTaskInfoDto
                      {
                          Description = Description,
                          IsEnableControl = IsEnableControl
                      };

            if (EnableAddress != null)
            {
                if (dto.EnableAddress == null)
                {
                    dto.EnableAddress = new AddressInfoDto();
                }

                EnableAddress.Save(dto.EnableAddress);
            }

            if (StartAddress != null)
            {
                if (dto.StartAddress == null)
                {
                    dto.StartAddress = new AddressInfoDto();
                }

                StartAddress.Save(dto.StartAddress);
            }

            dto.Model = Model.ToDto();
            dto.IsSetEndTime = IsSetEndTime;
            dto.StartDays = StartDays;
            dto.EndDays = EndDays;
            dto.StartTime = StartTime;
            dto.EndTime = EndTime;

            if (AtStartExcuteInfo != null)
            {
                if (dto.AtStartExcuteInfo == null)
                {
                    dto.AtStartExcuteInfo = new PlanTaskExcuteInfoDto();
                }

                AtStartExcuteInfo.Save(dto.AtStartExcuteInfo);
            }

            if (AtEndExcuteInfo != null)
            {
                if (dto.AtEndExcuteInfo == null)
                {
                    dto.AtEndExcuteInfo = new PlanTaskExcuteInfoDto();
                }

                AtEndExcuteInfo.Save(dto.AtEndExcuteInfo);
            }

            return dto;
        }
    }
}
