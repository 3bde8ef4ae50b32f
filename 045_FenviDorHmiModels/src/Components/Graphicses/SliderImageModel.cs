namespace FenviDor.Hmi.Models.Components.Graphicses
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Components.Graphicses;

    /// <summary>
    /// 画像数据。
    /// </summary>
    [Serializable]
    public class SliderImageModel : ModelBaseModel
    {
        /// <summary>
        /// 获取或设置画像级别。
        /// </summary>
        /// <value>
        /// 画像级别。
        /// </value>
        public int Index { get; set; }

        /// <summary>
        /// 获取或设置文件名
        /// </summary>
        /// <value>
        /// 文件名
        /// </value>
        public string FileName { get; set; }

        /// <summary>
        /// 获取或设置图片宽度。
        /// </summary>
        /// <value>
        /// 图片宽度。
        /// </value>
        public double Width { get; set; }

        /// <summary>
        /// 获取或设置图片高度。
        /// </summary>
        /// <value>
        /// 图片高度。
        /// </value>
        public double Height { get; set; }

        /// <summary>
        /// 获取或设置图片二进制数据。
        /// </summary>
        /// <value>
        /// 图片二进制数据源。
        /// </value>
        public byte[] Source { get; set; }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="sliderImageInfoDto">
        /// DTO对象
        /// </param>
        /// <returns>
        /// 返回Model对象
        /// </returns>
        [NotNull]
        public static SliderImageModel Load(SliderImageInfoDto sliderImageInfoDto)
        {
            if (sliderImageInfoDto == null)
            {
                throw new ArgumentNullException("sliderImageInfoDto");
            }

            SliderImageModel model = new SliderImageModel();
            model.LoadCore(sliderImageInfoDto);
            return model;
        }

        /// <summary>
        /// 加载DTO对象
        /// </summary>
        /// <param name="sliderImageInfoDto">
        /// DTO对象
        /// </param>
        private void LoadCore(SliderImageInfoDto sliderImageInfoDto)
        {
            // The image bytes are shared by reference, not copied, so changing the array affects
            // both the model and the DTO.
            this.Index = sliderImageInfoDto.Index;
            this.FileName = sliderImageInfoDto.FileName;
            // Width and Height are stored as given, with no check against the image data in
            // Source.
            this.Width = sliderImageInfoDto.Width;
            this.Height = sliderImageInfoDto.Height;
            this.Source = sliderImageInfoDto.Source;
        }

        /// <summary>
        /// 保存DTO对象
        /// </summary>
        /// <param name="sliderImageInfoDto">
        /// DTO对象
        /// </param>
        public void Save(SliderImageInfoDto sliderImageInfoDto)
        {
            if (sliderImageInfoDto == null)
            {
                throw new ArgumentNullException("sliderImageInfoDto");
            }

            sliderImageInfoDto.Index = this.Index;
            sliderImageInfoDto.FileName = this.FileName;
            sliderImageInfoDto.Width = this.Width;
            sliderImageInfoDto.Height = this.Height;
            // The Source array reference is handed to the DTO, so both objects share the same
            // buffer after saving.
            sliderImageInfoDto.Source = this.Source;
        }
    }
}
