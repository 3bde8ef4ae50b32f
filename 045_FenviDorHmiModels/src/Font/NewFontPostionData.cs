/*
 * Serializable CSLA business object for the position of a font. It holds a horizontal and a
 * vertical alignment, each with an integer margin. Each property is backed by a registered
 * PropertyInfo and read and written through GetProperty and SetProperty, so the base class manages
 * the values. The constructor loads everything from a NewFontPostionDto, and SaveTo produces a new
 * DTO with the same four values, converting the alignment enums with FromDto on load and ToDto on
 * save.
 */
namespace FenviDor.Hmi.Models.Font
{
    using System;

    using Csla;

    using Torvoto.Annotations;
    using FenviDor.Font;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Models.Common;


    [Serializable]
    public class NewFontPostionData : ReversableBusinessBase<NewFontPostionData>
    {
        /// <summary>
        /// The static PropertyInfo registrations identify each managed property to GetProperty and
        /// SetProperty. Any new property needs its own registration here.
        /// </summary>
        public static readonly PropertyInfo<NumericCharHorizontalAlignmentType> HorizontalAlignmentTypeProperty =
            RegisterProperty<NumericCharHorizontalAlignmentType>(c => c.HorizontalAlignmentType);
        public static readonly PropertyInfo<int> HorizontalMarginProperty = RegisterProperty<int>(c => c.HorizontalMargin);
        public static readonly PropertyInfo<NumericCharVerticalAlignmentType> VerticalAlignmentTypeProperty =
            RegisterProperty<NumericCharVerticalAlignmentType>(c => c.VerticalAlignmentType);
        public static readonly PropertyInfo<int> VerticalMarginProperty = RegisterProperty<int>(c => c.VerticalMargin);

        public NumericCharHorizontalAlignmentType HorizontalAlignmentType
        {
            get { return GetProperty(HorizontalAlignmentTypeProperty); }
            set { SetProperty(HorizontalAlignmentTypeProperty, value); }
        }

        public int HorizontalMargin
        {
            get { return GetProperty(HorizontalMarginProperty); }
            set { SetProperty(HorizontalMarginProperty, value); }
        }

        public NumericCharVerticalAlignmentType VerticalAlignmentType
        {
            get { return GetProperty(VerticalAlignmentTypeProperty); }
            set { SetProperty(VerticalAlignmentTypeProperty, value); }
        }

        public int VerticalMargin
        {
            get { return GetProperty(VerticalMarginProperty); }
            set { SetProperty(VerticalMarginProperty, value); }
        }

        /// <summary>
        /// Returns a new DTO on every call, so callers cannot change this object through the
        /// result.
        /// </summary>
        public NewFontPostionDto SaveTo()
        {
            return new NewFontPostionDto
                       {
                           HorizontalMargin = this.HorizontalMargin,
                           HorizontalAlignmentType = this.HorizontalAlignmentType.ToDto(),
                           VerticalMargin = this.VerticalMargin,
                           VerticalAlignmentType = this.VerticalAlignmentType.ToDto()
                       };
        }

        /// <summary>
        /// The constructor is the only way shown to create the object. It needs a non-null DTO.
        /// </summary>
        public NewFontPostionData([NotNull] NewFontPostionDto dto)
        {
            if (dto == null) { throw new ArgumentNullException("dto"); }

            // BypassPropertyChecks lets the initial values from the DTO be set without CSLA
            // authorization or business-rule checks while the object is being constructed.
            using (this.BypassPropertyChecks)
            {
                this.HorizontalMargin = dto.HorizontalMargin;
                this.HorizontalAlignmentType = dto.HorizontalAlignmentType.FromDto();
                this.VerticalMargin = dto.VerticalMargin;
                this.VerticalAlignmentType = dto.VerticalAlignmentType.FromDto();
            }
        }
    }
}
