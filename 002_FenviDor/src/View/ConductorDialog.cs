/*
 * Dialog conductor over a model that records the DialogResult passed to TryClose and keeps
 * CanConfirm in step with the model's validity. Model property, child and collection changes
 * schedule a single CanConfirm refresh on the message loop, skipped while one is pending;
 * OnInitialize computes the first value directly. Nested OneActive and AllActive conductors add
 * the same DialogResult and Confirm behaviour to their collection bases.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using Caliburn.Micro;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Hmi.Options;
using FenviDor.Workbench;

namespace FenviDor.View
{
    public class ConductorDialog<T, TModel> : ConductorWithModel<T,TModel>
        where T : class
        where TModel : class
    {
        /// <summary>
        /// Null until TryClose runs; set before base.TryClose, so code running during the close can
        /// read it.
        /// </summary>
        public bool? DialogResult { get; private set; }

        private readonly IMessageLoop _messageLoop;
        private readonly IDebugOptions _debugOptions;

        public bool CanConfirm
        {
            get
            {
                return _canConfirm;
            }
            private set
            {
                // Equal values return early, so no redundant change notification is raised.
                if (value == _canConfirm)
                {
                    return;
                }

                _canConfirm = value;
                NotifyOfPropertyChange(() => CanConfirm);
            }
        }
        /// <summary>
        /// Both dependencies are required; null throws ArgumentNullException before anything is
        /// stored.
        /// </summary>
        protected ConductorDialog([NotNull] IMessageLoop messageLoop, [NotNull] IDebugOptions debugOptions)
        {
            if (messageLoop == null)
            {
                throw new ArgumentNullException(nameof(messageLoop));
            }
            if (debugOptions == null)
            {
                throw new ArgumentNullException(nameof(debugOptions));
            }

            _messageLoop = messageLoop;
            _debugOptions = debugOptions;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            RefreshCanConfirmCore();
        }

        /// <summary>
        /// True from queuing a refresh until RefreshCanConfirmCore finishes, so a burst of model
        /// changes queues a single refresh.
        /// </summary>
        bool _refreshingConfirm;
        bool _canConfirm;

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshCanConfirm();
            base.ModelOnPropertyChanged(sender, e);
        }

        protected override void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
        {
            RefreshCanConfirm();
            base.ModelOnChildChanged(sender, e);
        }

        protected override void ModelOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshCanConfirm();
            base.ModelOnCollectionChanged(sender, e);
        }

        public void Confirm()
        {
            TryClose(true);
        }

        public override void TryClose(bool? dialogResult = null)
        {
            DialogResult = dialogResult;
            base.TryClose(dialogResult);
        }

        /// <summary>
        /// Example: ten property changes before the loop runs queue one call, which then reads
        /// IsValid after all ten.
        /// </summary>
        private void RefreshCanConfirm()
        {
            if (_refreshingConfirm)
            {
                return;
            }

            _refreshingConfirm = true;
            _messageLoop.InvokeAsyncAndForget(() => RefreshCanConfirmCore());
        }

        /// <summary>
        /// Leaves CanConfirm unchanged when the model is not ITrackStatus; with
        /// CheckConductorSavable off it becomes true. Clears the flag last so later changes can
        /// queue again.
        /// </summary>
        private void RefreshCanConfirmCore()
        {
            var model = Model as ITrackStatus;
            if (model != null)
            {
                CanConfirm = !_debugOptions.CheckConductorSavable || model.IsValid;
            }

            _refreshingConfirm = false;
        }

        /// <summary>
        /// Hides the base Collection, so these names resolve to the dialog variants with
        /// DialogResult and Confirm.
        /// </summary>
        public new class Collection
        {
            public class OneActive : ConductorWithModel<T, TModel>.Collection.OneActive
            {
                public bool? DialogResult { get; private set; }

                public void Confirm()
                {
                    TryClose(true);
                }

                public override void TryClose(bool? dialogResult = null)
                {
                    DialogResult = dialogResult;
                    base.TryClose(dialogResult);
                }
            }

            public class AllActive : ConductorWithModel<T, TModel>.Collection.AllActive
            {
                public bool? DialogResult { get; private set; }

                public void Confirm()
                {
                    TryClose(true);
                }

                public override void TryClose(bool? dialogResult = null)
                {
                    DialogResult = dialogResult;
                    base.TryClose(dialogResult);
                }
            }
        }
    }
}
