/*
 * Holds the settings of a pipeline flow block: flow area size, block size and spacing, direction,
 * speed source and trigger conditions. It converts them to and from FlowBlockNormalInfoDto. Load
 * first upgrades older DTOs in place to version 2, then copies the fields across, building the
 * address and condition sub-models through their own Load methods. Save writes the same fields
 * back and stamps version 2. The explicit interface members expose the concrete address and
 * condition list through the read-only shapes that the provider, checker and location manager use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMIWizard;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Components.Parts.PipelinePart.Normal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Models.HMI;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;

namespace FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock
{
    /// <summary>
    /// 运动块地址存储切换监视模型
    /// </summary>
    [Serializable]
    public class FlowBlockNormalModel : ModelBaseModel, IFlowBlockNormalModel
    {
        /// <summary>
        /// Sizes are plain integers; the checker compares FlowAreaWidth and FlowAreaLength with the
        /// component bounds.
        /// </summary>
        public int FlowAreaWidth { get; set; }
        public int FlowAreaLength { get; set; }
        public int FlowBlockWidth { get; set; }
        /// <summary>
        /// Kept in the DTO's FlowBlockLength field by both Load and Save.
        /// </summary>
        public int FlowBlockSpace { get; set; }
        public AddressModel FlowDirAddress { get; set; }
        public FlowBlockDirectionType FlowBlockDirection { get; set; }
        public ValuesType SpeedTypes { get; set; }
        public int ConstantSpeed { get; set; }
        public bool IsUseConditionFlow { get; set; }
        /// <summary>
        /// Stays null after Load when the DTO has no condition list, and Save then leaves the DTO's
        /// list as it was.
        /// </summary>
        public List<GraphicsConditionSettingModel> TriggerConditions { get; set; }

        /// <summary>
        /// Returns the same AddressModel instance, typed as IWritableAddress.
        /// </summary>
        IWritableAddress IFlowBlockNormalModel.FlowDirAddress
        {
            get { return FlowDirAddress; }
        }

        IEnumerable<IGraphicsConditionModel> IFlowBlockNormalModel.TriggerConditions
        {
            get { return TriggerConditions; }
        }

        /// <summary>
        /// Load changes the DTO passed in, because the version upgrade writes defaults and the
        /// remapped speed type back into it.
        /// </summary>
        [NotNull]
        public static FlowBlockNormalModel Load([NotNull] FlowBlockNormalInfoDto flowBlockNormalInfoDto)
        {
            if (flowBlockNormalInfoDto == null)
            {
                throw new ArgumentNullException("flowBlockNormalInfoDto");
            }
            var model = new FlowBlockNormalModel();
            model.LoadCore(flowBlockNormalInfoDto);
            return model;
        }

        private void LoadCore([NotNull] FlowBlockNormalInfoDto flowBlockNormalInfoDto)
        {
            // A DTO below version 1 gets defaults for the fields it lacks and jumps straight to
            // version 2, so the SpeedType remap below is skipped. Such a DTO always ends in
            // Variables mode with an empty condition list.
            if (flowBlockNormalInfoDto.Version < 1)
            {
                flowBlockNormalInfoDto.SpeedTypes = ValuesTypeDto.Variables;
                flowBlockNormalInfoDto.IsUseConditionFlow = false;
                flowBlockNormalInfoDto.TriggerConditions = new List<GraphicsVisibilityConditionInfoDto>();
                flowBlockNormalInfoDto.Version = 2;
            }
            // Version 1 stored SpeedType as StationNoTypeDto; Variable (an address) maps to Constant and Constant (a number)
            // to Variables, reversed on purpose, and other values leave SpeedTypes as it was.
            if (flowBlockNormalInfoDto.Version < 2)
            {
                switch (flowBlockNormalInfoDto.SpeedType)
                {
                    case StationNoTypeDto.Variable:
                        flowBlockNormalInfoDto.SpeedTypes = ValuesTypeDto.Constant;
                        break;
                    case StationNoTypeDto.Constant:
                        flowBlockNormalInfoDto.SpeedTypes = ValuesTypeDto.Variables;
                        break;
                }
            }

            FlowAreaLength = flowBlockNormalInfoDto.FlowAreaLength;
            FlowAreaWidth = flowBlockNormalInfoDto.FlowAreaWidth;
            FlowBlockSpace = flowBlockNormalInfoDto.FlowBlockLength;
            FlowBlockWidth = flowBlockNormalInfoDto.FlowBlockWidth;
            FlowDirAddress = AddressModel.Load(flowBlockNormalInfoDto.FlowDirAddress);
            FlowBlockDirection = flowBlockNormalInfoDto.FlowBlockDirection.FromDto();
            SpeedTypes = flowBlockNormalInfoDto.SpeedTypes.FromDto();
            IsUseConditionFlow = flowBlockNormalInfoDto.IsUseConditionFlow;
            // With a null list, TriggerConditions keeps its previous value, which is null on a
            // fresh model.
            if (flowBlockNormalInfoDto.TriggerConditions != null)
            {
                TriggerConditions = flowBlockNormalInfoDto.TriggerConditions.Select(GraphicsConditionSettingModel.Load).ToList();
            }
            ConstantSpeed = flowBlockNormalInfoDto.ConstantSpeed;
        }

        public void Save([NotNull] FlowBlockNormalInfoDto flowBlockNormalInfoDto)
        {
            if (flowBlockNormalInfoDto == null)
            {
                throw new ArgumentNullException("flowBlockNormalInfoDto");
            }
            // A missing address DTO is created first so FlowDirAddress.Save has something to write
            // into.
            if (flowBlockNormalInfoDto.FlowDirAddress == null)
            {
                flowBlockNormalInfoDto.FlowDirAddress = new AddressInfoDto();
            }
            FlowDirAddress.Save(flowBlockNormalInfoDto.FlowDirAddress);
            flowBlockNormalInfoDto.FlowAreaLength = FlowAreaLength;
            flowBlockNormalInfoDto.FlowAreaWidth = FlowAreaWidth;
            flowBlockNormalInfoDto.FlowBlockLength = FlowBlockSpace;
            flowBlockNormalInfoDto.FlowBlockWidth = FlowBlockWidth;
            flowBlockNormalInfoDto.FlowBlockDirection = FlowBlockDirection.ToDto();
            flowBlockNormalInfoDto.SpeedTypes = SpeedTypes.ToDto();
            flowBlockNormalInfoDto.ConstantSpeed = ConstantSpeed;
            // Each condition is saved into a new GraphicsVisibilityConditionInfoDto, replacing any
            // list the DTO already had.
            if (TriggerConditions != null)
            {
                flowBlockNormalInfoDto.TriggerConditions = TriggerConditions.Select(t =>
                        {
                            var dto = new GraphicsVisibilityConditionInfoDto();
                            t.Save(dto);
                            return dto;
                        }).ToList();
            }
            flowBlockNormalInfoDto.IsUseConditionFlow = IsUseConditionFlow;
            // Saved data is always stamped version 2, so loading it again skips both upgrade
            // steps.
            flowBlockNormalInfoDto.Version = 2;
        }
    }
}
