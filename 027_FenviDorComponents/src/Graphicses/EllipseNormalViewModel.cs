/*
 * Backs the general-properties tab of the ellipse settings, exposing an EllipseNormalInfo as Model
 * and keeping a link to the parent EllipseViewModel. While the view is open, it watches the fill
 * and border-style objects so that switching one of them off switches the other on. The handlers
 * are attached in OnViewOpened and detached in OnViewClosed, so the two objects are not observed
 * after the view closes.
 */
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.GraphicsDesign;

using Csla.Core;
using System.ComponentModel;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// Viewmodel of EllipseNormal
    /// </summary>
    public class EllipseNormalViewModel : ScreenBase<EllipseNormalInfo>
    {
        public EllipseViewModel MainVM { get; private set; }

        public EllipseNormalViewModel(EllipseNormalInfo info, EllipseViewModel mainViewModel)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Ellipse.GeneralProperty}");

            Model = info;
            MainVM = mainViewModel;
        }

        protected override object CreateView()
        {
            return new EllipseNormalView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            this.Model.Fill.PropertyChanged += Fill_PropertyChanged;
            this.Model.BorderStyle.PropertyChanged += BorderStyle_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            this.Model.Fill.PropertyChanged -= Fill_PropertyChanged;
            this.Model.BorderStyle.PropertyChanged -= BorderStyle_PropertyChanged;
            
        }

        private void BorderStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Setting the other flag to true raises that object's handler, but its check then
            // fails because the new value is true, so the two handlers do not call each other back
            // and forth.
            if (e.PropertyName == GraphicsDashStyle.IsLineUsedProperty.Name && !this.Model.BorderStyle.IsLineUsed)
            {
                this.Model.Fill.UseFill = true;
            }
        }

        private void Fill_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GraphicsFill.UseFillProperty.Name && !this.Model.Fill.UseFill)
            {
                this.Model.BorderStyle.IsLineUsed = true;
            }
        }

        public string HelpContextKey
        {
            get { return "Ellipse"; }
        }
    }
}
