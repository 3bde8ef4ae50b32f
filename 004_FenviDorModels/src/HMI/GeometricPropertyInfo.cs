/*
 * Holds the drawing attributes of one graphic shape as a CSLA child object and converts them to
 * and from GeometricPropertyInfoDto. FetchAsChild hands a dto to DataPortal.FetchChild, which runs
 * the Child_Fetch overload that takes that dto. That overload maps the three enum fields through
 * FromDto and copies the other fields as they are. Save goes the other way and writes all 25
 * properties into a dto that the caller supplies, using ToDto for the enums.
 * GeometricTypeExtension translates between the model and dto shape enums case by case and throws
 * InvalidCastException on any value it does not list.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Model;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 描述 图形类型
    /// </summary>
    /// <seealso cref="FenviDor.Model.XmlModelBase{FenviDor.Models.HMI.GeometricPropertyInfo}" />
    public class GeometricPropertyInfo : XmlModelBase<GeometricPropertyInfo>
    {
        #region 属性

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<GeometricType> GeoTypeProperty =
            RegisterProperty<GeometricType>(c => c.GeoType);
        /// <summary>
        /// 图形类型
        /// </summary>
        public GeometricType GeoType
        {
            // Every property here follows this pattern. GetProperty returns the value held for the
            // registered PropertyInfo, or the type default (false, 0 or null) if nothing was
            // stored. SetProperty runs CSLA's property checks and change tracking, unlike the
            // LoadProperty calls in Child_Fetch.
            get { return GetProperty(GeoTypeProperty); }
            set { SetProperty(GeoTypeProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<bool> HasLineProperty =
            RegisterProperty<bool>(c => c.HasLine);

        /// <summary>
        /// 是否有线
        /// </summary>
        public bool HasLine
        {
            // A flag loaded and saved like the others; this class attaches no behaviour to it.
            get { return GetProperty(HasLineProperty); }
            set { SetProperty(HasLineProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<string> LineColorProperty =
            RegisterProperty<string>(c => c.LineColor);

        /// <summary>
        /// 线颜色
        /// </summary>
        public string LineColor
        {
            // Kept as a plain string; this class applies no colour-format rule, so whatever text
            // the dto carries is stored and written back by Save unchanged.
            get { return GetProperty(LineColorProperty); }
            set { SetProperty(LineColorProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<bool> CanUserChangeBordColorProperty =
            RegisterProperty<bool>(c => c.CanUserChangeBordColor);

        /// <summary>
        /// 是否能改变线的颜色
        /// </summary>
        public bool CanUserChangeBordColor
        {
            // Stored and round-tripped with the other flags; the LineColor setter does not read
            // it.
            get { return GetProperty(CanUserChangeBordColorProperty); }
            set { SetProperty(CanUserChangeBordColorProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<int> LightWidthProperty =
            RegisterProperty<int>(c => c.LightWidth);

        /// <summary>
        /// 线宽度
        /// </summary>
        public int LightWidth
        {
            // Copied straight from the dto as an int; this class registers no rule for it, so zero
            // or negative widths pass through fetch and Save as given.
            get { return GetProperty(LightWidthProperty); }
            set { SetProperty(LightWidthProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<DashStyleType> LineTypeProperty =
            RegisterProperty<DashStyleType>(c => c.LineType);

        /// <summary>
        /// 线型
        /// </summary>
        public DashStyleType LineType
        {
            // One of the three enum properties: it goes through FromDto when loaded from a dto and
            // through DashStyleTypeExtension.ToDto in Save, rather than being copied directly.
            get { return GetProperty(LineTypeProperty); }
            set { SetProperty(LineTypeProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<bool> HasArrowProperty =
            RegisterProperty<bool>(c => c.HasArrow);

        /// <summary>
        /// 是否有箭头类型
        /// </summary>
        public bool HasArrow
        {
            get { return GetProperty(HasArrowProperty); }
            set { SetProperty(HasArrowProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<ArrowStyleType> ArrorTypeProperty =
            RegisterProperty<ArrowStyleType>(c => c.ArrorType);

        /// <summary>
        /// 箭头类型
        /// </summary>
        public ArrowStyleType ArrorType
        {
            // Converted like LineType, with ArrowStyleTypeExtension.ToDto in Save and FromDto on
            // load.
            get { return GetProperty(ArrorTypeProperty); }
            set { SetProperty(ArrorTypeProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<bool> IsUpDegreeProperty =
            RegisterProperty<bool>(c => c.IsUpDegree);

        /// <summary>
        /// 是否有上标
        /// </summary>
        public bool IsUpDegree
        {
            get { return GetProperty(IsUpDegreeProperty); }
            set { SetProperty(IsUpDegreeProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<int> UpDegreeSizeProperty =
            RegisterProperty<int>(c => c.UpDegreeSize);

        /// <summary>
        /// 上标大小
        /// </summary>
        public int UpDegreeSize
        {
            // Loaded and saved independently of IsUpDegree, so a size survives a round trip even
            // while IsUpDegree is false.
            get { return GetProperty(UpDegreeSizeProperty); }
            set { SetProperty(UpDegreeSizeProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<bool> IsFillProperty =
            RegisterProperty<bool>(c => c.IsFill);

        /// <summary>
        /// Gets or sets a value indicating whether this instance is fill.
        /// </summary>
        /// <value><c>true</c> if this instance is fill; otherwise, <c>false</c>.</value>
        public bool IsFill
        {
            // Loaded and saved independently of the colour and fill-type strings, which keep their
            // values whether this flag is true or false.
            get { return GetProperty(IsFillProperty); }
            set { SetProperty(IsFillProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<string> BackgroudColorProperty =
            RegisterProperty<string>(c => c.BackgroudColor);

        /// <summary>
        /// 背景颜色
        /// </summary>
        public string BackgroudColor
        {
            get { return GetProperty(BackgroudColorProperty); }
            set { SetProperty(BackgroudColorProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<string> FrontgroudColorProperty =
            RegisterProperty<string>(c => c.FrontgroudColor);

        /// <summary>
        /// 前景色
        /// </summary>
        public string FrontgroudColor
        {
            get { return GetProperty(FrontgroudColorProperty); }
            set { SetProperty(FrontgroudColorProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<string> FillTypeProperty =
            RegisterProperty<string>(c => c.FillType);

        /// <summary>
        /// 填充类型
        /// </summary>
        public string FillType
        {
            // FillType and GradientType are free-form strings rather than enums, so unlike GeoType
            // they need no dto conversion and are copied as they are.
            get { return GetProperty(FillTypeProperty); }
            set { SetProperty(FillTypeProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<string> GradientTypeProperty =
            RegisterProperty<string>(c => c.GradientType);

        /// <summary>
        /// 渐变类型
        /// </summary>
        public string GradientType
        {
            get { return GetProperty(GradientTypeProperty); }
            set { SetProperty(GradientTypeProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<bool> CanUserChangeFillProperty =
            RegisterProperty<bool>(c => c.CanUserChangeFill);

        /// <summary>
        /// 是否能改变填充颜色
        /// </summary>
        public bool CanUserChangeFill
        {
            get { return GetProperty(CanUserChangeFillProperty); }
            set { SetProperty(CanUserChangeFillProperty, value); }
        }
        
        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<bool> IsLockedProperty =
            RegisterProperty<bool>(c => c.IsLocked);

        /// <summary>
        /// 是否锁住
        /// </summary>
        public bool IsLocked
        {
            // Held as data only; the setters of the other properties in this class do not consult
            // it.
            get { return GetProperty(IsLockedProperty); }
            set { SetProperty(IsLockedProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<int> XProperty =
            RegisterProperty<int>(c => c.X);

        /// <summary>
        /// X坐标
        /// </summary>
        public int X
        {
            // X, Y, Width and Height are plain ints with no bound applied here, so for example a
            // negative X loads and saves unchanged.
            get { return GetProperty(XProperty); }
            set { SetProperty(XProperty, value); }
        }

        ///<summary>
        ///表示属性定义。
        ///</summary>
        public static readonly PropertyInfo<int> YProperty =
            RegisterProperty<int>(c => c.Y);

        /// <summary>
        /// Y坐标
        /// </summary>
        public int Y
        {
            get { return GetProperty(YProperty); }
            set { SetProperty(YProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<int> WidthProperty =
            RegisterProperty<int>(c => c.Width);

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width
        {
            get { return GetProperty(WidthProperty); }
            set { SetProperty(WidthProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<int> HeightProperty =
            RegisterProperty<int>(c => c.Height);


        /// <summary>
        /// 高度
        /// </summary>
        public int Height
        {
            get { return GetProperty(HeightProperty); }
            set { SetProperty(HeightProperty, value); }
        }

        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<int> StartDegreeProperty =
            RegisterProperty<int>(c => c.StartDegree);

        /// <summary>
        /// 开始绘制的角度
        /// </summary>
        public int StartDegree
        {
            // StartDegree and EndDegree are independent ints. Nothing here orders them or wraps
            // them into a single turn, so a start of 300 and an end of 30 are stored exactly as
            // given.
            get { return GetProperty(StartDegreeProperty); }
            set { SetProperty(StartDegreeProperty, value); }
        }
        /// <summary>
        /// 表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<int> EndDegreeProperty =
            RegisterProperty<int>(c => c.EndDegree);

        /// <summary>
        /// 结束绘制的角度
        /// </summary>
        public int EndDegree
        {
            get { return GetProperty(EndDegreeProperty); }
            set { SetProperty(EndDegreeProperty, value); }
        }

        /// <summary>
        /// 是否固定大小
        /// </summary>
        public static readonly PropertyInfo<bool> IsFixSizeProperty =
            RegisterProperty<bool>(c => c.IsFixSize);

        /// <summary>
        /// 是否固定大小
        /// </summary>
        public bool IsFixSize
        {
            // Another flag carried through load and Save with no behaviour attached in this class.
            get { return GetProperty(IsFixSizeProperty); }
            set { SetProperty(IsFixSizeProperty, value); }
        }

        /// <summary>
        ///表示属性定义。
        /// </summary>
        public static readonly PropertyInfo<string> ImageStrProperty =
            RegisterProperty<string>(c => c.ImageStr);

        /// <summary>
        /// 图片路径
        /// </summary>
        public string ImageStr
        {
            // Stored as a plain string and copied by reference to and from the dto.
            get { return GetProperty(ImageStrProperty); }
            set { SetProperty(ImageStrProperty, value); }
        }
        #endregion

        #region 工厂方法
        /// <summary>
        /// Private, so instances come from the data portal, which creates the object here and then
        /// calls the matching Child_Fetch.
        /// </summary>
        private GeometricPropertyInfo()
        {
        }

        /// <summary>
        /// Fills all 25 properties from separate arguments through LoadProperty, which stores
        /// values without rule checks, change notification or dirty marking. The data portal picks
        /// this overload only when given 25 arguments of these types in this order.
        /// </summary>
        private void Child_Fetch(
            GeometricType GeoType, bool HasLine,
            string LineColor, bool CanUserChangeBordColor,
            int LightWidth, DashStyleType LineType,
            bool HasArrow, ArrowStyleType ArrorType,
            bool IsUpDegree, int UpDegreeSize,
            bool IsFill, string BackgroudColor,
            string FrontgroudColor, string FillType,
            string GradientType, bool CanUserChangeFill,
            bool IsLocked, int X, int Y,
            int Width, int Height, int StartDegree,
            int EndDegree, bool IsFixSize, string ImageStr)
        {
            LoadProperty(GeoTypeProperty, GeoType);
            LoadProperty(HasLineProperty, HasLine);
            LoadProperty(LineColorProperty, LineColor);
            LoadProperty(CanUserChangeBordColorProperty, CanUserChangeBordColor);
            LoadProperty(LightWidthProperty, LightWidth);
            LoadProperty(LineTypeProperty, LineType);
            LoadProperty(HasArrowProperty, HasArrow);
            LoadProperty(ArrorTypeProperty, ArrorType);
            LoadProperty(IsUpDegreeProperty, IsUpDegree);
            LoadProperty(UpDegreeSizeProperty, UpDegreeSize);
            LoadProperty(IsFillProperty, IsFill);
            LoadProperty(BackgroudColorProperty, BackgroudColor);
            LoadProperty(FrontgroudColorProperty, FrontgroudColor);
            LoadProperty(FillTypeProperty, FillType);
            LoadProperty(GradientTypeProperty, GradientType);
            LoadProperty(CanUserChangeFillProperty, CanUserChangeFill);
            LoadProperty(IsLockedProperty, IsLocked);
            LoadProperty(XProperty, X);
            LoadProperty(YProperty, Y);
            LoadProperty(WidthProperty, Width);
            LoadProperty(HeightProperty, Height);
            LoadProperty(StartDegreeProperty, StartDegree);
            LoadProperty(EndDegreeProperty, EndDegree);
            LoadProperty(IsFixSizeProperty, IsFixSize);
            LoadProperty(ImageStrProperty, ImageStr);
        }

        /// <summary>
        /// Fetches as Child.
        /// 加载子对象
        /// </summary>
        /// <param name="geometricPropertyInfoDto">The geometric property information dto.</param>
        /// <returns></returns>
        public static GeometricPropertyInfo FetchAsChild(GeometricPropertyInfoDto geometricPropertyInfoDto)
        {
            // FetchChild creates the object and calls the Child_Fetch whose parameter matches the
            // argument type, so this factory always reaches the dto overload, not the 25-argument
            // one.
            return DataPortal.FetchChild<GeometricPropertyInfo>(geometricPropertyInfoDto);
        }

        /// <summary>
        /// 加载对象
        /// </summary>
        /// <param name="geometricPropertyInfoDto">The geometric property information dto.</param>
        [Obfuscation]
        private void Child_Fetch(GeometricPropertyInfoDto geometricPropertyInfoDto)
        {
            // A null dto is rejected before any property is assigned.
            if (geometricPropertyInfoDto == null)
            {
                throw new ArgumentNullException("geometricPropertyInfoDto");
            }
            // Inside this block the public setters skip CSLA's authorization and business-rule
            // checks. This lets the normal setters do the loading here instead of LoadProperty.
            using (BypassPropertyChecks)
            {
                // GeoType is the first assignment. If the dto holds a value outside
                // GeometricTypeExtension.FromDto's six cases, InvalidCastException is thrown here,
                // before any other property is set.
                GeoType = (geometricPropertyInfoDto.GeoType).FromDto();
                HasLine = (geometricPropertyInfoDto.HasLine);
                LineColor = (geometricPropertyInfoDto.LineColor);
                CanUserChangeBordColor = (geometricPropertyInfoDto.CanUserChangeBordColor);
                LightWidth = (geometricPropertyInfoDto.LightWidth);
                // LineType and ArrorType also pass through FromDto extensions; every remaining
                // field is copied as is, strings by reference.
                LineType = (geometricPropertyInfoDto.LineType).FromDto();
                HasArrow = (geometricPropertyInfoDto.HasArrow);
                ArrorType = (geometricPropertyInfoDto.ArrorType).FromDto();
                IsUpDegree = (geometricPropertyInfoDto.IsUpDegree);
                UpDegreeSize = (geometricPropertyInfoDto.UpDegreeSize);
                IsFill = (geometricPropertyInfoDto.IsFill);
                BackgroudColor = (geometricPropertyInfoDto.BackgroudColor);
                FrontgroudColor = (geometricPropertyInfoDto.FrontgroudColor);
                FillType = (geometricPropertyInfoDto.FillType);
                GradientType = (geometricPropertyInfoDto.GradientType);
                CanUserChangeFill = (geometricPropertyInfoDto.CanUserChangeFill);
                IsLocked = (geometricPropertyInfoDto.IsLocked);
                X = (geometricPropertyInfoDto.X);
                Y = (geometricPropertyInfoDto.Y);
                Width = (geometricPropertyInfoDto.Width);
                Height = (geometricPropertyInfoDto.Height);
                StartDegree = (geometricPropertyInfoDto.StartDegree);
                EndDegree = (geometricPropertyInfoDto.EndDegree);
                IsFixSize = (geometricPropertyInfoDto.IsFixSize);
                ImageStr = (geometricPropertyInfoDto.ImageStr);
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="geometricPropertyInfoDto">The geometric property information dto.</param>
        public void Save(GeometricPropertyInfoDto geometricPropertyInfoDto)
        {
            // Save fills a dto that the caller owns instead of creating one, so a non-null
            // instance is required. It only reads this object's properties and leaves its state
            // unchanged.
            if (geometricPropertyInfoDto == null)
            {
                throw new ArgumentNullException("geometricPropertyInfoDto");
            }
            // GeoType is converted first, so an unmapped shape kind throws before any dto field
            // has been overwritten.
            geometricPropertyInfoDto.GeoType = GeometricTypeExtension.ToDto(GeoType);
            geometricPropertyInfoDto.HasLine = (HasLine);
            geometricPropertyInfoDto.LineColor = (LineColor);
            geometricPropertyInfoDto.CanUserChangeBordColor = (CanUserChangeBordColor);
            geometricPropertyInfoDto.LightWidth = (LightWidth);
            geometricPropertyInfoDto.LineType = DashStyleTypeExtension.ToDto(LineType);
            geometricPropertyInfoDto.HasArrow = (HasArrow);
            geometricPropertyInfoDto.ArrorType = ArrowStyleTypeExtension.ToDto(ArrorType);
            geometricPropertyInfoDto.IsUpDegree = (IsUpDegree);
            geometricPropertyInfoDto.UpDegreeSize = (UpDegreeSize);
            geometricPropertyInfoDto.IsFill = (IsFill);
            geometricPropertyInfoDto.BackgroudColor = (BackgroudColor);
            geometricPropertyInfoDto.FrontgroudColor = (FrontgroudColor);
            geometricPropertyInfoDto.FillType = (FillType);
            geometricPropertyInfoDto.GradientType = (GradientType);
            geometricPropertyInfoDto.CanUserChangeFill = (CanUserChangeFill);
            geometricPropertyInfoDto.IsLocked = (IsLocked);
            geometricPropertyInfoDto.X = (X);
            geometricPropertyInfoDto.Y = (Y);
            geometricPropertyInfoDto.Width = (Width);
            geometricPropertyInfoDto.Height = (Height);
            geometricPropertyInfoDto.StartDegree = (StartDegree);
            geometricPropertyInfoDto.EndDegree = (EndDegree);
            geometricPropertyInfoDto.IsFixSize = (IsFixSize);
            geometricPropertyInfoDto.ImageStr = (ImageStr);
        }
        #endregion
    }

    /// <summary>
    /// 扩展GeometricType
    /// </summary>
    public static class GeometricTypeExtension
    {
        /// <summary>
        /// GeometricType to GeometricTypeDto
        /// </summary>
        /// <param name="geometricType">Type of the geometric.</param>
        /// <returns>GeometricTypeDto</returns>
        /// <exception cref="System.InvalidCastException">unknown type</exception>
        public static GeometricTypeDto ToDto(this GeometricType geometricType)
        {
            // Maps each of the six model shape kinds to the dto member with the same name; for
            // example, GeometricType.Pie becomes GeometricTypeDto.Pie.
            switch (geometricType)
            {
                case GeometricType.Line:
                    return GeometricTypeDto.Line;
                case GeometricType.Ellipse:
                    return GeometricTypeDto.Ellipse;
                case GeometricType.Rect:
                    return GeometricTypeDto.Rect;
                case GeometricType.Image:
                    return GeometricTypeDto.Image;
                case GeometricType.Polygon:
                    return GeometricTypeDto.Polygon;
                case GeometricType.Pie:
                    return GeometricTypeDto.Pie;
                // Any other value, such as an integer cast to GeometricType, raises
                // InvalidCastException. Its message joins "unknown type:", the enum's full type
                // name, a dot and the value's text.
                default:
                    throw new InvalidCastException("unknown type:" + (geometricType).GetType().ToString() + "." + geometricType.ToString());
            }
        }


        /// <summary>
        /// GeometricTypeDto to GeometricType
        /// </summary>
        /// <param name="geometricTypeDto">The geometric type dto.</param>
        /// <returns></returns>
        /// <exception cref="System.InvalidCastException">unknown type</exception>
        public static GeometricType FromDto(this GeometricTypeDto geometricTypeDto)
        {
            // The inverse of ToDto over the same six members, so ToDto followed by FromDto returns
            // the starting value for each of them.
            switch (geometricTypeDto)
            {
                case GeometricTypeDto.Line:
                    return GeometricType.Line;
                case GeometricTypeDto.Ellipse:
                    return GeometricType.Ellipse;
                case GeometricTypeDto.Rect:
                    return GeometricType.Rect;
                case GeometricTypeDto.Image:
                    return GeometricType.Image;
                case GeometricTypeDto.Polygon:
                    return GeometricType.Polygon;
                case GeometricTypeDto.Pie:
                    return GeometricType.Pie;
                default:
                    // Unlisted dto values fail the same way as in ToDto, with the dto enum's type
                    // name in the message.
                    throw new InvalidCastException("unknown type:" + (geometricTypeDto).GetType().ToString() + "." + geometricTypeDto.ToString());
            }
        }
    }
}
