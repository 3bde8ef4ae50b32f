using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Components.Common.DotMarkSetting;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Common.DotMark
{
    /// <summary>
    /// Dot mark style of a sampling channel's points: colour string, size and point shape.
    /// </summary>
    public class DotMarkSettingInfo
        : DataModelBase<DotMarkSettingInfo, DotMarkSettingData>
    {
        public string Color
        {
            get { return GetProperty(ColorProperty); }
            set { SetProperty(ColorProperty, value); }
        }

        public int Size
        {
            get { return GetProperty(SizeProperty); }
            set { SetProperty(SizeProperty, value); }
        }

        public PointType PointType
        {
            get { return GetProperty(PointTypeProperty); }
            set { SetProperty(PointTypeProperty, value); }
        }

        [NotNull]
        public DotMarkSettingInfo Load([NotNull] DotMarkSettingData data)
        {
            Data = data ?? throw new ArgumentNullException("data");
            using (BypassPropertyChecks)
            {
                Color = data.Color;
                Size = data.Size;
                PointType = data.PointType;
            }
            return this;
        }

        public static readonly PropertyInfo<string> ColorProperty = RegisterProperty<string>(c => c.Color);
        public static readonly PropertyInfo<int> SizeProperty = RegisterProperty<int>(c => c.Size);
        public static readonly PropertyInfo<PointType> PointTypeProperty = RegisterProperty<PointType>(c => c.PointType);
    }
}
