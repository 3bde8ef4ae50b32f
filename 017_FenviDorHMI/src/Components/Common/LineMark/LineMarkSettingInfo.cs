/*
 * Holds a line mark's color, width and dash style as CSLA managed properties on a model that wraps
 * a LineMarkSettingData record. Load stores the record as Data, then copies its three fields into
 * the properties inside BypassPropertyChecks, so no business rules or property checks run during
 * the copy. It returns the same instance so it can be chained after construction.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components.Common.LineMarkSetting;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Common.LineMark
{
    public class LineMarkSettingInfo
        : DataModelBase<LineMarkSettingInfo, LineMarkSettingData>
    {
        public string Color
        {
            get { return GetProperty(ColorProperty); }
            set { SetProperty(ColorProperty, value); }
        }

        public double Width
        {
            get { return GetProperty(WidthProperty); }
            set { SetProperty(WidthProperty, value); }
        }

        public DashStyleType DashStyleType
        {
            get { return GetProperty(DashStyleTypeProperty); }
            set { SetProperty(DashStyleTypeProperty, value); }
        }


        //模型初始化
        [NotNull]
        public LineMarkSettingInfo Load([NotNull] LineMarkSettingData data)
        {
            // A null record throws here, before any property is set.
            Data = data ?? throw new ArgumentNullException("data");
            using (BypassPropertyChecks)
            {
                Color = data.Color;
                Width = data.Width;
                DashStyleType = data.DashStyleType;
            }
            return this;
        }


        public static readonly PropertyInfo<string> ColorProperty = RegisterProperty<string>(c => c.Color);
        public static readonly PropertyInfo<double> WidthProperty = RegisterProperty<double>(c => c.Width);
        public static readonly PropertyInfo<DashStyleType> DashStyleTypeProperty = RegisterProperty<DashStyleType>(c => c.DashStyleType);
    }
}
