/*
 * Holds a graphic's position, size bounds and lock flag as managed properties of a serializable
 * business object. Width and height are stored raw and clamped to their minimum and maximum only
 * when read. The minimum and maximum getters return the smaller and larger of the two stored
 * bounds, so the pair stays ordered even if it was set inverted. When a bound changes, change
 * notifications are also raised for every property whose read value depends on it. Child_Fetch
 * loads all fields from a transfer object, and Save writes the normalized read values back to one.
 */
#region

using System;
using Csla;
using FenviDor.Hmi.Components;
using FenviDor.Model;

#endregion

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形坐标基类
    /// </summary>
    /// <typeparam name="T">继承自<see cref="GraphicsPositionBase{T}"/>的类</typeparam>
    [Serializable]
    public abstract class GraphicsPositionBase<T> : XmlModelBase<T>, IEditableGraphicsPosition
        where T : GraphicsPositionBase<T>
    {
        /// <summary>
        /// 指定 X 轴的坐标，该坐标是相对于绘图界面的水平方向进行测量的。
        /// </summary>
        public static readonly PropertyInfo<double> XProperty = RegisterProperty<double>(c => c.X);

        /// <summary>
        /// 指定 Y 轴的坐标，该坐标是相对于绘图界面的垂直方向进行测量的。
        /// </summary>
        public static readonly PropertyInfo<double> YProperty = RegisterProperty<double>(c => c.Y);

        /// <summary>
        ///     指定实际宽度。
        /// </summary>
        public static readonly PropertyInfo<double> WidthProperty = RegisterProperty<double>(c => c.Width,
            "Width", 50d);

        /// <summary>
        /// 指定最小宽度。
        /// </summary>
        public static readonly PropertyInfo<double> MinWidthProperty = RegisterProperty<double>(c => c.MinWidth,
            "MinWidth", 1d);

        /// <summary>
        /// 指定最大宽度。
        /// </summary>
        public static readonly PropertyInfo<double> MaxWidthProperty = RegisterProperty<double>(c => c.MaxWidth,
            "MaxWidth", double.PositiveInfinity);

        /// <summary>
        ///     指定实际高度。
        /// </summary>
        public static readonly PropertyInfo<double> HeightProperty = RegisterProperty<double>(c => c.Height,
            "Height", 50d);

        /// <summary>
        /// 指定最小高度。
        /// </summary>
        public static readonly PropertyInfo<double> MinHeightProperty = RegisterProperty<double>(c => c.MinHeight,
            "MinHeight", 1d);

        /// <summary>
        /// 指定最大高度。
        /// </summary>
        public static readonly PropertyInfo<double> MaxHeightProperty = RegisterProperty<double>(c => c.MaxHeight,
            "MaxHeight", double.PositiveInfinity);

        /// <summary>
        ///     获取或设置一个值，该值指示该图形是否已被锁定。
        /// </summary>
        public static readonly PropertyInfo<bool> IsLockedProperty = RegisterProperty<bool>(c => c.IsLocked);

        /// <summary>
        ///     指定 X 轴的坐标，该坐标是相对于绘图界面的水平方向进行测量的。
        /// </summary>
        public double X
        {
            get { return GetProperty(XProperty); }
            set { SetProperty(XProperty, value); }
        }

        /// <summary>
        ///     指定 Y 轴的坐标，该坐标是相对于绘图界面的垂直方向进行测量的。
        /// </summary>
        public double Y
        {
            get { return GetProperty(YProperty); }
            set { SetProperty(YProperty, value); }
        }

        /// <summary>
        ///     获取或设置坐标对象的宽度。
        /// </summary>
        public double Width
        {
            get
            {
                double minWidth = GetProperty(MinWidthProperty);
                double num = GetProperty(WidthProperty);

                // Clamps against the raw stored bounds, not the ordered MinWidth/MaxWidth getters.
                // Example: stored 50, min 1, max 30 returns 30. With an inverted pair (min 80, max
                // 30), 50 is below 80, so 80 is returned.
                return num < minWidth ? minWidth : (num > GetProperty(MaxWidthProperty) ? GetProperty(MaxWidthProperty) : num);
            }
            // The value is stored unclamped, so reading it back can return something different
            // from what was written, for example 30 after writing 50 when the maximum is 30.
            set { SetProperty(WidthProperty, value); }
        }

        /// <summary>
        ///     最小宽度。
        /// </summary>
        public double MinWidth
        {
            // Returns the smaller stored bound, so with min 80 and max 30 MinWidth reads 30 and
            // MaxWidth reads 80.
            get { return Math.Min(GetProperty(MinWidthProperty), GetProperty(MaxWidthProperty)); }
            set { SetProperty(MinWidthProperty, value); }
        }

        /// <summary>
        ///     最大宽度。
        /// </summary>
        public double MaxWidth
        {
            // Mirrors MinWidth, so MinWidth <= MaxWidth always holds on read, whatever order the
            // bounds were set in.
            get { return Math.Max(GetProperty(MinWidthProperty), GetProperty(MaxWidthProperty)); }
            set { SetProperty(MaxWidthProperty, value); }
        }

        /// <summary>
        ///     获取或设置坐标对象的高度。
        /// </summary>
        public double Height
        {
            get
            {
                double minHeight = GetProperty(MinHeightProperty);
                double num = GetProperty(HeightProperty);

                // Same clamping as Width, again using the raw stored bounds. Defaults are 50
                // within [1, +∞), so a fresh object reads 50.
                return num < minHeight ? minHeight : (num > GetProperty(MaxHeightProperty) ? GetProperty(MaxHeightProperty) : num);
            }
            set { SetProperty(HeightProperty, value); }
        }

        /// <summary>
        ///     最小高度。
        /// </summary>
        public double MinHeight
        {
            // Returns the smaller stored bound, keeping the read pair ordered as MinWidth does.
            get { return Math.Min(GetProperty(MinHeightProperty), GetProperty(MaxHeightProperty)); }
            set { SetProperty(MinHeightProperty, value); }
        }

        /// <summary>
        ///     最大高度。
        /// </summary>
        public double MaxHeight
        {
            // Returns the larger stored bound, the counterpart of MinHeight.
            get { return Math.Max(GetProperty(MinHeightProperty), GetProperty(MaxHeightProperty)); }
            set { SetProperty(MaxHeightProperty, value); }
        }

        /// <summary>
        ///     获取或设置一个值，该值指示该图形是否已被锁定。
        /// </summary>
        public bool IsLocked
        {
            get { return GetProperty(IsLockedProperty); }
            set { SetProperty(IsLockedProperty, value); }
        }
        #region IXmlSerializable

        /// <summary>
        ///     当属性改变时引发 <see cref="P:Csla.Core.BindableBase.PropertyChanged"/> 事件。
        /// </summary>
        /// <param name="property">改变的属性。</param>
        protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
        {
            // The base call raises the notification for the property that actually changed. The
            // extra notifications below cover properties whose read values are derived from it.
            base.PropertyHasChanged(property);

            // Setting a width bound can change what the other bound's getter returns (through
            // Min/Max) and what Width returns (through clamping), so both get notifications even
            // though their stored values did not change.
            if (property == MinWidthProperty)
            {
                OnPropertyChanged(MaxWidthProperty);
                OnPropertyChanged(WidthProperty);
            }
            else if (property == MaxWidthProperty)
            {
                OnPropertyChanged(MinWidthProperty);
                OnPropertyChanged(WidthProperty);
            }
            else if (property == MinHeightProperty)
            {
                OnPropertyChanged(MaxHeightProperty);
                OnPropertyChanged(HeightProperty);
            }
            else if (property == MaxHeightProperty)
            {
                OnPropertyChanged(MinHeightProperty);
                OnPropertyChanged(HeightProperty);
            }
        }


        /// <summary>
        /// Loads every field from the transfer object. A null object throws before anything is
        /// assigned, so a failed call leaves the object unchanged.
        /// </summary>
        protected void Child_Fetch(GraphicsPositionBaseDto graphicsPositionBaseDto)
        {
            if (graphicsPositionBaseDto == null)
            {
                throw new ArgumentNullException("graphicsPositionBaseDto");
            }

            // if this is a child object, it will not have broken rules associated
            // so bypass property checks as an optimization
            using (BypassPropertyChecks)
            {
                // The setters store raw values and clamping happens only on read. The order of
                // these assignments therefore does not change what ends up stored.
                X = graphicsPositionBaseDto.X;
                Y = graphicsPositionBaseDto.Y;
                Width = graphicsPositionBaseDto.Width;
                MinWidth = graphicsPositionBaseDto.MinWidth;
                MaxWidth = graphicsPositionBaseDto.MaxWidth;
                Height = graphicsPositionBaseDto.Height;
                MinHeight = graphicsPositionBaseDto.MinHeight;
                MaxHeight = graphicsPositionBaseDto.MaxHeight;
                IsLocked = graphicsPositionBaseDto.IsLocked;
            }
        }

        /// <summary>
        /// Dto持久化
        /// </summary>
        /// <param name="graphicsPositionBaseDto">Dto</param>
        public void Save(GraphicsPositionBaseDto graphicsPositionBaseDto)
        {
            if (graphicsPositionBaseDto == null)
            {
                throw new ArgumentNullException("graphicsPositionBaseDto");
            }

            // Copies the getter results, not the raw stored values. Width and Height are clamped
            // and the bounds are ordered. Example: stored min 80, max 30, width 50 saves MinWidth
            // 30, MaxWidth 80, Width 80. A save followed by Child_Fetch can therefore normalize
            // data.
            graphicsPositionBaseDto.X = X;
            graphicsPositionBaseDto.Y = Y;
            graphicsPositionBaseDto.Width = Width;
            graphicsPositionBaseDto.MinWidth = MinWidth;
            graphicsPositionBaseDto.MaxWidth = MaxWidth;
            graphicsPositionBaseDto.Height = Height;
            graphicsPositionBaseDto.MinHeight = MinHeight;
            graphicsPositionBaseDto.MaxHeight = MaxHeight;
            // The lock flag is copied as-is, since it has no derived read logic.
            graphicsPositionBaseDto.IsLocked = IsLocked;
        }
        #endregion
    }
}
