/*
 * Represents a pipe drawing component as a model built from, and saved to, a PipeInfoDto. It
 * composes two optional parts, the standard pipe data and the display settings, and loads and
 * saves each through its own model. It then hands the shared component fields to the base class.
 * Its position is not stored here but read through the standard data.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesign;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Graphicses;
    using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;

    /// <summary>
    /// Pipe绘图数据
    /// </summary>
    [Serializable]
    public class PipeModel : ComponentBaseModel
    {
        /// <summary>
        /// 获取元件类型
        /// </summary>
        public override GraphicType GraphicType
        {
            get
            {
                return GraphicTypes.Pipe;
            }
        }

        /// <summary>
        /// Position is taken from NormalInfo, so NormalInfo must be loaded before it is read. With
        /// NormalInfo null this getter throws a NullReferenceException, and it returns null when
        /// NormalInfo has no position.
        /// </summary>
        public override IGraphicPosition Position
        {
            get
            {
                return this.NormalInfo.Position;
            }
        }

        /// <summary>
        /// 标准信息
        /// </summary>
        public PipeNormalModel NormalInfo { get; set; }

        /// <summary>
        /// 显示设置
        /// </summary>
        public DisplaySettingModel DisplaySetting { get; set; }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="pipeInfoDto">
        /// DTO对象
        /// </param>
        /// <returns>
        /// 返回Model对象
        /// </returns>
        [NotNull]
        public static PipeModel Load(PipeInfoDto pipeInfoDto)
        {
            if (pipeInfoDto == null)
            {
                throw new ArgumentNullException("pipeInfoDto");
            }

            PipeModel model = new PipeModel();
            model.LoadCore(pipeInfoDto);
            return model;
        }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="pipeInfoDto">
        /// DTO对象
        /// </param>
        private void LoadCore(PipeInfoDto pipeInfoDto)
        {
            // Each part is loaded only when the DTO carries it; a missing part leaves the property
            // null.
            if (pipeInfoDto.NormalInfo != null)
            {
                this.NormalInfo = PipeNormalModel.Load(pipeInfoDto.NormalInfo);
            }

            if (pipeInfoDto.DisplaySetting != null)
            {
                this.DisplaySetting = DisplaySettingModel.Load(pipeInfoDto.DisplaySetting);
            }

            // The base class fills the common component fields after the pipe-specific parts.
            base.LoadCore(pipeInfoDto);
        }

        /// <summary>
        /// 保存DTO对象
        /// </summary>
        /// <param name="pipeInfoDto">
        /// DTO对象
        /// </param>
        /// <returns>
        /// 返回DTO对象
        /// </returns>
        public PipeInfoDto Save(PipeInfoDto pipeInfoDto)
        {
            if (pipeInfoDto == null)
            {
                throw new ArgumentNullException("pipeInfoDto");
            }

            // An absent part in the model leaves the matching DTO part untouched; a missing DTO
            // part is created before the nested Save fills it.
            if (this.NormalInfo != null)
            {
                if (pipeInfoDto.NormalInfo == null)
                {
                    pipeInfoDto.NormalInfo = new PipeNormalInfoDto();
                }

                this.NormalInfo.Save(pipeInfoDto.NormalInfo);
            }

            if (this.DisplaySetting != null)
            {
                if (pipeInfoDto.DisplaySetting == null)
                {
                    pipeInfoDto.DisplaySetting = new DisplaySettingInfoDto();
                }

                this.DisplaySetting.Save(pipeInfoDto.DisplaySetting);
            }

            base.Save(pipeInfoDto);

            // The same DTO instance that was filled is returned, so callers can pass a new DTO and
            // use the result directly.
            return pipeInfoDto;
        }
    }
}
