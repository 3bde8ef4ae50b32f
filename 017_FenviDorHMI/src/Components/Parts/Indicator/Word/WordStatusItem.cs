/*
 * View-facing wrapper for one word status entry. It exposes the entry's model, an error flag and a
 * condition text provider as change-notifying properties. Initialize sets all three in one call.
 * When the info is null, the item is marked as an error and the provider shows its fallback text.
 */
using System;
using System.Linq.Expressions;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    public class WordStatusItem : PropertyChangedBase
    {
        private readonly IDependencyResolver _resolver;


        /// <summary>
        /// Each setter in this class returns early when the value is unchanged, so no notification
        /// is raised.
        /// </summary>
        private WordStatusInfo _model;
        public WordStatusInfo Model
        {
            get { return _model; }
            private set
            {
                if (value == _model) return;

                _model = value;
                NotifyOfPropertyChange(() => Model);
            }
        }

        private bool _isError;
        public bool IsError
        {
            get { return _isError; }
            private set
            {
                if (value == _isError) return;

                _isError = value;
                NotifyOfPropertyChange(() => IsError);
            }
        }

        private WordStatusConditionProvider _conditionProvider;
        public WordStatusConditionProvider ConditionProvider
        {
            get { return _conditionProvider; }
            private set
            {
                if (Equals(value, _conditionProvider)) return;

                _conditionProvider = value;
                NotifyOfPropertyChange(() => ConditionProvider);
            }
        }


        public WordStatusItem([NotNull]IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }


        /// <summary>
        /// Each call resolves a new provider instead of reusing the current one.
        /// </summary>
        public WordStatusItem Initialize([CanBeNull]WordStatusInfo info, [CanBeNull]NewAddressInfo address)
        {
            Model = info;
            // IsError is true exactly when info is null.
            IsError = info == null;
            ConditionProvider = _resolver.Resolve<WordStatusConditionProvider>().Initialize(info, address);

            return this;
        }
    }
}
