using System.Collections.ObjectModel;

namespace FenviDor.HMI.Controls.DataSource
{
    /// <summary>
    /// The horizontal scalings a font offers, in percent of its normal width: the steps the font
    /// library's stretch converter knows (017's FontStyleNameToFontStretchConverter), 100 the normal.
    /// </summary>
    public class HorizontalScalingCollection : ReadOnlyCollection<int>
    {
        private HorizontalScalingCollection() : base(new[] { 25, 50, 75, 90, 100, 110, 125, 150, 200 })
        {
        }

        public static HorizontalScalingCollection Fetch()
        {
            return new HorizontalScalingCollection();
        }
    }
}
