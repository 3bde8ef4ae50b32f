/*
 * Holds the four edges of a thickness (Left, Right, Bottom and Top) as CSLA managed double
 * properties. Load takes a NewThicknessData, keeps it as the model's Data, copies its four edges
 * into the properties and returns the same instance, so creation and loading can be chained in one
 * expression. Until Load runs, each edge reads as the registered property's default value.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Model;
using System;

namespace FenviDor.Hmi.Components.Parts.Tag
{
    public class NewThicknessInfo : DataModelBase<NewThicknessInfo, NewThicknessData>
    {
        /// <summary>
        /// 见 <see cref="LeftProperty"/>。
        /// </summary>
        public static readonly PropertyInfo<double> LeftProperty = RegisterProperty<double>(c => c.Left);

        public double Left
        {
            get { return GetProperty(LeftProperty); }
            set { SetProperty(LeftProperty, value); }
        }

        /// <summary>
        /// 见 <see cref="RightProperty"/>。
        /// </summary>
        public static readonly PropertyInfo<double> RightProperty = RegisterProperty<double>(c => c.Right);

        public double Right
        {
            get { return GetProperty(RightProperty); }
            set { SetProperty(RightProperty, value); }
        }

        /// <summary>
        /// 见 <see cref="BottomProperty"/>。
        /// </summary>
        public static readonly PropertyInfo<double> BottomProperty = RegisterProperty<double>(c => c.Bottom);

        public double Bottom
        {
            get { return GetProperty(BottomProperty); }
            set { SetProperty(BottomProperty, value); }
        }

        /// <summary>
        /// 见 <see cref="TopProperty"/>。
        /// </summary>
        public static readonly PropertyInfo<double> TopProperty = RegisterProperty<double>(c => c.Top);

        public double Top
        {
            get { return GetProperty(TopProperty); }
            set { SetProperty(TopProperty, value); }
        }

        /// <summary>
        /// Rejects a null argument before touching any state, so a failed call leaves Data and all
        /// four edges as they were.
        /// </summary>
        [NotNull]
        public NewThicknessInfo Load([NotNull]NewThicknessData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            Data = data;

            // The copy runs under BypassPropertyChecks so the stored values load as existing
            // state, without CSLA rule checks or change tracking treating them as user edits.
            using (BypassPropertyChecks)
            {
                Left = data.Left;
                Right = data.Right;
                Bottom = data.Bottom;
                Top = data.Top;
            }

            return this;
        }
    }
}
