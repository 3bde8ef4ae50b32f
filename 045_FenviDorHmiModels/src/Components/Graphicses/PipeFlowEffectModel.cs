/*
 * Maps the flow-effect settings of a pipe drawing between a PipeFlowEffectInfoDto and a model.
 * These are an enable flag, direction, speed, arrow style and colour, and a speed-switch flag with
 * an optional address. Load guards against a null DTO, builds a new model and fills it in
 * LoadCore, while Save copies everything back into a DTO the caller supplies. The three enum-typed
 * settings cross over through FromDto and ToDto, and the booleans and the colour string are copied
 * as they are. The address is the only nested object and is handled only when it is non-null.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Components.Graphicses;
    using FenviDor.Hmi.Components.Graphicses;
    using FenviDor.Hmi.Models.Address;

    /// <summary>
    /// Pipe绘图流动数据
    /// </summary>
    [Serializable]
    public class PipeFlowEffectModel : ModelBaseModel
    {
        /// <summary>
        /// 流动效果有效
        /// </summary>
        public bool IsEnableFlowEffect { get; set; }

        /// <summary>
        /// 管道流动的方向
        /// </summary>
        public PipeFlowDirectionType PipeFlowDirectionType { get; set; }

        /// <summary>
        /// 流动速度
        /// </summary>
        public PipeFlowSpeedType PipeFlowSpeedType { get; set; }

        /// <summary>
        /// 流动速度开关
        /// </summary>
        public bool IsFlowControl { get; set; }

        /// <summary>
        /// 流动速度开关地址
        /// </summary>
        public AddressModel FlowControlAddress { get; set; }

        /// <summary>
        /// 箭头样式类型
        /// </summary>
        public PipeFlowArrowStyleType PipeFlowArrowStyleType { get; set; }

        /// <summary>
        ///  箭头颜色
        /// </summary>
        public string ArrowColor { get; set; }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="pipeFlowEffectInfoDto">
        /// DTO对象
        /// </param>
        /// <returns>
        /// 返回Model对象
        /// </returns>
        [NotNull]
        public static PipeFlowEffectModel Load(PipeFlowEffectInfoDto pipeFlowEffectInfoDto)
        {
            // Throwing here lets LoadCore read the DTO without null checks.
            if (pipeFlowEffectInfoDto == null)
            {
                throw new ArgumentNullException("pipeFlowEffectInfoDto");
            }

            PipeFlowEffectModel model = new PipeFlowEffectModel();
            model.LoadCore(pipeFlowEffectInfoDto);
            return model;
        }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="pipeFlowEffectInfoDto">
        /// DTO对象
        /// </param>
        private void LoadCore(PipeFlowEffectInfoDto pipeFlowEffectInfoDto)
        {
            this.IsEnableFlowEffect = pipeFlowEffectInfoDto.IsEnableFlowEffect;
            // Direction, speed and arrow style are held as model enum types, so each is converted
            // with FromDto here and converted back with ToDto in Save.
            this.PipeFlowDirectionType = pipeFlowEffectInfoDto.PipeFlowDirectionType.FromDto();
            this.PipeFlowSpeedType = pipeFlowEffectInfoDto.PipeFlowSpeedType.FromDto();
            this.IsFlowControl = pipeFlowEffectInfoDto.IsFlowControl;
            // Without an address in the DTO, FlowControlAddress stays null even if IsFlowControl
            // is true; the flag and the address are copied independently.
            if (pipeFlowEffectInfoDto.FlowControlAddress != null)
            {
                this.FlowControlAddress = AddressModel.Load(pipeFlowEffectInfoDto.FlowControlAddress);
            }

            this.PipeFlowArrowStyleType = pipeFlowEffectInfoDto.PipeFlowArrowStyleType.FromDto();
            this.ArrowColor = pipeFlowEffectInfoDto.ArrowColor;
        }

        /// <summary>
        /// 保存DTO对象
        /// </summary>
        /// <param name="pipeFlowEffectInfoDto">
        /// DTO对象
        /// </param>
        public void Save(PipeFlowEffectInfoDto pipeFlowEffectInfoDto)
        {
            if (pipeFlowEffectInfoDto == null)
            {
                throw new ArgumentNullException("pipeFlowEffectInfoDto");
            }

            pipeFlowEffectInfoDto.IsEnableFlowEffect = this.IsEnableFlowEffect;
            pipeFlowEffectInfoDto.PipeFlowDirectionType = this.PipeFlowDirectionType.ToDto();
            pipeFlowEffectInfoDto.PipeFlowSpeedType = this.PipeFlowSpeedType.ToDto();
            pipeFlowEffectInfoDto.IsFlowControl = this.IsFlowControl;
            // A null FlowControlAddress leaves the DTO's address untouched; otherwise a missing
            // nested DTO is created first and then filled in place.
            if (this.FlowControlAddress != null)
            {
                if (pipeFlowEffectInfoDto.FlowControlAddress == null)
                {
                    pipeFlowEffectInfoDto.FlowControlAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.FlowControlAddress.Save(pipeFlowEffectInfoDto.FlowControlAddress);
            }

            // Arrow style and colour are written after the address, in the same order as in
            // LoadCore; ArrowColor is copied as the raw string without any parsing.
            pipeFlowEffectInfoDto.PipeFlowArrowStyleType = this.PipeFlowArrowStyleType.ToDto();
            pipeFlowEffectInfoDto.ArrowColor = this.ArrowColor;
        }
    }
}
