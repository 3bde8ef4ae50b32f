/*
 * Holds the display settings of a sliding graph as a CSLA child object: a use flag, three colour
 * and flag pairs (border, background, locus), one more colour, a width and a style. A new child
 * gets its defaults in Child_Create. FetchAsChild sends a DTO through the data portal to
 * Child_Fetch, which copies every field from it. Save goes the other way and writes all ten values
 * into a DTO the caller supplies. Because the two copy methods mirror each other field by field, a
 * property added here must be added to both and to the DTO.
 */
using System;
using Csla;
using FenviDor.Model;


namespace FenviDor.Components.Parts.SlidingPart
{
    /// <summary>
    /// Serializable lets the object, including its registered property values, be copied with .NET
    /// serialization.
    /// </summary>
    [Serializable]
    public class SlidingGraphInfo : XmlModelBase<SlidingGraphInfo>
    {
        #region Properties

        /// <summary>
        /// RegisterProperty keeps the value in CSLA's managed field store, so GetProperty and
        /// SetProperty go through CSLA's checks and change tracking. The lambda binds this
        /// PropertyInfo to the property's name.
        /// </summary>
        public static readonly Csla.PropertyInfo<bool> UseSlidingGraphProperty = RegisterProperty<bool>(a => a.UseSlidingGraph);
        public bool UseSlidingGraph
        {
            get { return GetProperty(UseSlidingGraphProperty); }
            set { SetProperty(UseSlidingGraphProperty, value); }
        }


        public static readonly Csla.PropertyInfo<string> SlidingBorderColorProperty = RegisterProperty<string>(c => c.SlidingBorderColor);
        public string SlidingBorderColor
        {
            get { return GetProperty(SlidingBorderColorProperty); }
            set { SetProperty(SlidingBorderColorProperty, value); }
        }

        public static readonly Csla.PropertyInfo<bool> IsSlidingBorderLimpidProperty = RegisterProperty<bool>(a => a.IsSlidingBorderLimpid);
        public bool IsSlidingBorderLimpid
        {
            get { return GetProperty(IsSlidingBorderLimpidProperty); }
            set { SetProperty(IsSlidingBorderLimpidProperty, value); }
        }



        public static readonly Csla.PropertyInfo<string> SlidingBgColorProperty = RegisterProperty<string>(c => c.SlidingBgColor);
        public string SlidingBgColor
        {
            get { return GetProperty(SlidingBgColorProperty); }
            set { SetProperty(SlidingBgColorProperty, value); }
        }

        public static readonly Csla.PropertyInfo<bool> IsSlidingBgLimpidProperty = RegisterProperty<bool>(a => a.IsSlidingBgLimpid);
        public bool IsSlidingBgLimpid
        {
            get { return GetProperty(IsSlidingBgLimpidProperty); }
            set { SetProperty(IsSlidingBgLimpidProperty, value); }
        }



        public static readonly Csla.PropertyInfo<string> SlidingLocusColorProperty = RegisterProperty<string>(c => c.SlidingLocusColor);
        public string SlidingLocusColor
        {
            get { return GetProperty(SlidingLocusColorProperty); }
            set { SetProperty(SlidingLocusColorProperty, value); }
        }

        public static readonly Csla.PropertyInfo<bool> IsSlidingLocusLimpidProperty = RegisterProperty<bool>(a => a.IsSlidingLocusLimpid);
        public bool IsSlidingLocusLimpid
        {
            get { return GetProperty(IsSlidingLocusLimpidProperty); }
            set { SetProperty(IsSlidingLocusLimpidProperty, value); }
        }


        public static readonly Csla.PropertyInfo<string> SlidingColorProperty = RegisterProperty<string>(c => c.SlidingColor);
        public string SlidingColor
        {
            get { return GetProperty(SlidingColorProperty); }
            set { SetProperty(SlidingColorProperty, value); }
        }


        /// <summary>
        /// The unsigned type keeps the width from going negative; a new object starts at 20.
        /// </summary>
        public static readonly Csla.PropertyInfo<uint> SlidingWidthProperty = RegisterProperty<uint>(c => c.SlidingWidth);
        public uint SlidingWidth
        {
            get { return GetProperty(SlidingWidthProperty); }
            set { SetProperty(SlidingWidthProperty, value); }
        }


