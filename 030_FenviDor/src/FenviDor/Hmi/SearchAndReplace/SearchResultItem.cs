/*
 * Holds one search hit for data binding. It keeps a fixed Location plus editable target text,
 * selection, address, source tag, result id, and an error flag with a message. Each property
 * raises a property-change notification through PropertyChangedBase when assigned. Location is set
 * once in the constructor and never changes, while every other member is settable and filled in by
 * callers after construction.
 */
using Torvoto.Annotations;
using Torvoto.Model;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using System;
using System.Runtime.CompilerServices;

namespace FenviDor.Hmi.SearchAndReplace
{
    public class SearchResultItem:PropertyChangedBase
    {
        /// <summary>
        /// Set only in the constructor after the null check, so Location never returns null.
        /// </summary>
        private readonly Location location;
        private string target;
        private bool isSelected;
        private AddressInfo address;
        private string sourceTag;
        private string addressText;
        private string addressDescription;
        private Guid resultId;
        private bool isError;
        private string message;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SearchResultItem([NotNull] Location location,[NotNull] string target)
        {
            if (location == null) throw new ArgumentNullException("location");
            if (target == null) throw new ArgumentNullException("target");
            this.location = location;
            // Assigning through the property rather than the field raises a Target change
            // notification during construction.
            this.Target = target;
        }

        [NotNull]
        public Location Location
        {
            get { return this.location; }
        }

        public string Target
        {
            get { return this.target; }
            set
            {
                // String == compares by value, so setting the same text again raises no
                // notification.
                if (value == this.target) return;
                this.target = value;
                NotifyOfPropertyChange(() => Target);
            }
        }

        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (value == this.isSelected) return;
                this.isSelected = value;
                NotifyOfPropertyChange(() => IsSelected);
            }
        }

        public AddressInfo Address
        {
            get { return this.address; }
            set
            {
                // No equality check here, so every assignment raises a notification, even of the
                // same AddressInfo.
                this.address = value;
                NotifyOfPropertyChange(() => Address);
            }
        }

        public string SourceTag
        {
            get { return this.sourceTag; }
            set
            {
                if (value == this.sourceTag) return;
                this.sourceTag = value;
                NotifyOfPropertyChange(() => SourceTag);
            }
        }

        public string AddressText
        {
            get
            {
                return this.addressText;
            }
            set
            {
                // Like Address and Message, this setter notifies on every assignment, including an
                // unchanged string.
                this.addressText = value;
                NotifyOfPropertyChange(() => AddressText);
            }
        }

        public string AddressDescription
        {
            get { return this.addressDescription; }
            set
            {
                if (value == this.addressDescription) return;
                this.addressDescription = value;
                NotifyOfPropertyChange(() => AddressDescription);
            }
        }

        public Guid ResultId
        {
            get { return this.resultId; }
            set
            {
                // Guid == compares by value, and Guid.Empty is the starting value until one is
                // assigned.
                if (value == this.resultId) return;
                this.resultId = value;
                NotifyOfPropertyChange(() => ResultId);
            }
        }

        public bool IsError
        {
            get { return this.isError; }
            set
            {
                // Only a real change from false to true or back notifies listeners.
                if (value == this.isError) return;
                this.isError = value;
                NotifyOfPropertyChange(() => IsError);
            }
        }

        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }
    }
}
