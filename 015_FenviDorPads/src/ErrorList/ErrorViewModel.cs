/*
 * Backs the error list pad's view. ErrorViewModel keeps every reported item in ErrorsSource,
 * derives a filtered live list and per-kind counts from it, and locates an item's source on
 * command. ErrorViewItem is the row that each report becomes, fixed once built. ErrorPadImpl
 * brings the workbench's error list pad to the front, and logs a failure instead of throwing it.
 * The three include switches are stored through PropertyService and default to true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using ContinuousLinq;
using ContinuousLinq.Aggregates;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.Workbench;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using ICommand = System.Windows.Input.ICommand;
using LoggingService = FenviDor.Services.Fs.LoggingService;

namespace FenviDor.Pads.ErrorList
{
    public class ErrorPadImpl : IErrorPad
    {
        public void BringToFront()
        {
            try
            {
                // When no workbench exists, this throws inside the try, so that case is logged
                // too; the null-conditional skips a workbench that holds no such pad.
                WorkbenchSingleton
                    .Workbench
                    .GetPad(typeof(ErrorListPad))
                    ?.BringPadToFront();
            }
            catch (Exception exception)
            {
                LoggingService.Error("激活错误列表失败。", exception);
            }
        }

        public bool HasErrors { get; }

        public void AddError(ErrorItem error) { }

        public void ClearErrors() { }

        public void ResetErrors(List<ErrorItem> errorList) { }
    }

    internal class ErrorViewItem : PropertyChangedBase
    {
        /// <summary>
        /// Description must not be null; Location may be null, and Locate then does nothing.
        /// </summary>
        public ErrorViewItem(ErrorType errorType, [NotNull] string description, Location location)
        {
            if (description == null)
            {
                throw new ArgumentNullException("description");
            }

            ErrorType = errorType;
            Description = description;
            Location = location;
        }

        public ErrorType ErrorType { get; }

        [NotNull]
        public string Description { get; }

        public Location Location { get; }
    }

    internal class ErrorViewModel : Screen
    {
        #region Commands

        private ICommand _locateCommand;

        public ICommand LocateCommand
        {
            get { return _locateCommand ?? (_locateCommand = new DelegateCommand<ErrorViewItem>(Locate)); }
        }

        /// <summary>
        /// Resolves the locating manager from the container on each call and passes it the current
        /// project's locating service; an item without a location is ignored.
        /// </summary>
        private void Locate(ErrorViewItem errorItem)
        {
            var project = HmiServices.ProjectService.CurrentProject;
            if (errorItem.Location != null)
            {
                Torvoto.Infrastructure.IoC.Resolve<LocatingManager>()
                    .Locate(project.Services.LocatingService, errorItem.Location, LocatingOption.Default);
            }
        }

        #endregion
        #region Setting

        public bool IncludeError
        {
            get { return PropertyService.Get("ErrorList.IncludeError", true); }
            set
            {
                PropertyService.Set("ErrorList.IncludeError", value);
                NotifyOfPropertyChange(() => IncludeError);
                // The filter in Errors reads these switches, and no item change reports them, so
                // refreshing the source makes the filtered view re-run its predicate for every
                // item.
                ErrorsSource.Refresh();
            }
        }

        public bool IncludeMessage
        {
            get { return PropertyService.Get("ErrorList.IncludeMessage", true); }
            set
            {
                PropertyService.Set("ErrorList.IncludeMessage", value);
                NotifyOfPropertyChange(() => IncludeMessage);
                ErrorsSource.Refresh();
            }
        }

        public bool IncludeWarning
        {
            get { return PropertyService.Get("ErrorList.IncludeWarning", true); }
            set
            {
                PropertyService.Set("ErrorList.IncludeWarning", value);
                NotifyOfPropertyChange(() => IncludeWarning);
                ErrorsSource.Refresh();
            }
        }

        #endregion

        #region Datasource

        /// <summary>
        /// The counts follow ErrorsSource, not the filtered view: with items Error, Warning, Error
        /// and IncludeError false, Errors shows one item but NumberOfErrors stays 2.
        /// </summary>
        [NotNull]
        public ContinuousValue<int> NumberOfErrors { get; private set; }

        [NotNull]
        public ContinuousValue<int> NumberOfWarnings { get; private set; }

        [NotNull]
        public ContinuousValue<int> NumberOfMessages { get; private set; }

        /// <summary>
        /// Holds all reported items; Errors and the counts are derived from it and update as it
        /// changes.
        /// </summary>
        [NotNull]
        public BindableCollection<ErrorViewItem> ErrorsSource { get; }

        [NotNull]
        public ReadOnlyContinuousCollection<ErrorViewItem> Errors { get; }

        #endregion

        public ErrorViewModel()
        {
            ErrorsSource = new BindableCollection<ErrorViewItem>();
            // && binds tighter than ||, so an item passes when the switch for its own kind is on.
            Errors = ErrorsSource.Where(t =>
                IncludeError && t.ErrorType == ErrorType.Error || IncludeMessage && t.ErrorType == ErrorType.Message ||
                IncludeWarning && t.ErrorType == ErrorType.Warning);
            NumberOfErrors = ErrorsSource.Where(t => t.ErrorType == ErrorType.Error).ContinuousCount();
            NumberOfWarnings = ErrorsSource.Where(t => t.ErrorType == ErrorType.Warning).ContinuousCount();
            NumberOfMessages = ErrorsSource.Where(t => t.ErrorType == ErrorType.Message).ContinuousCount();
        }
    }
}
