/*
 * Holds four edge values (left, right, top and bottom) as CSLA-registered properties on a
 * reversible business object and converts them to and from a ThicknessDto. The dto constructor
 * fills all four edges at once. SaveTo builds a fresh dto from the current values, so the two form
 * a round trip.
 */
using System;
using Csla;
using FenviDor.Components.Text;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.Tag
{
    [Serializable]
    public class NewThicknessData : ReversableBusinessBase<NewThicknessData>
    {
        public double Left
        {
            get { return GetProperty(LeftProperty); }
            set { SetProperty(LeftProperty, value); }
        }
        public static readonly PropertyInfo<double> LeftProperty = RegisterProperty<double>(c => c.Left);

        public double Right
        {
            get { return GetProperty(RightProperty); }
            set { SetProperty(RightProperty, value); }
        }
        public static readonly PropertyInfo<double> RightProperty = RegisterProperty<double>(c => c.Right);

        public double Bottom
        {
            get { return GetProperty(BottomProperty); }
            set { SetProperty(BottomProperty, value); }
        }
        public static readonly PropertyInfo<double> BottomProperty = RegisterProperty<double>(c => c.Bottom);


        public double Top
        {
            get { return GetProperty(TopProperty); }
            set { SetProperty(TopProperty, value); }
        }
        public static readonly PropertyInfo<double> TopProperty = RegisterProperty<double>(c => c.Top);

        /// <summary>
        /// Leaves every edge at the double default of 0. TagData's default constructor relies on
        /// this for its initial margin.
        /// </summary>
        public NewThicknessData()
        {

        }

        public NewThicknessData([Torvoto.Annotations.NotNull] ThicknessDto dto)
        {
            // A null dto throws ArgumentNullException instead of leaving the edges at zero.
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // BypassPropertyChecks skips CSLA's authorization and business-rule checks while the
            // loaded values are assigned.
            using (BypassPropertyChecks)
            {
                Left = dto.Left;
                Right = dto.Right;
                Top = dto.Top;
                Bottom = dto.Bottom;
            }
        }

        [Torvoto.Annotations.NotNull]
        public ThicknessDto SaveTo()
        {
            // Returns a new dto on each call, so later edits to this object don't reach dtos that
            // were already produced.
            return new ThicknessDto()
                {
                    Left = Left,
                    Right = Right,
                    Top = Top,
                    Bottom = Bottom,
                };
        }
    }

}
