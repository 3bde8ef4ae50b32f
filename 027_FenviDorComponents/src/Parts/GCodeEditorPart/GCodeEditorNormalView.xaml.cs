/*
 * Code-behind for the G-code editor's basic-properties control, which answers locating requests by
 * mapping entries of the G-code editor location table to named controls in its XAML.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.GCodeEditorPart
{
  /// <summary>
  /// GCodeEditorNormalView.xaml 的交互逻辑
  /// </summary>
  public partial class GCodeEditorNormalView : UserControl,ILocator
  {

    public GCodeEditorNormalView()
    {
      InitializeComponent();
    }

    void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {

    }

    /// <summary>
    /// Delegates to LocatingHelper.LocateOnViewLoaded with this control and a factory for the
    /// frame-to-element map. Because the map is passed as a lambda, the dictionary is built only
    /// when the helper invokes it, not when Locate is called. Each location-table entry that should
    /// be locatable in this view needs a pair here naming its control; a frame with no entry has no
    /// element to resolve to.
    /// </summary>
    public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
    {
      return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
      new System.Collections.Generic.Dictionary<IdentityLocationFrame, System.Windows.FrameworkElement>()
      {
        {Hmi.Models.Components.Parts.GCodeEditor.GCodeEditorLocationTable.TargetPLCValue,Cb_TatgetPLC},
        {Hmi.Models.Components.Parts.GCodeEditor.GCodeEditorLocationTable.PathRegisterAddress,StarPositionAddress},
         {Hmi.Models.Components.Parts.GCodeEditor.GCodeEditorLocationTable.FileOperationAddress,SA_FileOperationAddress},
         {Hmi.Models.Components.Parts.GCodeEditor.GCodeEditorLocationTable.FileDownloadAddress,SA_FileDownloadAddress},

        {Hmi.Models.Components.Parts.GCodeEditor.GCodeEditorLocationTable.TextNameAddress,SA_TextNameAddress},

        {Hmi.Models.Components.Parts.GCodeEditor.GCodeEditorLocationTable.RowColumnAddress,SA_RowColumnAddress},
          {Hmi.Models.Components.Parts.GCodeEditor.GCodeEditorLocationTable.FileWindowOpen,WindowComb},
            {Hmi.Models.Components.Parts.GCodeEditor.GCodeEditorLocationTable.FileWindowSave,Cb_WindowSave}
      });

    }
  }
}
