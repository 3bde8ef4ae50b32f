/*
 * Holds an auto-loop indicator's Frequency and StatusCount as CSLA managed properties and fills
 * them from an AutoLoopData record in Load. Load must run first, because it stores the event
 * aggregator that PropertyHasChanged later uses without a null check. After that, each StatusCount
 * change publishes a TagStatusCountChangedMessage with the new count before the base class's own
 * change handling runs.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Csla;
using Csla.Core;
using FenviDor.Components.Parts.SwitchPart;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.Indicator.AutoLoop
{
    [Serializable]
    public class AutoLoopInfo : DataModelBase<AutoLoopInfo, AutoLoopData>
    {
        public static readonly PropertyInfo<int> FrequencyProperty =
            RegisterProperty<int>(c => c.Frequency);

        public static readonly PropertyInfo<int> StatusCountProperty =
            RegisterProperty<int>(c => c.StatusCount);

        /// <summary>
        /// Set only by Load; a StatusCount change before Load would dereference it while it is
        /// still null.
        /// </summary>
        private IEventAggregator _eventAggregator;

        public int Frequency
        {
            get
            {
                return GetProperty(FrequencyProperty);
            }
            set
            {
                SetProperty(FrequencyProperty, value);
            }
        }

        public int StatusCount
        {
            get
            {
                return GetProperty(StatusCountProperty);
            }
            set
            {
                SetProperty(StatusCountProperty, value);
            }
        }

        [NotNull]
        public AutoLoopInfo Load([NotNull] AutoLoopData data, [NotNull] IEventAggregator eventAggregator)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");

            _eventAggregator = eventAggregator;

            // Data is assigned before the properties are copied, so the record is attached even
            // though the loaded values come from it.
            Data = data;

            // Values are written inside CSLA's BypassPropertyChecks scope, which skips the
            // authorization and rule checks of normal writes; the aggregator is already stored, so
            // any change handling these writes cause can use it.
            using (BypassPropertyChecks)
            {
                Frequency = data.Frequency;
                StatusCount = data.StatusCount;
            }

            return this;
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // Compares by PropertyInfo instance, so only StatusCount publishes; Frequency changes
            // go straight to the base handling.
            if (property == StatusCountProperty)
            {
                _eventAggregator.Publish(new TagStatusCountChangedMessage()
                {
                    StatusCount = StatusCount
                });
            }
            base.PropertyHasChanged(property);
        }
    }
}
