/*
 * Holds the sliding part's graph appearance settings and copies them between a SlidingGraphInfoDto
 * and this model. Load builds a new model from a DTO. Save writes the same ten properties back
 * into a DTO the caller supplies, so a Load followed by Save reproduces every field this class
 * knows.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SlidingPart
{
    using Torvoto.Annotations;
    using FenviDor.Components.Parts.SlidingPart;
    using System;

    /// <summary>
    /// Every auto-property here is part of the serialized state. A new property also needs a line
    /// in both LoadCore and Save to survive the DTO round trip.
    /// </summary>
    [Serializable]
    public class SlidingGraphModel : ModelBaseModel
    {
        /// <summary>
        /// 是否使用滑屏轨迹图形属性
        /// </summary>
        public bool UseSlidingGraph
        {
            get;
            set;
        }

        /// <summary>
        /// Colors are stored as plain strings exactly as the DTO holds them; nothing here parses or
        /// checks their format, and a null passes through unchanged.
        /// </summary>
        public string SlidingBorderColor
        {
            get; 
            set;
        }

        public bool IsSlidingBorderLimpid
        {
            get;
            set;
        }

        public string SlidingBgColor
        {
            get;
            set;
        }

        public bool IsSlidingBgLimpid
        {
            get;
            set;
        }

        public string SlidingLocusColor
        {
            get;
            set; 
        }

        public bool IsSlidingLocusLimpid
        {
            get;
            set;
        }

        public string SlidingColor
        {
            get; 
            set; 
        }

        /// <summary>
        /// Width is unsigned, so it cannot go below zero; no upper bound is applied here.
        /// </summary>
        public uint SlidingWidth
        {
            get;
            set;
        }
        /// <summary>
        /// Style is copied as a raw int in both directions with no range check.
        /// </summary>
        public int SlidingStyle
        {
            get;
            set;
        }

        [NotNull]
        public static SlidingGraphModel Load([NotNull]SlidingGraphInfoDto slidingGraphInfoDto)
        {
            if (slidingGraphInfoDto == null)
            {
                throw new ArgumentNullException("slidingGraphInfoDto");
            }
            // Properties start at their defaults (false, null, 0) and are all overwritten by
            // LoadCore.
            var result = new SlidingGraphModel();
            result.LoadCore(slidingGraphInfoDto);
            return result;
        }

        private void LoadCore(SlidingGraphInfoDto slidingGraphInfoDto)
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

        /// <summary>
        /// Fills the caller's DTO in place rather than returning a new one, so the caller must
        /// create it first; a null argument throws.
        /// </summary>
        public void Save([NotNull]SlidingGraphInfoDto slidingGraphInfoDto)
        {
            if (slidingGraphInfoDto == null)
            {
                throw new ArgumentNullException("slidingGraphInfoDto");
            }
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
    }
}
