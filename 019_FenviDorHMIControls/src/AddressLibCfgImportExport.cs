/*
 * Exports an address label collection to a .cfg file the user picks, and imports such a file back
 * into a label list. Export turns each label into a library entry, adds copies of the current
 * project's device descriptions and saves the whole library. Import loads that library, maps each
 * label's device onto a matching device of the current project, asks whether existing names should
 * be overridden, and merges the accepted labels into a copy of the caller's list. Both directions
 * show progress in a wait dialog and end with a summary message box.
 */
namespace FenviDor.HMI.Controls
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using FenviDor.Asynchronous;
  using Caliburn.Micro;
  using FenviDor.Hmi.AddressLabel;
  using FenviDor.Hmi.Common;
  using FenviDor.Hmi.Device;
  using FenviDor.Hmi.Device.Configuration;
  using FenviDor.HMIWizard;
  using FenviDor.Hmi.Models;
  using FenviDor.Models.HMI;
  using FenviDor.View;
  using Microsoft.Win32;

  using AddressLabelInfo = FenviDor.Models.HMI.AddressLabelInfo;
  using FenviDor.Hmi.Services;
  using FenviDor.Utility;
  using FenviDor.Services.Fs;
  using Torvoto.Presentation.Services;

  /// <summary>
  /// Works on the project open in HmiServices.ProjectService; with no project open, exported files
  /// carry no devices and an import accepts no labels.
  /// </summary>
  public class AddressLibCfgImportExport : IAddressLibImportExport
  {
    #region Methods

    public void Export(IEnumerable<IAddressLabel> addressLabels)
    {
      var fileName = FilePathHelper.GetDefaultExportPath("_TagLib_", ".cfg");
      var saveDialog = FileDialogHelper.SaveFileDialog(fileName, "*.cfg", "cfg files|*.cfg", false);
      saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
      // A cancelled dialog or an empty file name ends the export before anything is written.
      if (saveDialog.ShowDialog() != true || string.IsNullOrEmpty(saveDialog.FileName))
        return;
      // Looks for a .cfg file with the same full path, ignoring case, in the chosen folder; if one
      // exists the user must confirm overwriting or the export stops.
      if (new FileInfo(saveDialog.FileName).Directory?.GetFiles("*.cfg", SearchOption.TopDirectoryOnly).Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)) == true)
      {
        if (
          !FenviDor.Services.Fs.MessageService.AskQuestion(
            "${res:FileFolder_FileExsit}".Parse(),
            "${res:FenviDor.HMI.AudioConfigView_Tip}".Parse()))
          return;
      }

      int nSuccess, nFailed;
      // Labels that fail to convert are counted but not written, so the file can hold fewer labels
      // than were passed.
      var info = CreateAddressLabelInfo(addressLabels, out nSuccess, out nFailed);

      SaveToCfgFile(saveDialog, info);
      var excuteInfos = new List<string>
        {
          "${res:AddressLabelLib_ExportSuccessCount}".Parse().FormatWith(nSuccess)
        };
      // The ignored-count line is added only when a label failed; e.g. 10 labels with 2 failures
      // give one line for 8 exported and one for 2 ignored.
      if (nFailed > 0)
        excuteInfos.Add("${res:AddressLabelLib_ExportIgnoreCount}".Parse().FormatWith(nFailed));

      var dialog = IoC.Get<IWindowManager>();
      var ddd = new AddressLableMessageBoxViewModel(excuteInfos, saveDialog.FileName, true);
      dialog.ShowDialog(ddd, settings: WindowManagerSettings.DefaultShowDialogSettings);
    }

    private AddressLabelLibraryInfo CreateAddressLabelInfo(IEnumerable<IAddressLabel> addressLabels, out int nSuccessed, out int nFailed)
    {
      nSuccessed = 0;
      nFailed = 0;
      var addressLabelInfo = new AddressLabelLibraryInfo();

      using (IProgressMonitor monitor = AsynchronousWaitDialog.ShowWaitDialog("${res:Exporting}".Parse(), false))
      using (var monitorChild = monitor.CreateSubTask())
      {
        // Materializes the input once so its length can drive the progress fraction without
        // enumerating it twice.
        var enumerable = addressLabels as IAddressLabel[] ?? addressLabels.ToArray();
        for (int i = 0; i < enumerable.Length; i++)
        {
          // An exception while converting one label marks only that label as failed, and the loop
          // goes on with the next.
          try
          {
            addressLabelInfo.AddressLabels.Add(AddressLabelInfo.FetchAsChild(enumerable[i]));
            nSuccessed++;
          }
          catch (Exception)
          {
            nFailed++;
          }
          // With 4 labels the sub task reports 0.25, 0.5, 0.75 and 1.0; an empty input never
          // enters the loop, so nothing is divided by zero.
          monitorChild.Progress = (i + 1) / (double)enumerable.Length;
        }
      }

      return addressLabelInfo;
    }

    private void SaveToCfgFile(SaveFileDialog saveDialog, AddressLabelLibraryInfo info)
    {
      // Device descriptions are stored beside the labels because import looks up each label's
      // device in this list; a file written with no open project has none, and all its labels
      // later fail to import.
      if (HmiServices.ProjectService.CurrentProject != null)
      {
        foreach (
          var deviceCoreInfo in HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos())
        {
          info.DeviceCoreInfos.Add(new DeviceCoreInfo(deviceCoreInfo));
        }
      }

      info.SaveToFile(saveDialog.FileName);
    }

    public IEnumerable<IAddressLabel> Import(IEnumerable<IAddressLabel> source)
    {
      var openDialog = FileDialogHelper.OpenFileDialog("*.cfg", "cfg files|*.cfg");
      if (openDialog.ShowDialog() != true || string.IsNullOrEmpty(openDialog.FileName) || !File.Exists(openDialog.FileName))
        return null;
      // Works on a copy of the source list, so the caller's collection is left as it is; the
      // result is that copy with the imported labels merged in, or null.
      return LoadFromFile(openDialog.FileName, source.ToList());
    }

    private IEnumerable<IAddressLabel> LoadFromFile(string filePath, List<IAddressLabel> source)
    {
      try
      {
        var dto = DataContractSerializerHelper.LoadDto<AddressLabelLibraryInfoDto>(filePath);

        List<AddressLabelInfoDto> failedList = new List<AddressLabelInfoDto>();
        List<AddressLabelInfoDto> successedList = new List<AddressLabelInfoDto>();

        var dismissCount = 0;
        var overrideCount = 0;

        // Fills both lists and counts skipped and accepted labels; the return value is the user's
        // answer to the override prompt, or Unknow when no prompt was shown.
        var result = CategoryFailedAndSuccessedList(dto, failedList, successedList, source, ref dismissCount, ref overrideCount);

        // Cancel discards everything, even though the labels have already been sorted.
        if (result == EnumAddressLableMsgBoxResult.Cancel)
          return null;

        AddAddressLabelsFromSuccessList(successedList, source);

        // overrideCount and successedList grow together, so with no accepted label the count is 0;
        // otherwise it is the file's label count minus failures, e.g. 10 labels with 2 failed
        // report 8.
        var successCount = overrideCount > 0
                             ? dto.AddressLabels.Count - failedList.Count
                             : successedList.Count;

        // Distinct drops repeated lines, such as the same add-device hint produced by several
        // failed labels of one device.
        var messages = GetImportReportMessage(successCount, dismissCount, failedList, dto.DeviceCoreInfos).Distinct().ToList();
        var dialog = IoC.Get<IWindowManager>();
        var model = new AddressLableMessageBoxViewModel(messages);
        dialog.ShowDialog(model, settings: WindowManagerSettings.DefaultShowDialogSettings);

        // Null tells the caller that no label was imported.
        return successCount == 0 ? null : source;
      }
      catch (FileFormatException)
      {
        Torvoto.Presentation.Services.MessageService.Show("${res:FileFormatException}".Parse(), "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
        return null;
      }
      catch (InvalidDataException ex)
      {
        // Only this case shows the exception's own text; every other failure, including an unknown
        // device type raised while building the report, shows the generic file-format message.
        Torvoto.Presentation.Services.MessageService.Show(ex.Message, "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
        return null;
      }
      catch (Exception)
      {
        Torvoto.Presentation.Services.MessageService.Show("${res:FileFormatException}".Parse(), "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
        return null;
      }
    }

    private EnumAddressLableMsgBoxResult CategoryFailedAndSuccessedList(
      AddressLabelLibraryInfoDto dto,
      ICollection<AddressLabelInfoDto> failedList,
      List<AddressLabelInfoDto> successedList,
      List<IAddressLabel> source,
      ref int dismissCount, ref int overrideCount)
    {
      if (HmiServices.ProjectService.CurrentProject == null)
        return EnumAddressLableMsgBoxResult.Unknow;
      var deviceCoreInfos = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos().ToList();
      List<AddressLabelInfoDto> resLabels;

      // The override prompt comes before any label is checked against devices, so it can list
      // names whose labels later fail.
      var result = IsShowOverrideMsgBox(source, dto.AddressLabels, out resLabels);

      foreach (var item in dto.AddressLabels)
      {
        // The label's DeviceId refers to the Id of a device entry saved in the same file, not to a
        // project device.
        var lastCoreInfo = dto.DeviceCoreInfos.FirstOrDefault(t => t.Id == item.AddressInfo.DeviceId);

        if (lastCoreInfo == null)
        {
          failedList.Add(item);
          continue;
        }
        // A project device matches when both its DeviceId and its type equal those saved in the
        // file; the first match is used.
        var targetCoreInfo = deviceCoreInfos.Where(t => t.DeviceId == lastCoreInfo.DeviceId).FirstOrDefault(t => t.DeviceType == lastCoreInfo.DeviceType.FromDto());

        // Recipe (MsSql) devices are never mapped, so their labels always fail.
        if (targetCoreInfo != null && lastCoreInfo.DeviceType != DeviceTypeDto.MsSql)
        {
          // Points the label at the project device's Id and gives label and address fresh Guids;
          // this happens even to labels that are then skipped.
          item.AddressInfo.DeviceId = targetCoreInfo.Id;
          item.Id = Guid.NewGuid();
          item.AddressInfo.Id = Guid.NewGuid();
          // With Skip, only labels whose names are not yet in the source list go on; e.g. file
          // names A and B with B existing import A and count B as dismissed. Any other answer
          // accepts every mapped label.
          if (result == EnumAddressLableMsgBoxResult.Skip)
          {
            if (!resLabels.Any(t => t.Name.Equals(item.Name)))
            {
              dismissCount++;
              continue;
            }
          }
          overrideCount++;
          successedList.Add(item);
        }
        else
        {
          failedList.Add(item);
        }
      }
      return result;
    }

    /// <summary>
    /// Splits the file's labels by whether their name, compared case-sensitively, already exists in
    /// the source list; new ones go to resLabels. When at least one name exists, a dialog lists
    /// those names with an override question and its Result is returned; otherwise Unknow is
    /// returned without a prompt.
    /// </summary>
    private EnumAddressLableMsgBoxResult IsShowOverrideMsgBox(List<IAddressLabel> srcLabels, List<AddressLabelInfoDto> tagLabels,
      out List<AddressLabelInfoDto> resLabels)
    {
      resLabels = new List<AddressLabelInfoDto>();
      var existedTags = new List<string>();

      using (IProgressMonitor monitor = AsynchronousWaitDialog.ShowWaitDialog("${res:HmiConfig_TextLibChecking}".Parse(), false))
      using (var monitorChild = monitor.CreateSubTask())
      {
        var tagLength = tagLabels.Count();
        for (int i = 0; i < tagLength; i++)
        {
          if (srcLabels.Any(t => t.Name.Equals(tagLabels[i].Name)))
          {
            existedTags.Add(tagLabels[i].Name);
          }
          else
          {
            resLabels.Add(tagLabels[i]);
          }
          monitorChild.Progress = (i + 1) / (double)tagLength;
        }
      }

      if (existedTags.Count > 0)
      {
        List<string> messages = GetImportReportMessage(existedTags);
        var dialog = IoC.Get<IWindowManager>();
        var messageVideoModel = new AddressLableMessageBoxViewModel(messages, true);
        dialog.ShowDialog(messageVideoModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
        return messageVideoModel.Result;
      }
      return EnumAddressLableMsgBoxResult.Unknow;
    }

    /// <summary>
    /// Builds one line per conflicting name, followed by the override question.
    /// </summary>
    private List<string> GetImportReportMessage(IEnumerable<string> nameList)
    {
      var messages = new List<string>();
      foreach (var name in nameList)
      {
        messages.Add("${res:AddressLabelLib_ImportTagName}".Parse().FormatWith(name));
      }
      messages.Add("${res:AddressLabelLib_ImportIsOverride}".Parse());
      return messages;
    }

    /// <summary>
    /// The first entry joins the ignored, successful and failed counts into one string; each failed
    /// label whose device is known then adds a hint.
    /// </summary>
    private List<string> GetImportReportMessage(int successedCount, int ignoreCount, ICollection<AddressLabelInfoDto> failedList,
                                                IEnumerable<DeviceCoreInfoDto> dtos)
    {
      var messages = new List<string>();

      string message = "${res:AddressLabel_Import_IgnoreCount}".Parse().FormatWith(ignoreCount) +
                       "${res:AddressLabel_Import_SuccessItems}".Parse().FormatWith(successedCount) +
                       "${res:AddressLabel_Import_FailedItems}".Parse().FormatWith(failedList.Count);
      messages.Add(message);

      foreach (var failed in failedList)
      {
        // A failed label whose device Id is not among the file's devices has no device to name.
        var dtoone = dtos.FirstOrDefault(t => t.Id == failed.AddressInfo.DeviceId);
        if (dtoone == null)
        {
          continue;
        }

        // For a recipe device the entry appends the recipe note to the previous message text; for
        // other types it asks to add the device, naming its type and name.
        message = dtoone.DeviceType == DeviceTypeDto.MsSql ? message + "${res:AddressLabel_Import_RecipeDevice}".Parse()
                    : "${res:AddressLabel_Import_AddDevice}".Parse().FormatWith(GetDeviceTypeNameByDeviceType(dtoone.DeviceType.FromDto()), dtoone.Name);
        messages.Add(message);
      }
      return messages;
    }

    private void AddAddressLabelsFromSuccessList(IEnumerable<AddressLabelInfoDto> successedList, List<IAddressLabel> source)
    {
      using (IProgressMonitor monitor = AsynchronousWaitDialog.ShowWaitDialog("${res:HmiConfig_TextLibImporting}".Parse(), false))
      using (var monitorChild2 = monitor.CreateSubTask())
      {
        AddressLabelInfoDto[] labelItems = successedList as AddressLabelInfoDto[] ?? successedList.ToArray();
        for (int i = 0; i < labelItems.Length; i++)
        {
          var info = AddressLabelInfo.FetchAsChild(labelItems[i]);
          // Removes the first label with the same name and appends the new one, so an overridden
          // label moves to the end of the list.
          var addressLabel = source.Find(o => o.Name.Equals(labelItems[i].Name));
          if (addressLabel != null)
            source.Remove(addressLabel);
          source.Add(info);
          monitorChild2.Progress = (i + 1) / (double)labelItems.Length;
        }
      }
    }

    /// <summary>
    /// Returns a localized display name for a device type; a type not listed throws
    /// InvalidCastException, which the import's general catch turns into the file-format message.
    /// </summary>
    private string GetDeviceTypeNameByDeviceType(DeviceType deviceType)
    {
      switch (deviceType)
      {
        case DeviceType.Com:
          return "${res:DeviceType_COM}".Parse();
        case DeviceType.Ethernet:
          return "${res:DeviceType_EthernetHMI}".Parse();
        case DeviceType.EthernetPlc:
          return "${res:DeviceType_EthernetPLC}".Parse();
        case DeviceType.EthernetService:
          return "${res:DeviceType_EthernetService}".Parse();
        case DeviceType.Internet:
          return "${res:DeviceType_InternetPLC}".Parse();
        case DeviceType.MsSql:
          return "${res:DeviceType_Recipe}".Parse();
        case DeviceType.Local:
          return "${res:DeviceType_Local}".Parse();
        case DeviceType.Printer:
          return "${res:DeviceType_Printer}".Parse();
        case DeviceType.Keyboard:
          return "${res:DeviceType_Keyboard}".Parse();
        default:
          throw new InvalidCastException("unknown type:" + deviceType.GetType() + "." + deviceType);
      }
    }
    #endregion
  }
}
