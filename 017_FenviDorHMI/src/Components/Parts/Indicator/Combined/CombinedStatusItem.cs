/*
 * Wraps an optional CombinedStatusInfo for binding, together with a condition provider built from
 * it and a flag that marks a missing model. An instance is obtained through the resolver, and
 * Initialize then sets all three properties in one pass. Each private setter raises change
 * notification only when the value actually differs.
 */
using System;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;

namespace FenviDor.Hmi.Components.Parts.Indicator.Combined
{
    public class CombinedStatusItem : PropertyChangedBase
    {
        /// <summary>
        /// Used only by Initialize, which resolves a new condition provider on every call.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        [CanBeNull]
        private CombinedStatusInfo _model;

        private bool _isError;

        private CombinedStatusConditionProvider _conditionProvider;

        [CanBeNull]
        public CombinedStatusInfo Model
        {
            get { return _model; }
            private set
            {
                // This is a reference comparison unless CombinedStatusInfo overloads ==, so
                // assigning the same instance again raises no notification.
                if (value == _model)
                {
                    return;
                }

                _model = value;
                NotifyOfPropertyChange(() => Model);
            }
        }

        public bool IsError
        {
            get { return _isError; }
            private set
            {
                if (value == _isError)
                {
                    return;
                }

                _isError = value;
                NotifyOfPropertyChange(() => IsError);
            }
        }

        public CombinedStatusConditionProvider ConditionProvider
        {
            get { return _conditionProvider; }
            private set
            {
                if (Equals(value, _conditionProvider))
                {
                    return;
                }

                _conditionProvider = value;
                NotifyOfPropertyChange(() => ConditionProvider);
            }
        }

        public CombinedStatusItem([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            _resolver = resolver;
        }

        [NotNull]
        public CombinedStatusItem Initialize([CanBeNull] CombinedStatusInfo info)
        {
            Model = info;
            ConditionProvider = _resolver.Resolve<CombinedStatusConditionProvider>().Initialize(info);
            // Set after the provider is resolved, so a null info still yields a provider
            // initialized with null, with IsError true.
            IsError = info == null;
            return this;
        }
    }
}
