/*
 * Dialog view model for grid settings: it creates a GridSettingView as its view, and on OK it runs
 * the base OK handling before saving the edited Csla model.
 */
using Csla;
using FenviDor.View;

namespace FenviDor.GraphicsDesigner.Settings.Grid
{
  public class GridSettingViewModel : DialogScreenBase<GridSettingInfo>
  {
    protected override object CreateView() => (object) new GridSettingView();

    public override void OK()
    {
      base.OK();
      ((BusinessBase<GridSettingInfo>) this.Model).Save();
    }
  }
}
