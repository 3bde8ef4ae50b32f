/*
 * Holds one image of a slider: its place in the sequence, file name, size and raw image bytes. The
 * values are copied field by field to and from a SliderImageInfoDto. CreateAsChild gives an image
 * with Index -1, FetchAsChild loads all five values from a transfer object, and Save writes them
 * back. The properties have public setters and this class adds no business rules of its own.
 */
using System;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    ///     随个数切换的图片信息
    /// </summary>
    [Serializable]
    public class SliderImageInfo : XmlModelBase<SliderImageInfo>
    {
        /// <summary>
        ///     顺序（从0开始）
        /// </summary>
        public static readonly PropertyInfo<int> IndexProperty =
            RegisterProperty<int>(c => c.Index);

        /// <summary>
        ///     文件名
        /// </summary>
        public static readonly PropertyInfo<string> FileNameProperty =
            RegisterProperty<string>(c => c.FileName);

        /// <summary>
        ///     宽
        /// </summary>
        public static readonly PropertyInfo<double> WidthProperty =
            RegisterProperty<double>(c => c.Width);

        /// <summary>
        ///     高
        /// </summary>
        public static readonly PropertyInfo<double> HeightProperty =
            RegisterProperty<double>(c => c.Height);

        /// <summary>
        /// 图片源
        /// </summary>
        public static readonly PropertyInfo<byte[]> SourceProperty =
            RegisterProperty<byte[]>(c => c.Source);

        private SliderImageInfo()
        {
            /* require use of factory methods */
        }

        /// <summary>
        ///     顺序（从0开始）
        /// </summary>
        public int Index
        {
            get { return GetProperty(IndexProperty); }
            set { SetProperty(IndexProperty, value); }
        }

        /// <summary>
        ///     文件名
        /// </summary>
        public string FileName
        {
            get { return GetProperty(FileNameProperty); }
            set { SetProperty(FileNameProperty, value); }
        }

        /// <summary>
        ///     宽
        /// </summary>
        public double Width
        {
            get { return GetProperty(WidthProperty); }
            set { SetProperty(WidthProperty, value); }
        }

        /// <summary>
        ///     高
        /// </summary>
        public double Height
        {
            get { return GetProperty(HeightProperty); }
            set { SetProperty(HeightProperty, value); }
        }
        /// <summary>
        /// 图片源
        /// </summary>
        public byte[] Source
        {
            // The getter hands out the stored array, so writing into it changes the image data
            // without going through SetProperty.
            get { return GetProperty(SourceProperty); }
            set { SetProperty(SourceProperty, value); }
        }

        /// <summary>
        /// 创建新的对象
        /// </summary>
        /// <returns></returns>
        public static SliderImageInfo CreateAsChild()
        {
            return DataPortal.CreateChild<SliderImageInfo>();
        }

        /// <summary>
        /// 创建新的对象时
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // -1 lies below the 0-based order, so a new image has no valid position until a
                // caller sets Index.
                Index = -1;
            }
            base.Child_Create();
        }

        /// <summary>
        /// 从 SliderImageInfoDto 中加载
        /// </summary>
        public static SliderImageInfo FetchAsChild(SliderImageInfoDto sliderImageInfoDto)
        {
            return DataPortal.FetchChild<SliderImageInfo>(sliderImageInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(SliderImageInfoDto sliderImageInfoDto)
        {
            if (sliderImageInfoDto == null)
            {
                throw new ArgumentNullException("sliderImageInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // All five values are copied as they are, with no range checks, so a negative
                // Index, a zero size or a null FileName passes through.
                Index = sliderImageInfoDto.Index;
                FileName = sliderImageInfoDto.FileName;
                Width = sliderImageInfoDto.Width;
                Height = sliderImageInfoDto.Height;
                // Assignment takes over the array reference, so the model and the transfer object
                // share one byte array after the fetch.
                Source = sliderImageInfoDto.Source;
            }
        }

        /// <summary>
        ///     保存
        /// </summary>
        /// <param name="sliderImageInfoDto"></param>
        public void Save(SliderImageInfoDto sliderImageInfoDto)
        {
            if (sliderImageInfoDto == null)
            {
                throw new ArgumentNullException("sliderImageInfoDto");
            }

            // Mirrors Child_Fetch field for field and overwrites whatever the DTO held; Source
            // again passes on the same array reference.
            sliderImageInfoDto.Index = Index;
            sliderImageInfoDto.FileName = FileName;
            sliderImageInfoDto.Width = Width;
            sliderImageInfoDto.Height = Height;
            sliderImageInfoDto.Source = Source;
        }
    }
}
