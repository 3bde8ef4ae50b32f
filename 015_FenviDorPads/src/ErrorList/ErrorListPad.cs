using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using FenviDor.Workbench;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Pads.ErrorList
{
    /// <summary>
    /// The error list pad: shows the errors, warnings and messages that checks and builds report
    /// through <see cref="IErrorPad"/>, filtered by kind (<see cref="ErrorViewModel"/>).
    /// One instance serves the workbench and the error reporters.
    /// </summary>
    public class ErrorListPad : AbstractPadContent, IErrorPad
    {
        private static ErrorListPad _instance;

        private readonly ErrorViewModel _viewModel = new ErrorViewModel();

        private ContentControl _control;

        public ErrorListPad()
        {
            _instance = this;
        }

        /// <summary>
        /// The pad the workbench shows: its pad descriptor makes it (the constructor keeps it) on first use;
        /// a pad of its own where no workbench holds one.
        /// </summary>
        public static ErrorListPad Instance
        {
            get
            {
                var descriptor = _instance == null && WorkbenchSingleton.Workbench != null ? WorkbenchSingleton.Workbench.GetPad(typeof(ErrorListPad)) : null;
                if (descriptor != null)
                {
                    return (ErrorListPad)descriptor.PadContent;
                }
                return _instance ?? new ErrorListPad();
            }
        }

        public override object Control
        {
            get
            {
                if (_control == null)
                {
                    _control = new ContentControl { Content = new ErrorView { DataContext = _viewModel } };
                }
                return _control;
            }
        }

        public bool HasErrors
        {
            get { return _viewModel.ErrorsSource.Any(t => t.ErrorType == ErrorType.Error); }
        }

        public void BringToFront()
        {
            new ErrorPadImpl().BringToFront();
        }

        public void AddError(ErrorItem error)
        {
            if (error == null)
            {
                throw new ArgumentNullException("error");
            }
            var item = new ErrorViewItem(error.ErrorType, error.Description, error.Location);
            // The list the view binds changes on the UI thread, in the order reported (a build reports from its pool thread).
            Caliburn.Micro.Execute.BeginOnUIThread(() => _viewModel.ErrorsSource.Add(item));
        }

        public void ClearErrors()
        {
            Caliburn.Micro.Execute.BeginOnUIThread(() => _viewModel.ErrorsSource.Clear());
        }

        public void ResetErrors(List<ErrorItem> errorList)
        {
            ClearErrors();
            foreach (ErrorItem error in errorList ?? new List<ErrorItem>())
            {
                AddError(error);
            }
        }
    }
}