        /// <summary>
        /// Child_Create sets no style, so a new object keeps the int default of 0.
        /// </summary>
        public static readonly Csla.PropertyInfo<int> SlidingStyleProperty = RegisterProperty<int>(c => c.SlidingStyle);
        public int SlidingStyle
        {
            get { return GetProperty(SlidingStyleProperty); }
            set { SetProperty(SlidingStyleProperty, value); }
        }
        #endregion


        #region Override Methods

        /// <summary>
        /// Only the four colours and the width get defaults here; the three flag properties and
        /// UseSlidingGraph stay false and the style stays 0.
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks switches off CSLA's authorization and rule checks until the
            // using block ends, so the defaults are stored directly.
            using (BypassPropertyChecks)
            {

                SlidingBorderColor = "#C5C5C5";

                SlidingBgColor = "#C5C5C5";

                SlidingLocusColor = "#000000";

                SlidingColor = "#0080FF";

                SlidingWidth = 20;
            }

            // The base call comes after the defaults, so whatever it runs sees the values already
            // set.
            base.Child_Create();
        }

        #endregion
        #region Data Access

        /// <summary>
        /// FetchChild builds the instance and calls the Child_Fetch whose parameter type matches
        /// the DTO. The result comes back marked as a child that already exists rather than a new
        /// one.
        /// </summary>
        public static SlidingGraphInfo FetchAsChild(SlidingGraphInfoDto slidingGraphInfoDto)
        {
            return DataPortal.FetchChild<SlidingGraphInfo>(slidingGraphInfoDto);
        }

        [System.Reflection.Obfuscation]
        void Child_Fetch(SlidingGraphInfoDto slidingGraphInfoDto)
        {
            // The check runs before any assignment, so a null DTO fails before any property has
            // been filled from it.
            if (slidingGraphInfoDto == null) throw new ArgumentNullException("slidingGraphInfoDto");

            // The values are copied as they are, without rule checks; a null or odd colour string
            // in the DTO reaches the property unchanged.
            using (BypassPropertyChecks)
            {
                UseSlidingGraph = slidingGraphInfoDto.UseSlidingGraph;
                SlidingBorderColor = slidingGraphInfoDto.SlidingBorderColor;
                IsSlidingBorderLimpid = slidingGraphInfoDto.IsSlidingBorderLimpid;
                SlidingBgColor = slidingGraphInfoDto.SlidingBgColor;
                IsSlidingBgLimpid = slidingGraphInfoDto.IsSlidingBgLimpid;
                SlidingLocusColor = slidingGraphInfoDto.SlidingLocusColor;
                IsSlidingLocusLimpid = slidingGraphInfoDto.IsSlidingLocusLimpid;
                SlidingColor = slidingGraphInfoDto.SlidingColor;
                SlidingWidth = slidingGraphInfoDto.SlidingWidth;
                SlidingStyle = slidingGraphInfoDto.SlidingStyle;
            }
        }

        /// <summary>
        /// Writes into a DTO the caller owns and overwrites all ten of its fields. It makes no data
        /// portal call and changes no state on this object.
        /// </summary>
        public void Save(SlidingGraphInfoDto slidingGraphInfoDto)
        {
            if (slidingGraphInfoDto == null) throw new ArgumentNullException("slidingGraphInfoDto");

            slidingGraphInfoDto.UseSlidingGraph = UseSlidingGraph;
            slidingGraphInfoDto.SlidingBorderColor = SlidingBorderColor;
            slidingGraphInfoDto.IsSlidingBorderLimpid = IsSlidingBorderLimpid;
            slidingGraphInfoDto.SlidingBgColor = SlidingBgColor;
            slidingGraphInfoDto.IsSlidingBgLimpid = IsSlidingBgLimpid;
            slidingGraphInfoDto.SlidingLocusColor = SlidingLocusColor;
            slidingGraphInfoDto.IsSlidingLocusLimpid = IsSlidingLocusLimpid;
            slidingGraphInfoDto.SlidingColor = SlidingColor;
            slidingGraphInfoDto.SlidingWidth = SlidingWidth;
            slidingGraphInfoDto.SlidingStyle = SlidingStyle;
        }
        #endregion
    }
}
