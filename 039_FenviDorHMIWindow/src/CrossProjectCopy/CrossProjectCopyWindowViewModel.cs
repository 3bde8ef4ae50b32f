/*
 * Runs a dialog that copies content from another project file into the project that is open now.
 * Browse picks the source file, the check boxes and window-number fields pick what to copy, and
 * CanOK is re-raised on each relevant change so the OK command stays in step. OK first calls
 * Validate, then builds a CrossProjectCopyHelper rooted at the source project's folder and runs
 * formula data, basic windows and common windows in that order under a wait dialog. If the
 * basic-window step did not fail, it reports the result, saves, closes and reopens the current
 * project, and closes the dialog.
 */
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using Microsoft.Win32;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using StringParser = ICSharpCode.Core.StringParser;
using FsStringParser = FenviDor.Services.Fs.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.Window.CrossProjectCopy
{
    /// <summary>
    /// Screen model whose boolean and numeric properties are bound to the view; each setter returns
    /// early on an unchanged value, so no change notification is raised then.
    /// </summary>
    public class CrossProjectCopyWindowViewModel : ScreenBase<object>
    {
        /// <summary>
        /// Created anew on every OK from the source project's folder and null before the first OK.
        /// </summary>
        private CrossProjectCopyHelper copyHelper;

        public CrossProjectCopyWindowViewModel()
        {
            // The window caption comes from a resource string, not a literal.
            DisplayName = StringParser.Parse("${res:WindowNode_CopyeWindow}");
        }

        protected override object CreateView()
        {
            return new CrossProjectCopyWindowView();
        }

        private string sourceProjectFileName;
        /// <summary>
        /// 文件名
        /// </summary>
        public string SourceProjectFileName
        {
            get { return sourceProjectFileName; }

            set
            {
                // Besides its own name, the setter re-raises CanOK, because OK is only enabled
                // once a non-blank path is set.
                if (value.Equals(sourceProjectFileName))
                {
                    return;
                }
                sourceProjectFileName = value;
                NotifyOfPropertyChange("SourceProjectFileName");
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        private bool chkCopyBasicWindow;
        /// <summary>
        /// 基本画面
        /// </summary>
        public bool ChkCopyBasicWindow
        {
            get { return chkCopyBasicWindow; }

            set
            {
                if (value.Equals(chkCopyBasicWindow))
                {
                    return;
                }
                chkCopyBasicWindow = value;
                NotifyOfPropertyChange("ChkCopyBasicWindow");
                NotifyOfPropertyChange(() => CanOK);
            }
        }
        private bool chkCopyCommonWindow;
        /// <summary>
        /// 公共画面
        /// </summary>
        public bool ChkCopyCommonWindow
        {
            get { return chkCopyCommonWindow; }

            set
            {
                if (value.Equals(chkCopyCommonWindow))
                {
                    return;
                }
                // Only switching the flag on asks for a Yes/No confirmation, with No as the
                // default; answering No returns before the field changes, so the flag stays false
                // and no notification is raised.
                if (value)
                {
                    if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.Window.OverrideCommonWindows}"), "",
                        MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No, false) == MessageBoxResult.No)
                        return;
                }
                chkCopyCommonWindow = value;
                NotifyOfPropertyChange("ChkCopyCommonWindow");
                NotifyOfPropertyChange(() => CanOK);
            }
        }
        private bool chkCopyCascadedWindow;
        /// <summary>
        /// 级联画面
        /// </summary>
        public bool ChkCopyCascadedWindow
        {
            get { return chkCopyCascadedWindow; }

            set
            {
                if (value.Equals(chkCopyCascadedWindow))
                {
                    return;
                }
                // CanOK is not re-raised here because CanOK does not read this flag; it is only
                // passed to StartCopyBasicWindows.
                chkCopyCascadedWindow = value;
                NotifyOfPropertyChange("ChkCopyCascadedWindow");
            }
        }

        /// <summary>
        /// The three window-number fields are nullable and start at 1; a null value keeps the
        /// basic-window branch of CanOK false.
        /// </summary>
        private int? srcStartWindowNo = 1;
        /// <summary>
        /// 源开始画面号
        /// </summary>
        public int? SrcStartWindowNo
        {
            get { return srcStartWindowNo; }
            set
            {
                // A null value always falls through and is stored and notified, even when the
                // field is already null; only an equal non-null value returns early.
                if (value != null && value.Equals(srcStartWindowNo)) return;
                srcStartWindowNo = value;
                NotifyOfPropertyChange("SrcStartWindowNo");
                NotifyOfPropertyChange(() => CanOK);
            }
        }
        private int? srcWindowCount = 1;
        /// <summary>
        /// 画面个数
        /// </summary>
        public int? SrcWindowCount
        {
            get { return srcWindowCount; }
            set
            {
                if (value != null && value.Equals(srcWindowCount)) return;
                srcWindowCount = value;
                NotifyOfPropertyChange("SrcWindowCount");
                NotifyOfPropertyChange(() => CanOK);
            }
        }
        private int? destWindowNo = 1;
        /// <summary>
        /// 目标开始画面号
        /// </summary>
        public int? DestWindowNo
        {
            get { return destWindowNo; }
            set
            {
                if (value != null && value.Equals(destWindowNo)) return;
                destWindowNo = value;
                NotifyOfPropertyChange("DestWindowNo");
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        private bool chkPlcControl;
        public bool ChkPlcControl
        {
            get { return chkPlcControl; }
            set
            {
                if (value.Equals(chkPlcControl))
                {
                    return;
                }
                chkPlcControl = value;
                NotifyOfPropertyChange("ChkPlcControl");
                NotifyOfPropertyChange(() => CanOK);
            }
        }
        
        private bool chkDataTransform;
        public bool ChkDataTransform
        {
            get { return chkDataTransform; }
            set
            {
                if (value.Equals(chkDataTransform))
                {
                    return;
                }
                chkDataTransform = value;
                NotifyOfPropertyChange("ChkDataTransform");
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        private bool chkAlarmEvent;
        public bool ChkAlarmEvent
        {
            get { return chkAlarmEvent; }
            set
            {
                if (value.Equals(chkAlarmEvent))
                {
                    return;
                }
                chkAlarmEvent = value;
                NotifyOfPropertyChange("ChkAlarmEvent");
                NotifyOfPropertyChange(() => CanOK);
            }
        }
        
        private bool chkDataSampling;
        public bool ChkDataSampling
        {
            get { return chkDataSampling; }
            set
            {
                if (value.Equals(chkDataSampling))
                {
                    return;
                }
                chkDataSampling = value;
                NotifyOfPropertyChange("ChkDataSampling");
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        private bool chkSchedule;
        public bool ChkSchedule
        {
            get { return chkSchedule; }
            set
            {
                if (value.Equals(chkSchedule))
                {
                    return;
                }
                chkSchedule = value;
                NotifyOfPropertyChange("ChkSchedule");
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        private bool chkFormulaDB;
        public bool ChkFormulaDB
        {
            get { return chkFormulaDB; }
            set
            {
                if (value.Equals(chkFormulaDB))
                {
                    return;
                }
                chkFormulaDB = value;
                NotifyOfPropertyChange("ChkFormulaDB");
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        private bool chkCopyMacro;
        public bool ChkCopyMacro
        {
            get { return chkCopyMacro; }
            set
            {
                if (value.Equals(chkCopyMacro))
                {
                    return;
                }
                chkCopyMacro = value;
                NotifyOfPropertyChange("ChkCopyMacro");
                NotifyOfPropertyChange(() => CanOK);
            }
        }
        public bool CanOK
        {
            get
            {
                // True when the path is not blank and either the basic-window box is ticked with
                // all three numbers present, or any other copy flag is set; for example a path
                // with only the basic-window box ticked and DestWindowNo null gives false, and the
                // cascaded flag alone never enables OK.
                if (!string.IsNullOrWhiteSpace(SourceProjectFileName)&&
                    (ChkCopyBasicWindow &&SrcStartWindowNo!=null&& SrcWindowCount!=null&&DestWindowNo!=null||
                    ChkCopyCommonWindow||ChkPlcControl || ChkDataTransform || ChkAlarmEvent || ChkDataSampling || ChkSchedule || ChkFormulaDB ||ChkCopyMacro))
                    return true;
                return false;
            }
        }

        public void OK()
        {
            try
            {
                // Validate shows its own message before returning false, so nothing more is shown
                // here in that case.
                if (Validate())
                {
                    PerfLog.AddPerfLog($@"CrossProjectCopy From: " + SourceProjectFileName, LogType.PerfLog);
                    
                    #region Copy Windows                    
                    
                    // The helper works on the folder that holds the selected project file, not on
                    // the file itself.
                    var sourceProject = new FileName(SourceProjectFileName).GetParentDirectory();
                    copyHelper = new CrossProjectCopyHelper(sourceProject);

                    // Set when StartCopyBasicWindows returns false; it then skips the
                    // common-window copy and the whole restart block below, leaving the dialog
                    // open.
                    bool isExcept = false;
                    // The helper fills these lists with the window numbers that did and did not
                    // copy; they stay empty when basic windows are not copied.
                    List<int> successfulNo = new List<int>();
                    List<int> failureNo = new List<int>();

                    // Disposing the monitor at the end of the using block ends the wait dialog
                    // before any result message is shown.
                    using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(FsStringParser.Parse("${res:XML.MainMenu.Edit.CrossProjectCopy}"), false, true))
                    {
                        // No fractional progress is reported; only TaskName changes as each stage
                        // starts and finishes.
                        monitor.Progress = double.NaN;
                        Thread.Sleep(500);

                        // The stages run in a fixed order: formula data, then basic windows, then
                        // common windows.
                        if (ChkFormulaDB)
                        {
                            monitor.TaskName = FsStringParser.Parse("${res:FenviDor.HMI.Window.CopyFormulaDB.Start}");
                            copyHelper.StartCopyFormularData();
                            monitor.TaskName = FsStringParser.Parse("${res:FenviDor.HMI.Window.CopyFormulaDB.Finish}");
                        }

                        if (ChkCopyBasicWindow)
                        {
                            monitor.TaskName = FsStringParser.Parse("${res:FenviDor.HMI.Window.CopyBasicWindow.Start}");
                            isExcept = !copyHelper.StartCopyBasicWindows(ChkCopyCascadedWindow, SrcStartWindowNo.Value, SrcWindowCount.Value, DestWindowNo.Value, successfulNo, failureNo);
                            monitor.TaskName = FsStringParser.Parse("${res:FenviDor.HMI.Window.CopyBasicWindow.Finish}");
                        }

                        // Common windows are copied when ticked and the basic-window copy either
                        // was not run or returned true.
                        if (ChkCopyCommonWindow && !isExcept)
                        {
                            monitor.TaskName = FsStringParser.Parse("${res:FenviDor.HMI.Window.CopyCommonWindow.Start}");
                            copyHelper.StartCopyCommonWindowToLocal();
                            monitor.TaskName = FsStringParser.Parse("${res:FenviDor.HMI.Window.CopyCommonWindow.Finish}");
                        }
                    }

                    if (!isExcept)
                    {
                        string msg = FsStringParser.Parse("${res:FenviDor.HMI.Window.CrossProjectCopy.Finish}");
                        // When any window numbers were recorded, the generic finish text is
                        // replaced; for example successes {3, 4} and failures {5} give the success
                        // text with "3, 4", then a new line and the failure text with "5".
                        if (successfulNo.Count > 0 || failureNo.Count > 0)
                        {
                            msg = string.Format(FsStringParser.Parse("${res:FenviDor.HMI.Window.CopyBasicWindow.Successed}"), string.Join(", ", successfulNo));
                            if (failureNo.Count > 0)
                                msg += "\r\n" + string.Format(FsStringParser.Parse("${res:FenviDor.HMI.Window.CopyBasicWindow.Failed}"), string.Join(", ", failureNo));
                        }

                        MessageService.Show(msg);

                        // The second message announces the restart that follows.
                        MessageService.Show(StringParser.Parse("${res:FenviDor.Cross.project.replication.completed.software.is.abouttorestart.pleasedo.not.operate}"));

                        // The path is read before the project is closed, since it is needed to
                        // reopen the same project afterwards.
                        string fileNameTemp = (string)FsProjectService.CurrentProject.FileName;
                        FsProjectService.SaveCurrentProject();
                        FsProjectService.CloseCurrentProject(true);

                        // The calling thread waits one second after closing before the project is
                        // reopened, and only then is the dialog closed.
                        Thread.Sleep(1000);
                        FsProjectService.OpenProjectWithPath(fileNameTemp);
                        TryClose();
                    }
                    #endregion

                }                
            }
            catch (Exception ex)
            {
                // Exceptions from the copy stages or from saving and reopening land here; they are
                // shown with their message and logged, and the dialog stays open.
                MessageService.Show(string.Format(StringParser.Parse("${res:FenviDor.HMI.Window.CrossProjectCopyWindowsFailed}"), ex.Message));
                IoC.Resolve<Torvoto.Services.ILoggingService>().Error("Cross Project Copy Windows Failed.", ex);
            }
        }

        public void Browse()
        {
            // The filter lists project files first, built from the product name and the project
            // file extension, then all files; only one existing file can be picked.
            OpenFileDialog fileDialog = new OpenFileDialog
            {
                AddExtension = true,
                Filter = "{0} Project|*{1}|All Files|*.*".FormatWith(ProductInformation.ProductName,
                    Hmi.HmiPathManager.ProjectFileExtension),
                Multiselect = false,
                CheckFileExists = true
            };

            bool? result = fileDialog.ShowDialog();
            if (result == true)
            {
                try
                {
                    // Picking the file of the project that is open now is refused with a message,
                    // and SourceProjectFileName keeps its earlier value.
                    if ((string)FsProjectService.CurrentProject.FileName != fileDialog.FileName)
                        SourceProjectFileName = fileDialog.FileName;
                    else
                        MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.Window.SameProject}"));
                }
                catch (Hmi.Project.ProjectLoadException ex)
                {
                    // A project-load failure is shown with its own message under the
                    // open-project-failed caption, and the source path is left unchanged.
                    MessageService.Show(ex.Message,
                        StringParser.Parse("${res:OpenProjectFailedCaption}"));
                }
            }

        }

        /// <summary>
        /// Checks run in order: the source file exists, window numbers are valid, the limited-HMI
        /// window cap holds, versions match and HMI types match; the first failure shows a message
        /// and returns false, and any exception is logged, shown and also returns false.
        /// </summary>
        private bool Validate()
        {
            try
            {
                if (File.Exists(SourceProjectFileName))
                {
                    #region 参数校验

                    // The brace-less if owns the whole following if, so the number checks only run
                    // when basic windows are to be copied; each number must be present and at
                    // least 1.
                    if (ChkCopyBasicWindow)
                        if (SrcStartWindowNo == null || SrcWindowCount == null || DestWindowNo == null ||
                            SrcStartWindowNo < 1 ||SrcWindowCount< 1 || DestWindowNo < 1)
                        {
                            MessageService.Show(FsStringParser.Parse("${res:FenviDor.HMI.Window.InvalidWindowNumber}"));
                            return false;
                        }

                    // config stays null when no project is open or no local device configuration
                    // is found, and then both the window cap and the HMI type check are skipped.
                    var serviceContainer = Hmi.Services.HmiServices.ProjectService.CurrentProject?.Services;
                    var config = serviceContainer?.DeviceService.GetLocalDevice().TryGetConfiguration();
                    if (config!=null)
                    {
                        if (config.IsGimped && ChkCopyBasicWindow)
                        {
                            // On a limited HMI both sums must stay at or below 50: DestWindowNo 45
                            // with SrcWindowCount 6 gives 51 and is refused, and so is copying 3
                            // windows into a project that already has 48 basic windows.
                            if (DestWindowNo.Value + SrcWindowCount.Value > 50 ||
                            serviceContainer.WindowService.WindowManager.BasicWindows.Count + SrcWindowCount.Value > 50)
                            {
                                MessageService.Show(StringParser.Parse("${res:GimpedHmi_MaxWindow}"));
                                return false;
                            }
                        }
                    }
                    // The source project file is read as a project DTO and its software version
                    // must equal the running product's full version; a null DTO skips this check.
                    var srcProjectDto = DataContractSerializerHelper.LoadDto<FsProjectDto>(SourceProjectFileName);
                    if (srcProjectDto != null && srcProjectDto.SoftwareVersion != ProductInformation.FullVersion)
                    {
                        MessageService.Show(FsStringParser.Parse("${res:MismatchProjectVersionMessage}"));
                        return false;
                    }
                    
                    // The connection file from the source project's folder is loaded, and its ID
                    // must match the local device configuration's Id when both are present.
                    var srcHMIProjectModel = Hmi.Models.Device.HMIProjectModel.Load(Hmi.HmiPathManager.GetConnectionFileName(new FileName(SourceProjectFileName).GetParentDirectory()));
                    if (config!=null && srcHMIProjectModel != null && srcHMIProjectModel.ID != config.Id)
                    {
                        MessageService.Show(FsStringParser.Parse("${res:FenviDor.HMI.Window.MismatchHmiType}"));
                        return false;
                    }

                    #endregion
                }
                else
                {
                    // A missing source file is reported and stops the copy before any other check
                    // runs.
                    MessageService.Show(FsStringParser.Parse("${res:FenviDor.HMI.Window.SourceProjectNotExist}"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                IoC.Resolve<Torvoto.Services.ILoggingService>().Error("Cross Project Validation Failed.", ex);
                MessageService.Show(string.Format(StringParser.Parse("${res:FenviDor.HMI.Window.CrossProjectCopyWindowsFailed}"), ex.Message));
                return false;
            }
            return true;
        }
    }
}
