/*
 * Backs the G-code editor's basic-properties page. The constructor collects devices accepted by
 * VariableTagManager.IsCodesys into Registers and loads the window list. It then repairs the
 * model's stored selections so each refers to an existing device or window. Missing window ids
 * fall back to a window whose text contains a given number, or else to the first window. The four
 * address fields also receive an ignore list. CreateOpenWindows and CreateSaveWindows add a basic
 * window, refresh the list and select the new window for one of the two roles.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Csla;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Switch.WindowOperSwitchAction;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Components.Parts.GCodeEditorPart
{
  public class GCodeEditorNormalViewModel : ScreenBase<GCodeEditorNormalInfo>
  {
    /// <summary>
    /// Maps device id to device name; these are the choices for the model's TargetPLCId.
    /// </summary>
    ObservableDictionary<Guid, string> _registers = new ObservableDictionary<Guid, string>();

    public ObservableDictionary<Guid, string> Registers
    {
      get { return _registers; }
      // Raises a change notification only when a different instance is assigned; the constructor
      // adds to the existing dictionary instead of replacing it.
      private set
      {
        if (Equals(value, _registers))
        {
          return;
        }

        _registers = value;
        NotifyOfPropertyChange(() => Registers);
      }
    }
    public WindowsNumberCollection WindowsNumberCollection { get; set; }

    protected override object CreateView()
    {
      return new GCodeEditorNormalView();
    }

    public GCodeEditorNormalViewModel(GCodeEditorNormalInfo gCodeEditorNormalInfo)
    {
      DisplayName = StringParser.Parse("${res:FenviDor.HMI.Window.BasicProperties}");
      Model = gCodeEditorNormalInfo;

      // Fetched once and used both for the address fields' ignore lists and for the device-id
      // checks at the end of the constructor.
      var ignoreids= AddressHelper.NeedIgnoredDevice();
      var proj = HmiServices.ProjectService.CurrentProject.Services;
      var v = proj.DeviceService.Devices;
      foreach (var item in proj.DeviceService.GetDeviceItemsForAddress())
      {
        if (VariableTagManager.Instance.IsCodesys(item.Id.Value))
        {
          Registers.Add(item.Id.Value, item.Name);
        }
      }


      // Loaded before the window-id checks below, which test stored ids against it. The
      // auto-property raises no notification of its own, so it is raised explicitly.
      WindowsNumberCollection = WindowsNumberCollection.Fetch();
      NotifyOfPropertyChange(() => WindowsNumberCollection);
      // An empty TargetPLCId takes the first register, if there is one. A non-empty id that is not
      // in Registers is reset to Empty rather than replaced, so it has no default until the next
      // pass.
      if (Model.TargetPLCId == Guid.Empty)
      {
        if (Registers.Count > 0)
        {
          Model.TargetPLCId = Registers.FirstOrDefault().Key;
        }
      }
      else
      {
        if (!Registers.ContainsKey(Model.TargetPLCId))
        {
          Model.TargetPLCId = Guid.Empty;
        }
      }

      // With no windows at all, the three window ids are left untouched.
      if (WindowsNumberCollection.Count > 0)
      {
        var windows = WindowsNumberCollection;
        if (Model.OpenWindowsID == Guid.Empty || !windows.ContainsKey(Model.OpenWindowsID))
        {
          // A stored id that is Empty or not in the list is replaced. The first entry whose text
          // contains these digits is preferred, else the first window.
          var pair = windows.ToList().FirstOrDefault(x => x.Value.Contains("29027"));
          if (pair != null)
          {
            Model.OpenWindowsID = pair.Key;
          }
          else
          {
            Model.OpenWindowsID = WindowsNumberCollection.FirstOrDefault().Key;
          }

        }
        // Same repair for the save window, preferring text containing its own digits.
        if (Model.SaveWindowsID == Guid.Empty || !windows.ContainsKey(Model.SaveWindowsID))
        {
          var pair = windows.ToList().FirstOrDefault(x => x.Value.Contains("29025"));
          if (pair != null)
          {
            Model.SaveWindowsID = pair.Key;
          }
          else
          {
            Model.SaveWindowsID = WindowsNumberCollection.FirstOrDefault().Key;
          }
        }
        // Same repair for the tips-save window with its own digits.
        if (Model.TipsSaveWindowsID == Guid.Empty || !windows.ContainsKey(Model.TipsSaveWindowsID))
        {
          var pair = windows.ToList().FirstOrDefault(x => x.Value.Contains("40005"));
          if (pair != null)
          {
            Model.TipsSaveWindowsID = pair.Key;
          }
          else
          {
            Model.TipsSaveWindowsID = WindowsNumberCollection.FirstOrDefault().Key;
          }
        }
      }

      // All four address fields get the same ignore list.
      Model.PathRegisterAddress.IgnoredDeviceIdLists = ignoreids;
      Model.FileOperationAddress.IgnoredDeviceIdLists = ignoreids;
      Model.TextNameAddress.IgnoredDeviceIdLists = ignoreids;
      Model.RowColumnAddress.IgnoredDeviceIdLists = ignoreids;

      // An address already bound to an ignored device is unbound by setting DeviceId to Empty. The
      // path register address is also unbound when IsRecipeDevice is true.
      if (ignoreids.Contains(Model.PathRegisterAddress.DeviceId) || Model.PathRegisterAddress.IsRecipeDevice)
        Model.PathRegisterAddress.DeviceId = Guid.Empty;
      if (ignoreids.Contains(Model.FileOperationAddress.DeviceId))
        Model.FileOperationAddress.DeviceId = Guid.Empty;
      if (ignoreids.Contains(Model.TextNameAddress.DeviceId))
        Model.TextNameAddress.DeviceId = Guid.Empty;
      if (ignoreids.Contains(Model.RowColumnAddress.DeviceId))
        Model.RowColumnAddress.DeviceId = Guid.Empty; 

    }
     
    /// <summary>
    /// Selects a newly created basic window as the open window. The save id is captured first, set
    /// to a fresh Guid, then restored. After the list refresh, SaveWindowsID is therefore assigned
    /// a different value and then its old one, instead of an equal value.
    /// </summary>
    public void CreateOpenWindows()
    {
      var currentSelelctDraw = Model.SaveWindowsID;
      var id = HmiServices.ProjectService.CurrentProject?.Services.WindowService.CreateBasicWindow();
      // Guid.Empty means no window was made, and nothing changes.
      if (id != Guid.Empty)
      {
        WindowsNumberCollection = WindowsNumberCollection.Fetch();
        NotifyOfPropertyChange(() => WindowsNumberCollection);
        Model.OpenWindowsID = (Guid)id;
        Model.SaveWindowsID = Guid.NewGuid(); ;
        Model.SaveWindowsID = currentSelelctDraw;
      }
    }
    /// <summary>
    /// Mirror of CreateOpenWindows: the new window becomes the save window, and the open id goes
    /// through the same assign-new-then-restore round trip.
    /// </summary>
    public void CreateSaveWindows()
    {
      var currentSelelctDraw = Model.OpenWindowsID;
      var id = HmiServices.ProjectService.CurrentProject?.Services.WindowService.CreateBasicWindow();
      if (id != Guid.Empty)
      {
        WindowsNumberCollection = WindowsNumberCollection.Fetch();
        NotifyOfPropertyChange(() => WindowsNumberCollection);
        Model.SaveWindowsID = (Guid)id;
        Model.OpenWindowsID = Guid.NewGuid(); ;
        Model.OpenWindowsID = currentSelelctDraw;
      }
    }

    /// <summary>
    /// Consumes one frame from the context. Every path returns an already-completed task.
    /// </summary>
    public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
    {
      var frame = locatingContext.Dequeue<IdentityLocationFrame>();
      if (frame==GCodeEditorLocationTable.TargetPLCValue)
      {
        return locatingContext.HasFrame ? TaskExtensions.FromResult() : TaskExtensions.FromResult();
      }
      return TaskExtensions.FromResult();
    }
  }
}
