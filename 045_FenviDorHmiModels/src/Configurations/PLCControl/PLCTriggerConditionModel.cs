/*
 * Holds a PLC trigger condition in memory and converts it to and from its DTO. Load builds a new
 * model from a PLCTriggerConditionInfoDto through LoadCore. Save writes the model's values back
 * into a DTO that the caller supplies. GraphicsConditionSettingModel converts the graphics
 * conditions one by one in both directions. The interface exposes the same condition list object
 * as a read-only sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    /// <summary>
    /// 表示PLC触发条件的模型。
    /// </summary>
    [Serializable]
    public class PLCTriggerConditionModel : ModelBaseModel, IPLCTriggerConditionModel
    {
        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public PLCTriggerConditionType Condition { get; set; }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public TriggerMode TriggerMode { get; set; }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public bool IsAutoReset { get; set; }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public List<GraphicsConditionSettingModel> ConditionControls { get; set; }

        /// <summary>
        /// Explicit implementation that returns the concrete list typed by its interface elements.
        /// Interface callers therefore see later changes to the list, and get null when the list is
        /// null.
        /// </summary>
        IEnumerable<IGraphicsConditionModel> IPLCTriggerConditionModel.ConditionControls { get { return ConditionControls; } }

        /// <summary>
        /// Load。
        /// </summary>
        /// <param name="pLCTriggerConditionInfoDto"><see cref="PLCTriggerConditionInfoDto"/>。</param>
        /// <returns><see cref="PLCTriggerConditionModel"/>。</returns>
        [NotNull]
        public static PLCTriggerConditionModel Load(PLCTriggerConditionInfoDto pLCTriggerConditionInfoDto)
        {
            // A null DTO is rejected before any model is created.
            if (pLCTriggerConditionInfoDto == null)
                throw new ArgumentNullException("pLCTriggerConditionInfoDto");

            var model = new PLCTriggerConditionModel();
            model.LoadCore(pLCTriggerConditionInfoDto);
            return model;
        }

        /// <summary>
        /// <see cref="Load"/>的核心实现。
        /// </summary>
        /// <param name="pLCTriggerConditionInfoDto">PLCTriggerConditionInfoDto</param>
        private void LoadCore(PLCTriggerConditionInfoDto pLCTriggerConditionInfoDto)
        {
            // Enum values are mapped from their DTO forms with FromDto; IsAutoReset is copied
            // unchanged.
            Condition = pLCTriggerConditionInfoDto.Condition.FromDto();
            TriggerMode = pLCTriggerConditionInfoDto.TriggerMode.FromDto();
            IsAutoReset = pLCTriggerConditionInfoDto.IsAutoReset;
            // When the DTO has no condition list, ConditionControls stays null instead of becoming
            // empty.
            if (pLCTriggerConditionInfoDto.ConditionControls != null)
            {
                ConditionControls = pLCTriggerConditionInfoDto.ConditionControls.Select(GraphicsConditionSettingModel.Load).ToList();
            }
        }

        /// <summary>
        /// ToDto。
        /// </summary>
        /// <param name="pLCTriggerConditionInfoDto">PLCTriggerConditionInfoDto</param>
        public void Save(PLCTriggerConditionInfoDto pLCTriggerConditionInfoDto)
        {
            if (pLCTriggerConditionInfoDto == null)
                throw new ArgumentNullException("pLCTriggerConditionInfoDto");

            pLCTriggerConditionInfoDto.Condition = Condition.ToDto();
            pLCTriggerConditionInfoDto.TriggerMode = TriggerMode.ToDto();
            pLCTriggerConditionInfoDto.IsAutoReset = IsAutoReset;
            // A null condition list leaves the DTO's ConditionControls unchanged, so a reused DTO
            // keeps whatever list it already had.
            if (ConditionControls != null)
            {
                pLCTriggerConditionInfoDto.ConditionControls = ConditionControls.Select(t =>
                    {
                        // Each condition writes into a new GraphicsVisibilityConditionInfoDto, and
                        // the resulting list keeps the model's order.
                        var graphicsVisibilityConditionInfoDto = new GraphicsVisibilityConditionInfoDto();
                        t.Save(graphicsVisibilityConditionInfoDto);
                        return graphicsVisibilityConditionInfoDto;
                    }).ToList();
            }
        }
    }
}
