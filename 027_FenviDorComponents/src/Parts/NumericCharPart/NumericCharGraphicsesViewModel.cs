/*
 * Holds NumericCharGraphicsesPropertyInfo as Model for the graphics panel and returns a new
 * NumericCharGraphicsesView whenever CreateView is called.
 */
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.View;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.NumericCharPart
{
    public class NumericCharGraphicsesViewModel : ScreenBase<NumericCharGraphicsesPropertyInfo>
    {
        public NumericCharGraphicsesViewModel(NumericCharGraphicsesPropertyInfo info)
        {
            this.Model = info;
             // The panel title is a literal string, not a resource key resolved through
             // StringParser.
             this.DisplayName = "图形";
        }

        protected override object CreateView()
        {
            return new NumericCharGraphicsesView();
        }

       
   
    }
}
