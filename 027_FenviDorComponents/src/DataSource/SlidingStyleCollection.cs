/*
 * Pre-fills an observable collection with four sliding styles, each pairing an image in the
 * FenviDor assembly with a numbered label.
 */
using System.Collections.ObjectModel;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
    public class SlidingStyleCollection : ObservableCollection<Parts.SlidingPart.SlidingStyleInfo>
    {
        public SlidingStyleCollection()
        {
            var style = StringParser.Parse("${res:风格}");
            // Source is a pack-style resource path; the label is the resource text for 风格 followed
            // by the style number, 1 to 4.
            Add(new Parts.SlidingPart.SlidingStyleInfo { Source = @"/FenviDor;component/Images/SlidingStyle_1.PNG", Statement = style + "1" });
            Add(new Parts.SlidingPart.SlidingStyleInfo { Source = @"/FenviDor;component/Images/SlidingStyle_2.PNG", Statement = style + "2" });
            Add(new Parts.SlidingPart.SlidingStyleInfo { Source = @"/FenviDor;component/Images/SlidingStyle_3.PNG", Statement = style + "3" });
            Add(new Parts.SlidingPart.SlidingStyleInfo { Source = @"/FenviDor;component/Images/SlidingStyle_4.PNG", Statement = style + "4" });
        }
    }
}
