/*
 * Keeps a short text form of one bound address current. Setting the address attaches weak
 * listeners to it and its nested raw data. Relevant property changes, child changes and
 * label-selection messages for that address all request one recompute, queued on the message loop.
 * A flag folds requests made before the queued work runs into a single recompute. For formula
 * addresses, that recompute first fills device, register key and main address from the recipe
 * fields.
 */
using Caliburn.Micro;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Services;
using FenviDor.Workbench;
using FenviDor.WeakEventManagers;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace FenviDor.Hmi.Address
{
	/// <summary>
	/// A view model that can show the abbreviated address of another view model.
	/// </summary>
	public class AddressAbbreviation : PropertyChangedBase, IWeakEventListener, IHandle<AddressLabelSelectedMessage>
	{
		private readonly IMessageLoop _messageLoop;
		/// <summary>
		/// True from the moment an update is queued until the queued work finishes; while set,
		/// further update requests are dropped.
		/// </summary>
		private bool _updatingAbbreviation;

		private NewAddressInfo _address;

		/// <summary>
		/// Gets the value of the <see cref="Address"/> property.
		/// </summary>
		public NewAddressInfo Address
		{
			get => _address;
			private set
			{
				// Reassigning the same instance stops here, so no listeners are added twice and no
				// recompute is queued.
				if (value == _address) return;

				if (_address != null)
				{
					// The empty name matches the registration below, which listens for every
					// property of the address.
					PropertyChangedEventManager.RemoveListener(_address, this, string.Empty);
					ChildChangedEventManager.RemoveListener(_address, this);
				}

				_address = value;

				if (_address != null)
				{
					PropertyChangedEventManager.AddListener(_address, this, string.Empty);
					ChildChangedEventManager.AddListener(_address, this);
				}

				// Queues a recompute even when the new value is null, which later yields an empty
				// abbreviation.
				OnAddressChanged();
				NotifyOfPropertyChange(() => Address);
			}
		}

		public static readonly string AbbreviationName = "Abbreviation";
		private string _abbreviation;

		/// <summary>
		/// Gets the address' abbreviation.
		/// </summary>
        public string Abbreviation
        {
            get => _abbreviation;
            private set
            {
                if (value == _abbreviation) return;
                _abbreviation = value;
                NotifyOfPropertyChange(() => Abbreviation);
            }
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="AddressAbbreviation"/> class.
		/// </summary>
		/// <param name="messageLoop">A <see cref="IMessageLoop"/> instance.</param>
		/// <param name="eventAggregator">A <see cref="IEventAggregator"/> instance.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="messageLoop"/>
		/// <para>— or —</para>
		/// <paramref name="eventAggregator"/> is <see langword="null"/>.
		/// </exception>
		public AddressAbbreviation([NotNull] IMessageLoop messageLoop, [NotNull] IEventAggregator eventAggregator)
		{
			_messageLoop = messageLoop ?? throw new ArgumentNullException(nameof(messageLoop));
			if (eventAggregator == null) throw new ArgumentNullException(nameof(eventAggregator));

			eventAggregator.Subscribe(this);
		}

		/// <summary>
		/// Returns this instance so creation and binding can be chained; null is rejected, so only
		/// the private setter can clear the address.
		/// </summary>
		public AddressAbbreviation Initialize([NotNull] NewAddressInfo address)
		{
			if (address == null) throw new ArgumentNullException(nameof(address));

			Address = address;
			return this;
		}

		/// <summary>
		/// Occurs when the <see cref="Address"/> property has changed.
		/// </summary>
		private void OnAddressChanged()
		{
			UpdateAbbreviation();
		}
		/// <summary>
		/// Occurs when something in the <see cref="Address"/> property has changed.
		/// </summary>
		private void AddressOnChildChanged(ChildChangedEventArgs e)
		{
			var args = e.PropertyChangedArgs;
			if (args != null)
			{
				// Only changes to the raw part of the current address count; other child objects
				// are ignored.
				if (e.ChildObject == Address.Raw && CheckRawProperty(args.PropertyName))
				{
					UpdateAbbreviation();
				}
			}
		}
		/// <summary>
		/// Occurs when a property in the <see cref="Address"/> property has changed.
		/// </summary>
		private void AddressOnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (CheckProperty(e.PropertyName))
			{
				UpdateAbbreviation();
			}
		}

		/// <summary>
		/// Updates the abbreviation.
		/// </summary>
		private void UpdateAbbreviation()
		{
			if (_updatingAbbreviation) return;

			_updatingAbbreviation = true;
			
            // The abbreviation changes later on the loop, not before this method returns.
            _messageLoop.InvokeAsyncAndForget(UpdateAbbreviationInternal);
		}
		/// <summary>
		/// Updates the abbreviation.
		/// </summary>
		private void UpdateAbbreviationInternal()
		{
			if (Address == null)
			{
				Abbreviation = string.Empty;
			}
			else
			{
				//更新配方CPU
				if (Address.IsFormula)
				{
					// Takes the first recipe-type device of the current project; if there is none,
					// the raw device id is left as it is.
					var cpu = HmiServices.ProjectService.CurrentProject.Services.DeviceService.Devices.FirstOrDefault(x => x.DeviceType == DeviceType.Recipe);
					if (Address.Raw != null)
					{
						if (cpu != null)
						{
							// If these raw writes raise change notifications, they arrive while
							// the flag is still set and queue no further update.
							Address.Raw.DeviceId = cpu.Id;
						}
						Address.Raw.FormulaRegisterId = new FormulaLibrary.FormulaRegisterKey(Address.RecipeId, FormulaLibrary.FormulaRegisterType.Word);
						// The main address comes from the last underscore-separated segment, e.g.
						// "W_12" gives 12; text without underscores is parsed whole, and a
						// non-numeric segment leaves the main address unchanged.
						if (uint.TryParse(Address.RecipeAddress.Split('_').LastOrDefault(), out var index))
						{
							Address.Raw.MainAddress = index;
						}
					}
				}
				Abbreviation = AddressHelper.GetAbbreviation(Address, Address.DeviceService, Address.AddressLabelService, 0, Address.IsFormula, Address.RecipeAddress);
			}
			// Cleared only after the new text is set, so changes made during the recompute wait
			// for the next trigger.
			_updatingAbbreviation = false;
			
		}

		public void Handle(AddressLabelSelectedMessage message)
		{
			// Reference comparison: only a message about this very address instance triggers a
			// recompute.
			if (message.Model == Address)
			{
				UpdateAbbreviation();
			}
		}

		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(PropertyChangedEventManager))
			{
				AddressOnPropertyChanged((PropertyChangedEventArgs) e);
				return true;
			}
			else if (managerType == typeof(ChildChangedEventManager))
			{
				AddressOnChildChanged((ChildChangedEventArgs) e);
				return true;
			}
			// False tells the calling manager that this listener did not handle the event.
			return false;
		}

		private static bool CheckProperty(string propertyName)
		{
			// An empty name means all properties changed, so it also triggers a recompute.
			return propertyName == NewAddressInfo.IsLabelAddressProperty.Name
			    || propertyName == NewAddressInfo.AddressLabelIdProperty.Name
			    || propertyName == NewAddressInfo.UseIndexProperty.Name
			    || propertyName == NewAddressInfo.IndexAddressProperty.Name
			    || propertyName == NewAddressInfo.RawProperty.Name
			    || propertyName == NewAddressInfo.AddressTypeProperty.Name
			    || propertyName == string.Empty;
		}

		private static bool CheckRawProperty(string propertyName)
		{
			return propertyName == AddressRawInfo.MainAddressProperty.Name
			    || propertyName == AddressRawInfo.SubAddressProperty.Name
			    || propertyName == AddressRawInfo.RegisterIdProperty.Name
			    || propertyName == AddressRawInfo.DeviceIdProperty.Name
			    || propertyName == AddressRawInfo.FormulaRegisterIdProperty.Name
			    || propertyName == AddressRawInfo.UseWordRegisterAsBitProperty.Name
			    || propertyName == AddressRawInfo.SubAddressIndexProperty.Name;
		}
	}
}
