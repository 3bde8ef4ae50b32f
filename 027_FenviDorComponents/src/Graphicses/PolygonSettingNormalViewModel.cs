/*
 * Backs the general tab of the polygon settings, wrapping a PolygonNormalInfo as Model, keeping
 * the parent viewmodel, and supplying its view and help key.
 */
using FenviDor.Services.Fs;
using FenviDor.Models.HMI;
using FenviDor.View;
using Csla.Core;
using System.ComponentModel;
using FenviDor.GraphicsDesign;

namespace FenviDor.Components.Graphicses
{
    public class PolygonSettingNormalViewModel : ScreenBase<PolygonNormalInfo>
    {
        public PolygonSettingViewModel MainVM { get; private set; }

        public PolygonSettingNormalViewModel(PolygonNormalInfo info, PolygonSettingViewModel mainViewModel)
        {
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Polygon.GeneralProperty}");
            Model = info;
            MainVM = mainViewModel;
        }

        protected override object CreateView()
        {
            return new PolygonSettingNormalView();
        }

        public string HelpContextKey
        {
            get { return "Polygon"; }
        }
    }
}
