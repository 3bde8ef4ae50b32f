/*
 * Carries the dynamic-drawing and control flags, plus an optional control address, between a DTO
 * and an editable model. The static Load checks its argument, creates a fresh model and lets the
 * private LoadCore copy the five flags and, when present, the address. Save writes the same fields
 * back into a caller-owned DTO. It creates the nested address DTO only when the model has an
 * address to store.
 */
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Components.Graphicses
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesign;

    /// <summary>
    /// 动态与控制共用COM中传递的数据
    /// </summary>
    [Serializable]
    public class DynamicGraphWithControlModel : ModelBaseModel
    {
        /// <summary>
        /// 动态绘图标志
        /// </summary>
        public bool UseDynamicGraph { get; set; }

        /// <summary>
        /// 控制-位置标志
        /// </summary>
        public bool IsControlPostion { get; set; }

        /// <summary>
        /// 控制-大小标志
        /// </summary>
        public bool IsControlSize { get; set; }

        /// <summary>
        /// 控制-角度标志
        /// </summary>
        public bool IsControlRotate { get; set; }

        /// <summary>
        /// 控制-状态标志
        /// </summary>
        public bool IsControlState { get; set; }

        /// <summary>
        /// 控制地址
        /// </summary>
        public AddressModel ControlAddress { get; set; }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="dynamicGraphWithControlInfoDto">
        /// DTO对象
        /// </param>
        /// <returns>
        /// 返回Model对象
        /// </returns>
        [NotNull]
        public static DynamicGraphWithControlModel Load(
            DynamicGraphWithControlInfoDto dynamicGraphWithControlInfoDto)
        {
            // A null DTO is rejected up front so LoadCore can dereference it without checks.
            if (dynamicGraphWithControlInfoDto == null)
            {
                throw new ArgumentNullException("dynamicGraphWithControlInfoDto");
            }

            // Construction and filling are split so LoadCore always works on a new instance; Load
            // either throws or returns a non-null model, as the NotNull mark states.
            DynamicGraphWithControlModel model = new DynamicGraphWithControlModel();
            model.LoadCore(dynamicGraphWithControlInfoDto);
            return model;
        }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="dynamicGraphWithControlInfoDto">
        /// DTO对象
        /// </param>
        private void LoadCore(DynamicGraphWithControlInfoDto dynamicGraphWithControlInfoDto)
        {
            this.UseDynamicGraph = dynamicGraphWithControlInfoDto.UseDynamicGraph;
            this.IsControlPostion = dynamicGraphWithControlInfoDto.IsControlPostion;
            this.IsControlSize = dynamicGraphWithControlInfoDto.IsControlSize;
            this.IsControlRotate = dynamicGraphWithControlInfoDto.IsControlRotate;
            this.IsControlState = dynamicGraphWithControlInfoDto.IsControlState;
            // A null address in the DTO leaves ControlAddress at its default of null instead of
            // creating an empty address model.
            if (dynamicGraphWithControlInfoDto.ControlAddress != null)
            {
                this.ControlAddress = AddressModel.Load(dynamicGraphWithControlInfoDto.ControlAddress);
            }
        }

        /// <summary>
        /// 保存DTO对象
        /// </summary>
        /// <param name="dynamicGraphWithControlInfoDto">
        /// DTO对象
        /// </param>
        public void Save(DynamicGraphWithControlInfoDto dynamicGraphWithControlInfoDto)
        {
            if (dynamicGraphWithControlInfoDto == null)
            {
                throw new ArgumentNullException("dynamicGraphWithControlInfoDto");
            }

            dynamicGraphWithControlInfoDto.UseDynamicGraph = this.UseDynamicGraph;
            dynamicGraphWithControlInfoDto.IsControlPostion = this.IsControlPostion;
            dynamicGraphWithControlInfoDto.IsControlSize = this.IsControlSize;
            dynamicGraphWithControlInfoDto.IsControlRotate = this.IsControlRotate;
            dynamicGraphWithControlInfoDto.IsControlState = this.IsControlState;
            // When the model has no address, the DTO's ControlAddress is left as it was, whether
            // null or holding an earlier value; nothing is cleared.
            if (this.ControlAddress != null)
            {
                // The nested DTO is created only when missing, so an address object already in the
                // DTO is updated in place and not replaced.
                if (dynamicGraphWithControlInfoDto.ControlAddress == null)
                {
                    dynamicGraphWithControlInfoDto.ControlAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.ControlAddress.Save(dynamicGraphWithControlInfoDto.ControlAddress);
            }
        }
    }
}
