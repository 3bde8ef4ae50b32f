/*
 * View model for the error list pad. While a project is open, it mirrors the error report
 * service's collection and exposes per-type counts and a type-filtered view. Project load and
 * close events arrive through weak event managers and call Bind or Unbind. Bind adopts the
 * service's collection and subscribes to its changes, so each change re-raises the counts and the
 * filtered list. The three Include flags change only which items FilteredErrors yields, and the
 * locate commands pass the clicked item to that item's own Locate method.
 */
#region Using Directives

using System.Linq;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.Workbench;

#endregion

namespace FenviDor.Pads.ErrorList {
    /// <summary>
    /// Listens through the weak event pattern, so the project event managers hold this view model
    /// only weakly rather than through strong handler references.
    /// </summary>
    internal class ErrorListViewModel:ScreenBase<object> ,IWeakEventListener
    {
        #region Fields
        /// <summary>
        /// Source of the shared error collection; Bind assigns its Errors instance by reference to
        /// this view model's Errors.
        /// </summary>
        private readonly IErrorReportService _errorReportService;

        private bool _includeError = true;
        /// <summary>
        /// Null while no project is bound, and the Errors getter then hands out a fresh empty
        /// collection.
        /// </summary>
        private ObservableCollection<ErrorInfo> _errors;

        private bool _includeWarning=true;
        private bool _includeInformation=true;
        private ICommand _locateCommand;
        private ICommand _locateSettingsCommand;
        #endregion

        #region 构造函数
        /// <summary>
        /// Listeners are registered first; if a project is already open when the pad is created, it
        /// binds right away and raises the derived properties so the current errors show without
        /// waiting for a load event.
        /// </summary>
        public ErrorListViewModel(IErrorReportService errorReportService) {
            ProjectLoadedWeakEventManager.AddListener(this);
            ProjectClosedWeakEventManager.AddListener(this);
            _errorReportService = errorReportService;
            if (FsProjectService.IsProjectOpened)
            {
                Bind();
                // 刷新每个字段
                NotifyOfPropertyChange("NumberOfErrors");
                NotifyOfPropertyChange("NumberOfInformations");
                NotifyOfPropertyChange("NumberOfWarnings");
                NotifyOfPropertyChange("FilteredErrors"); 
            }
        }
        /// <summary>
        /// On a closing deactivation the handler is removed from the service's collection directly,
        /// even if Unbind already ran; removing a handler that is not attached has no effect.
        /// </summary>
        protected override void OnDeactivate(bool close) {
            base.OnDeactivate(close);
            if (close)
            {
                _errorReportService.Errors.CollectionChanged -= OnErrorsCollectionChanged;
            }
        }

        /// <summary>
        /// Any add, remove, reset or move in the bound collection re-raises all three counts and
        /// the filtered list, because each is computed on read rather than stored.
        /// </summary>
        private void OnErrorsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            NotifyOfPropertyChange("NumberOfErrors");
            NotifyOfPropertyChange("NumberOfInformations");
            NotifyOfPropertyChange("NumberOfWarnings");
            NotifyOfPropertyChange("FilteredErrors"); 
        }



        protected override object CreateView() {
            return new ErrorListView();
        }
        #endregion

        #region 显示错误
        public ObservableCollection<ErrorInfo> Errors
        {
            // A new empty collection comes back on every read while unbound, so counts read as
            // zero and the filter yields nothing; items added to it are not kept.
            get { return _errors??new ObservableCollection<ErrorInfo>(); }
            set {
                // Collections compare by reference here, so assigning the same instance again
                // raises nothing.
                if (Equals(value, _errors)) return;
                _errors = value;
                NotifyOfPropertyChange("Errors");
                NotifyOfPropertyChange("FilteredErrors");
                NotifyOfPropertyChange("NumberOfErrors");
                NotifyOfPropertyChange("NumberOfInformations");
                NotifyOfPropertyChange("NumberOfWarnings");
            }
        }
        /// <summary>
        /// A lazy query over Errors, evaluated again each time the binding reads it; the flags
        /// combine as OR. With only IncludeError on, an Error item passes the first test while a
        /// Warning fails all three and is dropped.
        /// </summary>
        public IEnumerable<ErrorInfo> FilteredErrors {
            get {
                return Errors.Where(x => {
                                        if (IncludeError && x.ErrorType == ErrorType.Error) return true;
                                        if (IncludeInformation && x.ErrorType == ErrorType.Information) return true;
                                        return IncludeWarning && x.ErrorType == ErrorType.Warning;
                                    });
            }
        }
        public bool IncludeError {
            get { return _includeError; }
            set {
                if (value.Equals(_includeError)) return;
                _includeError = value;
                NotifyOfPropertyChange("IncludeError");
                NotifyOfPropertyChange("FilteredErrors");
            }
        }

