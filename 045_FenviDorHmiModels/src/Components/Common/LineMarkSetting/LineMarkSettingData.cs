/*
 * Holds a line mark's color, width and dash style as a CSLA business object and converts it to and
 * from LineMarkSettingDto: the DTO constructor loads the three values and SaveTo writes them back.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.LineMarkSetting;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Common.LineMarkSetting
{
    [Serializable]
    public class LineMarkSettingData : ReversableBusinessBase<LineMarkSettingData>
    {
        public static readonly PropertyInfo<string> ColorProperty = RegisterProperty<string>(c => c.Color);

        public string Color
        {
            get
            {
                return GetProperty(ColorProperty);
            }
            set
            {
                SetProperty(ColorProperty, value);
            }
        }

        public static readonly PropertyInfo<double> WidthProperty = RegisterProperty<double>(c => c.Width);

        public double Width
        {
            get
            {
                return GetProperty(WidthProperty);
            }
            set
            {
                SetProperty(WidthProperty, value);
            }
        }

        public static readonly PropertyInfo<DashStyleType> DashStyleTypeProperty = RegisterProperty<DashStyleType>(c => c.DashStyleType);

        public DashStyleType DashStyleType
        {
            get
            {
                return GetProperty(DashStyleTypeProperty);
            }
            set
            {
                SetProperty(DashStyleTypeProperty, value);
            }
        }

        /// <summary>
        /// Leaves the properties at their registered defaults; no values are loaded.
        /// </summary>
        public LineMarkSettingData()
        {
        }

        public LineMarkSettingData([NotNull] LineMarkSettingDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // Values are assigned inside BypassPropertyChecks, so loading skips the CSLA
            // authorization and rule checks that a normal property set would run.
            using (BypassPropertyChecks)
            {
                Color = dto.Color;
                Width = dto.Width;
                // The dash style is the only member that needs converting between its DTO and
                // model enum; color and width copy straight across.
                DashStyleType = dto.DashStyleType.FromDto();
            }
        }

        /// <summary>
        /// Builds a fresh DTO from the current values and converts the dash style back with ToDto,
        /// mirroring the loading constructor.
        /// </summary>
        [NotNull]
        public LineMarkSettingDto SaveTo()
        {
            return new LineMarkSettingDto
            {
                Color = Color,
                Width = Width,
                DashStyleType = DashStyleType.ToDto()
            };
        }
    }
}
