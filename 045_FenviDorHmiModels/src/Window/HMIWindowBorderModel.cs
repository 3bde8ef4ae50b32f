namespace FenviDor.Hmi.Models.Window
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.HMI.Window;

    /// <summary>
    /// HMIWindow 边框 的Model
    /// </summary>
    [Serializable]
    public class HMIWindowBorderModel : ModelBaseModel
    {
        /// <summary>
        /// 边线宽度
        /// </summary>
        public int BorderThickness
        {
            get;
            set;
        }

        /// <summary>
        /// 边框颜色
        /// </summary>
        public string BorderColor
        {
            get;
            set;
        }

        /// <summary>
        /// Load HMIWindow 边框 from DTO.
        /// </summary>
        /// <param name="hMiWindowBorderDto">
        /// HMIWindow 边框 DTO. 
        /// </param>
        /// <returns>
        /// HMIWindow 边框 Model
        /// </returns>
        [NotNull]
        public static HMIWindowBorderModel Load(HMIWindowBorderDto hMiWindowBorderDto)
        {
            if (hMiWindowBorderDto == null)
            {
                throw new ArgumentNullException("hMiWindowBorderDto");
            }

            var rst = new HMIWindowBorderModel();
            rst.LoadCore(hMiWindowBorderDto);
            return rst;
        }

        /// <summary>
        /// Thickness and colour are copied with no range or format check, so zero, negative or null
        /// values pass through.
        /// </summary>
        private void LoadCore(HMIWindowBorderDto hMiWindowBorderDto)
        {
            this.BorderThickness = hMiWindowBorderDto.BorderThickness;
            this.BorderColor = hMiWindowBorderDto.BorderColor;
        }

        /// <summary>
        /// 保存 HMIWindow 边框 to DTO.
        /// </summary>
        /// <param name="hMiWindowBorderDto">
        /// HMIWindow 边框 DTO. 
        /// </param>
        public void Save(HMIWindowBorderDto hMiWindowBorderDto)
        {
            if (hMiWindowBorderDto == null)
            {
                throw new ArgumentNullException("hMiWindowBorderDto");
            }

            // There is no version field, so both values are written as they are on every save.
            hMiWindowBorderDto.BorderThickness = this.BorderThickness;
            hMiWindowBorderDto.BorderColor = this.BorderColor;
        }
    } // class HMIWindowBorderModel
} // namespace FenviDor.Hmi.Models.Window
