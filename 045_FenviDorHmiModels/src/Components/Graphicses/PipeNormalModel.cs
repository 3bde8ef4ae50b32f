/*
 * Holds the standard drawing data of a pipe and converts it to and from a PipeNormalInfoDto. Load
 * rejects a null DTO, creates a model and lets LoadCore copy the scalar values and convert the
 * style enum with FromDto. LoadCore builds the three nested parts (position, colour-control
 * address and flow effect) only when the DTO has them. Save walks the same fields in the same
 * order, converts the style with ToDto and creates a nested DTO only when the model has a part to
 * write into it. The flow-effect part is a PipeFlowEffectModel, so that class maps its content.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesign;
    using FenviDor.Hmi.Components.Graphicses;
    using FenviDor.Hmi.Models.Address;

    /// <summary>
    /// Pipe绘图标准数据
    /// </summary>
    [Serializable]
    public class PipeNormalModel : ModelBaseModel
    {
        /// <summary>
        /// 获取或设置绘图位置
        /// </summary>
        public GraphicsPositionModel Position { get; set; }

        /// <summary>
        /// Pipe样式。
        /// </summary>
        public PipeStyleType PipeStyleType { get; set; }

        /// <summary>
        /// 获取或设置边缘颜色
        /// </summary>
        public string BorderColor { get; set; }

        /// <summary>
        /// 获取或设置填充颜色
        /// </summary>
        public string FillColor { get; set; }

        /// <summary>
        /// 直径
        /// </summary>
        public int Diameter { get; set; }

        /// <summary>
        /// 获取或设置边缘宽度
        /// </summary>
        public int Thickness { get; set; }

        /// <summary>
        /// 填充颜色可变
        /// </summary>
        public bool IsFillColorChangeable { get; set; }

        /// <summary>
        /// 转变后填充颜色设置
        /// </summary>
        public string ChangeableFillColor { get; set; }

        /// <summary>
        /// 显示色--颜色控制字
        /// </summary>
        public AddressModel FillColorChangeableAddress { get; set; }

        /// <summary>
        /// 流动效果设置
        /// </summary>
        public PipeFlowEffectModel PipeFlowEffect { get; set; }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="pipeNormalInfoDto">
        /// DTO对象
        /// </param>
        /// <returns>
        /// 返回Model对象
        /// </returns>
        [NotNull]
        public static PipeNormalModel Load(PipeNormalInfoDto pipeNormalInfoDto)
        {
            // A null DTO is refused so LoadCore may read its members directly.
            if (pipeNormalInfoDto == null)
            {
                throw new ArgumentNullException("pipeNormalInfoDto");
            }

            PipeNormalModel model = new PipeNormalModel();
            model.LoadCore(pipeNormalInfoDto);
            return model;
        }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="pipeNormalInfoDto">
        /// DTO对象
        /// </param>
        private void LoadCore(PipeNormalInfoDto pipeNormalInfoDto)
        {
            // A missing position leaves Position null, which is then also what the owning pipe's
            // Position property returns.
            if (pipeNormalInfoDto.Position != null)
            {
                this.Position = GraphicsPositionModel.Load(pipeNormalInfoDto.Position);
            }

            // The style is stored as the model's enum and converted from the DTO value. The
            // colours are copied as raw strings and Diameter and Thickness as plain integers, with
            // no range checks.
            this.PipeStyleType = pipeNormalInfoDto.PipeStyleType.FromDto();
            this.BorderColor = pipeNormalInfoDto.BorderColor;
            this.FillColor = pipeNormalInfoDto.FillColor;
            this.Diameter = pipeNormalInfoDto.Diameter;
            this.Thickness = pipeNormalInfoDto.Thickness;
            this.IsFillColorChangeable = pipeNormalInfoDto.IsFillColorChangeable;
            this.ChangeableFillColor = pipeNormalInfoDto.ChangeableFillColor;
            // The colour-change flag, the alternate colour and the address are copied separately,
            // so IsFillColorChangeable may be true while FillColorChangeableAddress stays null.
            if (pipeNormalInfoDto.FillColorChangeableAddress != null)
            {
                this.FillColorChangeableAddress = AddressModel.Load(pipeNormalInfoDto.FillColorChangeableAddress);
            }

            if (pipeNormalInfoDto.PipeFlowEffect != null)
            {
                this.PipeFlowEffect = PipeFlowEffectModel.Load(pipeNormalInfoDto.PipeFlowEffect);
            }
        }

        /// <summary>
        /// 保存DTO对象
        /// </summary>
        /// <param name="pipeNormalInfoDto">
        /// DTO对象
        /// </param>
        public void Save(PipeNormalInfoDto pipeNormalInfoDto)
        {
            if (pipeNormalInfoDto == null)
            {
                throw new ArgumentNullException("pipeNormalInfoDto");
            }

            // A nested DTO part is created only when the model has a value and the DTO lacks one,
            // then filled in place; when the model part is null, the DTO keeps whatever it held.
            if (this.Position != null)
            {
                if (pipeNormalInfoDto.Position == null)
                {
                    pipeNormalInfoDto.Position = new GraphicsPositionDto();
                }

                this.Position.Save(pipeNormalInfoDto.Position);
            }

            pipeNormalInfoDto.PipeStyleType = this.PipeStyleType.ToDto();
            pipeNormalInfoDto.BorderColor = this.BorderColor;
            pipeNormalInfoDto.FillColor = this.FillColor;
            pipeNormalInfoDto.Diameter = this.Diameter;
            pipeNormalInfoDto.Thickness = this.Thickness;
            pipeNormalInfoDto.IsFillColorChangeable = this.IsFillColorChangeable;
            pipeNormalInfoDto.ChangeableFillColor = this.ChangeableFillColor;
            if (this.FillColorChangeableAddress != null)
            {
                if (pipeNormalInfoDto.FillColorChangeableAddress == null)
                {
                    pipeNormalInfoDto.FillColorChangeableAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.FillColorChangeableAddress.Save(pipeNormalInfoDto.FillColorChangeableAddress);
            }

            // Flow-effect data is passed to PipeFlowEffectModel.Save, which writes its own fields
            // into the nested DTO.
            if (this.PipeFlowEffect != null)
            {
                if (pipeNormalInfoDto.PipeFlowEffect == null)
                {
                    pipeNormalInfoDto.PipeFlowEffect = new PipeFlowEffectInfoDto();
                }

                this.PipeFlowEffect.Save(pipeNormalInfoDto.PipeFlowEffect);
            }
        }
    }
}
