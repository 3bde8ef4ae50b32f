/*
 * Holds the bindable state of the cloud download screen as properties that raise Caliburn.Micro
 * change notifications only when a stored value changes. CanGoToNext is not stored: it is
 * recomputed from whether any item is selected in the list of the current tab. Changing
 * IsProjectDownload also calls InitState after notifying, so dependent selection state is rebuilt.
 * CheckedItems builds a fresh list of the selected boxes on each read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ContinuousLinq.Aggregates;
using Torvoto.Core;
using FenviDor.Build.Common;
using FenviDor.Build.Views.CloudDownLoad;
using Caliburn.Micro;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        #region Properties

        /// <summary>
        /// Most setters here follow one pattern. They return early when the new value equals the
        /// stored one; otherwise they store it and call NotifyOfPropertyChange for this property,
        /// so bound views refresh only on a real change.
        /// </summary>
        public ContinuousValue<int> SelectedCount
        {
            get { return boxCount; }
            set
            {
                if (value == boxCount)
                {
                    return;
                }
                boxCount = value;
                NotifyOfPropertyChange(() => SelectedCount);
            }
        }

        public string ProgressBarContent
        {
            get { return pendingFilter; }
            set
            {
                if (value == pendingFilter)
                {
                    return;
                }
                pendingFilter = value;
                NotifyOfPropertyChange(() => ProgressBarContent);
            }
        }

        public bool ClearAll
        {
            get { return clearAllFlag; }
            set
            {
                if (value == clearAllFlag)
                {
                    return;
                }
                clearAllFlag = value;
                NotifyOfPropertyChange(() => ClearAll);
            }
        }

        public bool CanGoToNext
        {
            get 
            {
                // Recomputed on every read from the list the current tab shows: Boxes when
                // IsCurrentTabAllList is true, otherwise RecentBoxes. A null list or one with no
                // selected item gives false. For example, on the recent tab with one selected
                // entry in RecentBoxes it returns true even if nothing in Boxes is selected.
                return IsCurrentTabAllList ? (Boxes != null && Boxes.Any(p => p.IsSelected)) : (RecentBoxes != null && RecentBoxes.Any(p => p.IsSelected));
            }
            set
            {
                // The getter never reads the stored flag. Assigning a value different from the
                // last one assigned therefore only raises the notification that makes bindings
                // re-read the computed result.
                if (value == canGoToNextFlag)
                {
                    return;
                }
                canGoToNextFlag = value;
                NotifyOfPropertyChange(() => CanGoToNext);
            }
        }

        public ContinuousValue<int> InvalidCount
        {
            get { return invalidCountValue; }
            set
            {
                if (value == invalidCountValue)
                {
                    return;
                }
                invalidCountValue = value;
                NotifyOfPropertyChange(() => InvalidCount);
            }
        }

        /// <summary>
        /// ProjectName and FsVersion store without comparing or notifying, so a view bound to them
        /// does not refresh when they change after binding.
        /// </summary>
        public string ProjectName
        {
            get { return projectName; }
            set { projectName = value; }
        }

        public string FsVersion
        {
            get { return fsVersion; }
            set { fsVersion = value; }
        }

        /// <summary>
        /// Changing this flag also calls InitState after the notification, so dependent
        /// selection state is refreshed; setting the same value does neither.
        /// </summary>
        public bool IsProjectDownload
        {
            get { return isCancelled; }
            set
            {
                if (value == isCancelled) return;
                isCancelled = value;
                NotifyOfPropertyChange(() => IsProjectDownload); 
                InitState();
            }
        }

        public string FPGPath
        {
            get { return downloadUrl; }
            set
            {
                if (value == downloadUrl)
                {
                    return;
                }
                downloadUrl = value;
                NotifyOfPropertyChange(() => FPGPath);
            }
        }

        public string FPGModelID
        {
            get { return downloadStatus; }
            set
            {
                if (value == downloadStatus)
                {
                    return;
                }
                downloadStatus = value;
                NotifyOfPropertyChange(() => FPGModelID);
            }
        }

        public string FPGUploadPassword
        {
            get { return fpgUploadPassword; }
            set
            {
                // String == compares contents ordinally, so assigning the same text again raises
                // no second notification.
                if (value == fpgUploadPassword)
                {
                    return;
                }
                fpgUploadPassword = value;
                NotifyOfPropertyChange(() => FPGUploadPassword);
            }
        }

        public string FPGDecompliePassword
        {
            get { return fpgPassword; }
            set
            {
                if (value == fpgPassword)
                {
                    return;
                }
                fpgPassword = value;
                NotifyOfPropertyChange(() => FPGDecompliePassword);
            }
        }

        public string FPGDownloadPassword
        {
            get { return fpgDownloadPassword; }
            set
            {
                if (value == fpgDownloadPassword)
                {
                    return;
                }
                fpgDownloadPassword = value;
                NotifyOfPropertyChange(() => FPGDownloadPassword);
            }
        }
        
        public string FPGDevPassword
        {
            get { return errorMessage; }
            set
            {
                if (value == errorMessage)
                {
                    return;
                }
                errorMessage = value;
                NotifyOfPropertyChange(() => FPGDevPassword);
            }
        }

        public List<OptionalBoxInfo> CheckedItems
        {
            // Builds a new list on every read from Boxes only, whatever tab is current, so it can
            // differ from what CanGoToNext checked. Boxes must be non-null here because Where is
            // called on it directly.
            get { return Boxes.Where(p => p.IsSelected).ToList(); }
        }

        public int SupportPID
        {
            get { return retryCount; }
            set
            {
                if (value == retryCount)
                {
                    return;
                }
                retryCount = value;
                NotifyOfPropertyChange(() => SupportPID);
            }
        }

        public PackageRule PackageRule
        {
            get { return currentRule; }
            set
            {
                if (value == currentRule)
                {
                    return;
                }
                currentRule = value;
                NotifyOfPropertyChange(() => PackageRule);
            }
        }

        public string SubcpuPids
        {
            // Reading never yields null: a null field reads as an empty string.
            get { return currentBoxName ?? string.Empty; }
            set
            {
                // The comparison uses the raw field, not the getter. With the field null,
                // assigning an empty string stores it and raises a notification although the value
                // read stays empty, while assigning null does nothing.
                if (value == currentBoxName)
                {
                    return;
                }
                currentBoxName = value;
                NotifyOfPropertyChange(() => SubcpuPids);
            }
        }
        #endregion
    }

}
