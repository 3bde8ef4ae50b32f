/*
 * Exposes the view model's bindable state to the view through Caliburn.Micro's Screen. Most
 * setters compare the new value with their backing field, store it and call NotifyOfPropertyChange
 * so bound controls refresh. CanGoToNext, CheckedItems and SubcpuPids compute what they return
 * rather than just returning the field. Setting IsProjectDownload to a new value also runs
 * LoadPackageSettings.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using ContinuousLinq;
using ContinuousLinq.Aggregates;
using FenviDor.Build.Services;
using BMCM = FenviDor.Build.CommandParas.Messages;
using System.Timers;
using System.Windows;
using System.Diagnostics.Contracts;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        /// <summary>
        /// Equals(value, selectedCount) is object.Equals, so assigning the same instance, or null
        /// when the field is already null, stores nothing and raises no notification.
        /// </summary>
        public ContinuousValue<int> SelectedCount
        {
            get { return selectedCount; }
            set
            {
                if (Equals(value, selectedCount)) return;
                selectedCount = value;
                NotifyOfPropertyChange(() => SelectedCount);
            }
        }

        /// <summary>
        /// Reads and writes the prepareTransferText field.
        /// </summary>
        public string ProgressBarContent
        {
            get { return prepareTransferText; }
            set
            {
                if (value == prepareTransferText) return;
                prepareTransferText = value;
                NotifyOfPropertyChange(() => ProgressBarContent);
            }
        }

        /// <summary>
        /// Notification is raised only when the value actually flips; reassigning the current value
        /// returns silently.
        /// </summary>
        public bool ClearAll
        {
            get { return clearAllFlag; }
            set
            {
                if (value != clearAllFlag)
                {
                    clearAllFlag = value;

                    NotifyOfPropertyChange(() => ClearAll);
                    return;
                }
                return;


            }
        }

        /// <summary>
        /// The getter ignores canGoToNextFlag and checks the list for the active tab. Example: on
        /// the all-list tab, with three Boxes of which one has IsDownLoadSuccess false, it returns
        /// true. Null Boxes gives false on either tab, even when RecentBoxes is set. Assigning a
        /// different value raises the change notification that makes bindings read the getter
        /// again.
        /// </summary>
        public bool CanGoToNext
        {
            get
            {
                if (Boxes == null) return false;
                if (IsCurrentTabAllList)
                {
                    return Boxes.Any(p => p.IsDownLoadSuccess == false);
                }
                else
                {
                    if (RecentBoxes == null) return false;
                    return RecentBoxes.Any(p => p.IsDownLoadSuccess == false);
                }
            }
            set
            {
                if (value != canGoToNextFlag)
                {
                    canGoToNextFlag = value;
                    NotifyOfPropertyChange(() => CanGoToNext);
                }
            }
        }

        public ContinuousValue<int> InvalidCount
        {
            get { return invalidCountValue; }
            set
            {
                if (Equals(value, invalidCountValue)) return;
                invalidCountValue = value;
                NotifyOfPropertyChange(() => InvalidCount);
            }
        }

        /// <summary>
        /// Has no change notification, so bound views are not told when this changes.
        /// </summary>
        public string ProjectName
        {
            get { return projectName; }
            set { projectName = value; }
        }

        /// <summary>
        /// Stores into downloadPath and raises no notification.
        /// </summary>
        public string FsVersion
        {
            get { return downloadPath; }
            set { downloadPath = value; }
        }

        /// <summary>
        /// Runs only on a real change: it notifies first and then calls LoadPackageSettings, so
        /// assigning the current value again does not reload.
        /// </summary>
        public bool IsProjectDownload
        {
            get { return isConfigLoaded; }
            set
            {
                if (value != isConfigLoaded)
                {
                    isConfigLoaded = value;
                    NotifyOfPropertyChange(() => IsProjectDownload);
                    LoadPackageSettings();
                }
            }
        }

        public string FPGPath
        {
            get { return fpgPath; }
            set
            {
                if (value == fpgPath) return;
                fpgPath = value;
                NotifyOfPropertyChange(() => FPGPath);
            }
        }

        public string FPGModelID
        {
            get { return fpgModelId; }
            set
            {
                if (value == fpgModelId) return;
                fpgModelId = value;
                NotifyOfPropertyChange(() => FPGModelID);
            }
        }

        public string FPGUploadPassword
        {
            get { return fpgUploadPassword; }
            set
            {
                if (value != fpgUploadPassword)
                {
                    fpgUploadPassword = value;
                    NotifyOfPropertyChange(() => FPGUploadPassword);
                }
            }
        }

        /// <summary>
        /// Backed by the fileName field.
        /// </summary>
        public string FPGDecompliePassword
        {
            get { return fileName; }
            set
            {
                if (value != fileName)
                {
                    fileName = value;
                    NotifyOfPropertyChange(() => FPGDecompliePassword);
                }
            }
        }

        /// <summary>
        /// Backed by the errorMessage field.
        /// </summary>
        public string FPGDownloadPassword
        {
            get { return errorMessage; }
            set
            {
                if (value != errorMessage)
                {
                    errorMessage = value;
                    NotifyOfPropertyChange(() => FPGDownloadPassword);
                }
            }
        }

        public string FPGDevPassword
        {
            get { return fpgDevPassword; }
            set
            {
                if (value != fpgDevPassword)
                {
                    fpgDevPassword = value;
                    NotifyOfPropertyChange(() => FPGDevPassword);
                }

            }
        }

        /// <summary>
        /// Builds a new list on every read, so later IsChecked changes do not reach a list already
        /// returned. Boxes must be non-null here, because Where throws ArgumentNullException on a
        /// null source.
        /// </summary>
        public List<OptionalBoxInfo> CheckedItems
        {
            get
            {
                return Boxes.Where(o => o.IsChecked).ToList();
            }
        }

        /// <summary>
        /// Backed by the retryCount field.
        /// </summary>
        public int SupportPID
        {
            get { return retryCount; }
            set
            {
                if (value != retryCount)
                {
                    retryCount = value;
                    NotifyOfPropertyChange(() => SupportPID);
                }
            }
        }


        public PackageRule PackageRule
        {
            get { return packageRule; }
            set
            {
                if (value != packageRule)
                {
                    packageRule = value;
                    NotifyOfPropertyChange(() => PackageRule);
                }
            }
        }

        /// <summary>
        /// The getter turns a null field into an empty string, but the setter compares against the
        /// raw field. Example: with currentTab null, assigning "" stores it and raises a
        /// notification even though the getter still returns "".
        /// </summary>
        public string SubcpuPids
        {
            get
            {
                if (currentTab == null)
                {
                    return string.Empty;
                }
                return currentTab;
            }
            set
            {
                if (value == currentTab) return;
                currentTab = value;
                NotifyOfPropertyChange(() => SubcpuPids);
            }
        }
    }
}
