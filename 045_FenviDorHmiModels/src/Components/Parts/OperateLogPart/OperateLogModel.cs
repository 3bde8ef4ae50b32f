/*
 * Holds an operate-log component's four sub-models (normal view, table drawing, display settings
 * and query) and converts them to and from OperateLogInfoDto. Load builds a new model and fills
 * each sub-model whose DTO part is present. Save writes each present sub-model into the DTO,
 * creating any missing DTO part first, and then lets the base class save its own fields. Location
 * managers and address providers read the sub-models through the IOperateLogModel interface
 * members.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using GraphicType = FenviDor.Hmi.GraphicType;

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart
{
    /// <summary>
    /// 操作记录
    /// </summary>
    [Serializable]
    public class OperateLogModel : ComponentBaseModel, IOperateLogModel
    {
        /// <summary>
        /// Graphic type
        /// </summary>
        public override GraphicType GraphicType => GraphicTypes.OperateLog;

        /// <summary>
        /// Position
        /// </summary>
        public override IGraphicPosition Position => DisplaySettings.Position;

        /// <summary>
        /// 操作记录
        /// </summary>
        public OperateLogNormalModel OperateLogNormalInfo { get; set; }

        /// <summary>
        /// 表格绘制
        /// </summary>
        public TableDrawingModel TableDrawingInfo { get; set; }

        /// <summary>
        /// 页面显示设置
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// Query model
        /// </summary>
        public OperateLogQueryModel OperateLogQuery { get; set; }

        /// <summary>
        /// These explicit interface members expose the concrete sub-models under their interface
        /// types, which is how OperateLogLocationManager reaches them. A null property stays null
        /// when read through the interface.
        /// </summary>
        IOperateLogNormalModel IOperateLogModel.OperateLogNormalInfo
            => OperateLogNormalInfo;

        IDisplaySettingsWithConditionModel IOperateLogModel.DisplaySettings
            => DisplaySettings;

        IOperateLogQueryModel IOperateLogModel.OperateLogQuery
            => OperateLogQuery;

        #region Load & Save

        /// <summary>
        /// Load from dto
        /// </summary>
        /// <param name="operateLogInfoDto"></param>
        /// <returns></returns>
        [NotNull]
        public static OperateLogModel Load(OperateLogInfoDto operateLogInfoDto)
        {
            // Null is rejected here because LoadCore reads the DTO without its own check.
            if (operateLogInfoDto == null)
            {
                throw new ArgumentNullException("operateLogInfoDto");
            }

            // LoadCore is private and reached only through Load, so callers always get a newly
            // created model rather than reloading an existing one.
            var model = new OperateLogModel();
            model.LoadCore(operateLogInfoDto);
            return model;
        }

        /// <summary>
        /// Load from dto core
        /// </summary>
        /// <param name="operateLogInfoDto"></param>
        private void LoadCore(OperateLogInfoDto operateLogInfoDto)
        {
            // A missing DTO part leaves the matching property null, so consumers must allow for
            // null sub-models. Position in particular needs DisplaySettings to be set.
            if (operateLogInfoDto.OperateLogNormalInfo != null)
            {
                OperateLogNormalInfo = OperateLogNormalModel.Load(operateLogInfoDto.OperateLogNormalInfo);
            }

            if (operateLogInfoDto.TableDrawingInfo != null)
            {
                TableDrawingInfo = TableDrawingModel.Load(operateLogInfoDto.TableDrawingInfo);
            }

            if (operateLogInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(operateLogInfoDto.DisplaySettings, false);
            }

            if (operateLogInfoDto.OperateLogQuery != null)
            {
                OperateLogQuery = OperateLogQueryModel.Load(operateLogInfoDto.OperateLogQuery);
            }

            // The base class then fills its own fields from the same DTO object, after the four
            // sub-models.
            base.LoadCore(operateLogInfoDto);
        }

        /// <summary>
        /// Save to dto
        /// </summary>
        /// <param name="operateLogInfoDto"></param>
        /// <returns></returns>
        public OperateLogInfoDto Save(OperateLogInfoDto operateLogInfoDto)
        {
            // Save writes into the caller's DTO and returns that same instance, so it serves both
            // a fresh DTO and an existing one.
            if (operateLogInfoDto == null)
            {
                throw new ArgumentNullException("operateLogInfoDto");
            }

            // Each block follows one pattern. A null sub-model leaves the DTO part untouched; a
            // present one reuses the existing DTO part, or creates an empty one, and then saves
            // into it.
            if (OperateLogNormalInfo != null)
            {
                if (operateLogInfoDto.OperateLogNormalInfo == null)
                {
                    operateLogInfoDto.OperateLogNormalInfo = new OperateLogNormalInfoDto();
                }
                OperateLogNormalInfo.Save(operateLogInfoDto.OperateLogNormalInfo);
            }

            if (TableDrawingInfo != null)
            {
                if (operateLogInfoDto.TableDrawingInfo == null)
                {
                    operateLogInfoDto.TableDrawingInfo = new TableDrawingInfoDto();
                }
                TableDrawingInfo.Save(operateLogInfoDto.TableDrawingInfo);
            }

            if (DisplaySettings != null)
            {
                if (operateLogInfoDto.DisplaySettings == null)
                {
                    operateLogInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(operateLogInfoDto.DisplaySettings);
            }

            if (OperateLogQuery != null)
            {
                if (operateLogInfoDto.OperateLogQuery == null)
                {
                    operateLogInfoDto.OperateLogQuery = new OperateLogQueryInfoDto();
                }
                OperateLogQuery.Save(operateLogInfoDto.OperateLogQuery);
            }

            base.Save(operateLogInfoDto);
            return operateLogInfoDto;
        }

        #endregion
    }
}
