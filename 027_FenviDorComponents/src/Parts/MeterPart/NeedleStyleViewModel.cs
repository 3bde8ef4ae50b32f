/*
 * A dialog screen that edits the given business object against a new NeedleStyleCollection, shown
 * through NeedleStyleView. MeterScaleAndMarkViewModel.NeedleStyle passes its own
 * MeterScaleAndMarkInfo here.
 */
using Csla.Core;
using FenviDor.Components.DataSource;
using FenviDor.View;
using ICSharpCode.Core;
using Caliburn.Micro;

namespace FenviDor.Components.Parts.MeterPart
{
    public class NeedleStyleViewModel : DialogScreenBase<IBusinessObject>
    {
        public NeedleStyleViewModel(IBusinessObject model)
        {
            DisplayName = StringParser.Parse("${res:表针样式}");
            NeedleStyleCollection = new NeedleStyleCollection();
            Model = model;
        }

        public NeedleStyleCollection NeedleStyleCollection { get; set; }

        protected override object CreateView()
        {
            return new NeedleStyleView();
        }
        public string HelpContextKey
        {
            get { return "GaugeNeedleStyle"; }
        }
      
    }
}
