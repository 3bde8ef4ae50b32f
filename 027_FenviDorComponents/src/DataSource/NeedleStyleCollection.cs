/*
 * Builds the needle-style choices offered for a meter, filled once in the constructor in style
 * order 1 to 8. Each entry carries an image resource path, a sample bitmap that Meter renders for
 * that style, and a caption made of the localized title and the style number. Being an
 * ObservableCollection, it notifies bound views of any later change.
 */
using System.Collections.ObjectModel;
using FenviDor.Components.Parts.MeterPart;
using ICSharpCode.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.MeterPart;

namespace FenviDor.Components.DataSource
{
    public class NeedleStyleCollection : ObservableCollection<NeedleStyleInfo>
    {
        public NeedleStyleCollection()
        {
            // The title is resolved once and reused for all eight captions.
            string title = StringParser.Parse("${res:表针}");

            // The style passed to GetMeterSampleBitmapSource must match the image path and the
            // caption number on the same line. For example, entry 3 uses NeedleStyle3,
            // NeedStyle_3.PNG and the title followed by "3".
            this.Add(new NeedleStyleInfo {Source = @"/FenviDor;component/Images/NeedStyle_1.PNG", BitmapSource = Meter.GetMeterSampleBitmapSource((int)NeedleStyle.NeedleStyle1), Statement = title + "1"});
            this.Add(new NeedleStyleInfo{Source = @"/FenviDor;component/Images/NeedStyle_2.PNG", BitmapSource = Meter.GetMeterSampleBitmapSource((int)NeedleStyle.NeedleStyle2), Statement = title + "2"});
            this.Add(new NeedleStyleInfo { Source = @"/FenviDor;component/Images/NeedStyle_3.PNG", BitmapSource = Meter.GetMeterSampleBitmapSource((int)NeedleStyle.NeedleStyle3), Statement = title + "3" });
            this.Add(new NeedleStyleInfo { Source = @"/FenviDor;component/Images/NeedStyle_4.PNG", BitmapSource = Meter.GetMeterSampleBitmapSource((int)NeedleStyle.NeedleStyle4), Statement = title + "4" });
            this.Add(new NeedleStyleInfo { Source = @"/FenviDor;component/Images/NeedStyle_5.PNG", BitmapSource = Meter.GetMeterSampleBitmapSource((int)NeedleStyle.NeedleStyle5), Statement = title + "5" });
            this.Add(new NeedleStyleInfo { Source = @"/FenviDor;component/Images/NeedStyle_6.PNG", BitmapSource = Meter.GetMeterSampleBitmapSource((int)NeedleStyle.NeedleStyle6), Statement = title + "6" });
            this.Add(new NeedleStyleInfo { Source = @"/FenviDor;component/Images/NeedStyle_7.PNG", BitmapSource = Meter.GetMeterSampleBitmapSource((int)NeedleStyle.NeedleStyle7), Statement = title + "7" });
            this.Add(new NeedleStyleInfo { Source = @"/FenviDor;component/Images/NeedStyle_8.PNG", BitmapSource = Meter.GetMeterSampleBitmapSource((int)NeedleStyle.NeedleStyle8), Statement = title + "8" });
        }
    }
}
