/*
 * Holds a dot-mark setting (color, size and point type) as a CSLA-style business object and
 * converts it to and from DotMarkSettingDto. The DTO constructor loads the three values, and
 * SaveTo writes the same three back. A DTO that goes through the constructor and then SaveTo
 * therefore comes out equivalent, provided PointType's FromDto and ToDto map back to each other.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.DotMarkSetting;
using FenviDor.Hmi.Models.Common;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Hmi.Models.Components.Common.DotMarkSetting
{
    /// <summary>
    /// 打点标记设置类
    /// </summary>
    [Serializable]
    public class DotMarkSettingData : ReversableBusinessBase<DotMarkSettingData>
    {
        #region Properties
        /// <summary>
        /// 获取属性-颜色
        /// </summary>
        public static readonly PropertyInfo<string> ColorProperty =
            RegisterProperty<string>(c => c.Color);

        /// <summary>
        /// 获取属性-颜色
        /// </summary>
        public new string Color
        {
            // The value lives in the managed field registered as ColorProperty rather than in a
            // backing field, so GetProperty and SetProperty are the only way in and out. Size and
            // PointType follow the same pattern.
            get { return GetProperty(ColorProperty); }
            set { SetProperty(ColorProperty, value); }
        }

        /// <summary>
        /// 获取属性-大小
        /// </summary>
        public static readonly PropertyInfo<int> SizeProperty =
            RegisterProperty<int>(c => c.Size);

        /// <summary>
        /// 获取属性-大小
        /// </summary>
        public new int Size
        {
            get { return GetProperty(SizeProperty); }
            set { SetProperty(SizeProperty, value); }
        }

        /// <summary>
        /// 获取属性-点类型
        /// </summary>
        public static readonly PropertyInfo<PointType> PointTypeProperty =
            RegisterProperty<PointType>(c => c.PointType);

        /// <summary>
        /// 获取属性-点类型
        /// </summary>
        public new PointType PointType
        {
            get { return GetProperty(PointTypeProperty); }
            set { SetProperty(PointTypeProperty, value); }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="DotMarkSettingData"/> class.
        /// </summary>
        public DotMarkSettingData()
        {
        }

        #region Constructor

        public DotMarkSettingData([NotNull]DotMarkSettingDto dto)
        {
            if(dto==null)
                throw new ArgumentNullException("dto");

            // BypassPropertyChecks lets the assignments below load the DTO values without the
            // usual SetProperty checks, which is the CSLA way to populate an object from stored
            // data.
            using (BypassPropertyChecks)
            {
                Color = dto.Color;
                Size = dto.Size;
                PointType = dto.PointType.FromDto();
            }
        }

        #endregion

        #region SaveTo

        /// <summary>
        /// 模型保存数据方法
        /// </summary>
        [NotNull]
        public DotMarkSettingDto SaveTo()
        {
            return new DotMarkSettingDto
            {
                Color = Color,
                Size = Size,
                PointType = PointType.ToDto(),
            };
        }
        #endregion
    }
}