        /// <summary>
        /// Counted by a full scan of Errors on each read, ignoring the Include flags.
        /// </summary>
        public int NumberOfErrors {
            get { return Errors.Count(x => x.ErrorType==ErrorType.Error); }
        }

        public int NumberOfWarnings {
            get{return Errors.Count(x => x.ErrorType==ErrorType.Warning);}
        }
        public int NumberOfInformations {
            get { return Errors.Count(x => x.ErrorType==ErrorType.Information); }
        }

        public bool IncludeWarning {
            get { return _includeWarning; }
            set {
                if (value.Equals(_includeWarning)) return;
                _includeWarning = value;
                NotifyOfPropertyChange("IncludeWarning");
                NotifyOfPropertyChange("FilteredErrors");
            }
        }

        public bool IncludeInformation {
            get { return _includeInformation; }
            set {
                if (value.Equals(_includeInformation)) return;
                _includeInformation = value;
                NotifyOfPropertyChange("IncludeInformation");
                NotifyOfPropertyChange("FilteredErrors");
            }
        }
        #endregion

        #region 输出到模型

        public ICommand LocateCommand {
            get {
                return _locateCommand ?? (_locateCommand = new DelegateCommand<ErrorInfo>(x => LocateModel(x, false)));
            }
        }
        public ICommand LocateSettingsCommand {
            get {
                return _locateSettingsCommand ?? (_locateSettingsCommand = new DelegateCommand<ErrorInfo>(x => LocateModel(x, true)));
            }
        }

        /// <summary>
        /// showSettings is false for LocateCommand and true for LocateSettingsCommand.
        /// </summary>
        private void LocateModel(ErrorInfo obj, bool showSettings) {
            obj.Locate(showSettings);
        }


        #endregion

        #region IWeakEventListener
        /// <summary>
        /// Dispatches by manager type and casts the arguments to FsProjectEventArgs; returning
        /// false tells the weak event manager the event was not handled here.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(ProjectLoadedWeakEventManager))
            {
                OnProjectLoaded(sender, (FsProjectEventArgs)e);
                return true;
            }
            if (managerType == typeof(ProjectClosedWeakEventManager))
            {
                OnProjectClosed(sender, (FsProjectEventArgs)e);
                return true;
            }
            return false;
        }
        #endregion

        private void OnProjectClosed(object sender, FsProjectEventArgs fsProjectEventArgs) {
            Unbind();
        }

        #region 绑定到ErrorReportService
        /// <summary>
        /// Removing the handler before adding keeps it attached only once when Bind runs again,
        /// such as on a load event after the constructor already bound.
        /// </summary>
        private void Bind()
        {
            Errors = _errorReportService.Errors;
            // 订阅集合改变
            Errors.CollectionChanged -= OnErrorsCollectionChanged;
            Errors.CollectionChanged += OnErrorsCollectionChanged;

        }



        private void OnProjectLoaded(object sender, FsProjectEventArgs fsProjectEventArgs) {
            Bind();
        }

        /// <summary>
        /// Checks the backing field because the Errors getter never returns null; setting Errors to
        /// null raises the notifications so the view falls back to the empty collection.
        /// </summary>
        private void Unbind() {
            if (_errors!=null)
            {
                Errors.CollectionChanged -= OnErrorsCollectionChanged;
                Errors = null;
            }
        }
        #endregion
    }
}
