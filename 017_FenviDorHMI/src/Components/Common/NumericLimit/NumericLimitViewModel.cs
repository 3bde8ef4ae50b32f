/*
 * Edits a numeric limit through two child variable editors, one for the minimum and one for the
 * maximum, which run together under an all-active conductor. OnInitialize creates and activates
 * both children but binds them to the model's MinLimit and MaxLimit only when UseLimit is set.
 * NumericalLimit repeats that binding, so calling it after UseLimit turns on binds children that
 * were left unbound at start. Locate takes one identity frame from the locating context and hands
 * the rest to the matching child. A few plain notifying properties carry view state such as
 * blinking and typed-in limit text.
 */
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Common.NotificationSettings;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;

using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using FenviDor.Services;
using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;

using Csla;
using Csla.Core;
using Torvoto.Core;
using System.Threading.Tasks;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Common.NumericLimit
{
    /// <summary>
    /// AllActive keeps both child editors active at the same time rather than switching between
    /// them.
    /// </summary>
    public class NumericLimitViewModel : ConductorWithModel<object, NumericLimitInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;

        private VariableViewModel _minVariableView;
        private VariableViewModel _maxVariableView;
        private bool _canInputValue;
        /// <summary>
        /// CanBlink starts as true, while CanInputValue starts as false.
        /// </summary>
        private bool _canBlink = true;
        private string _inputMaxValue;
        private string _inputMinValue;

        /// <summary>
        /// 最小值
        /// </summary>
        [NotNull]
        public VariableViewModel MinVariableView
        {
            get => _minVariableView;
            private set
            {
                if (value == _minVariableView)
                    return;

                _minVariableView = value;
                NotifyOfPropertyChange(() => MinVariableView);
            }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        [NotNull]
        public VariableViewModel MaxVariableView
        {
            get => _maxVariableView;
            private set
            {
                if (value == _maxVariableView)
                    return;

                _maxVariableView = value;
                NotifyOfPropertyChange(() => MaxVariableView);
            }
        }

        public bool CanBlink
        {
            get => _canBlink;
            set
            {
                if (value == _canBlink)
                    return;

                _canBlink = value;
                NotifyOfPropertyChange(() => CanBlink);
            }
        }

        public bool CanInputValue
        {
            get => _canInputValue;
            set
            {
                if (value == _canInputValue)
                    return;

                _canInputValue = value;
                NotifyOfPropertyChange(() => CanInputValue);
            }
        }

        /// <summary>
        /// The setter compares with == and notifies only when the text differs; null and an empty
        /// string count as different values.
        /// </summary>
        public string InputMaxValue
        {
            get => _inputMaxValue;
            set
            {
                if (value == _inputMaxValue)
                    return;

                _inputMaxValue = value;
                NotifyOfPropertyChange(() => InputMaxValue);
            }
        }

        public string InputMinValue
        {
            get => _inputMinValue;
            set
            {
                if (value == _inputMinValue)
                    return;

                _inputMinValue = value;
                NotifyOfPropertyChange(() => InputMinValue);
            }
        }




        public NumericLimitViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Both children are activated even when no limit is used, so they already exist when
            // binding happens later.
            MinVariableView = _resolver.Resolve<VariableViewModel>();
            ActivateItem(MinVariableView);
            MaxVariableView = _resolver.Resolve<VariableViewModel>();
            ActivateItem(MaxVariableView);
            // Example: a model with UseLimit set to false leaves both children without a model
            // until NumericalLimit runs after UseLimit becomes true.
            if (Model != null && Model.UseLimit)
            {
                MinVariableView.Model = Model?.MinLimit;
                MaxVariableView.Model = Model?.MaxLimit;
            }
        }


        /// <summary>
        /// Requires Model to be set; when UseLimit is false it leaves the children's current models
        /// in place rather than clearing them.
        /// </summary>
        public void NumericalLimit()
        {
            if (Model.UseLimit)
            {
                MinVariableView.Model = Model.MinLimit;
                MaxVariableView.Model = Model.MaxLimit;
            }

        }


        #region ILocator



        /// <inheritdoc />
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Dequeue consumes the first frame, so the HasFrame checks below ask whether any
            // frames remain for the child.
            var propLocationInfo = locatingContext.Dequeue<IdentityLocationFrame>();
            // Example: a MinLimit frame followed by another frame goes to the min editor. A lone
            // MinLimit frame, or any other frame, ends here with a completed task.
            if (propLocationInfo == NumericLimitLocationTable.MinLimit && locatingContext.HasFrame)
            {
                return MinVariableView.Locate(locatingContext, token, errorCallback);
            }
            else if (propLocationInfo == NumericLimitLocationTable.MaxLimit &&
                     locatingContext.HasFrame)
            {
                return MaxVariableView.Locate(locatingContext, token, errorCallback);
            }

            return TaskExtensions.FromResult();
        }

        #endregion
    }
}
