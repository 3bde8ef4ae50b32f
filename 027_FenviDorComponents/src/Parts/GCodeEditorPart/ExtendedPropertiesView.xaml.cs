/*
 * Pairs a WPF user control with a screen view model for the extended G-code properties: the view
 * model takes the info object as its Model, sets a display name parsed from a resource key, and
 * builds the control when CreateView is called.
 */
using FenviDor.View;

namespace FenviDor.Components.Parts.GCodeEditorPart
{
  /// <summary>
  /// ExtendedPropertiesView.xaml 的交互逻辑
  /// </summary>
  public partial class ExtendedPropertiesView : System.Windows.Controls.UserControl
  {
    public ExtendedPropertiesView()
    {
      InitializeComponent();
    }
  }
  public class ExtendedPropertiesViewModel : ScreenBase<Components.Parts.GCodeEditor.ExtendedPropertiesInfo>
  {
    public ExtendedPropertiesViewModel(GCodeEditor.ExtendedPropertiesInfo extendedProperties)
    {
      DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.G.code.Extended.Properties}");
      Model = extendedProperties;
    }

    protected override object CreateView()
    {
      return new ExtendedPropertiesView();
    }

  }
}
