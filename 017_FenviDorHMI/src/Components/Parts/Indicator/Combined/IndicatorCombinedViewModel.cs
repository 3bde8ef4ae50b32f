/*
 * Drives the combined indicator editor: it activates child view models for the address and the
 * invalid-input settings, shows a live list of status items, and opens one detail view for the
 * selected status. The list projects the model's statuses and appends one extra item built from
 * null. Setting StatusCount grows or trims the model's status collection to that size and
 * publishes a count. Locate routes a location path to the matching child, creating fresh child
 * view models on the way.
 */
using System.Collections.ObjectModel;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common.InvalidInput;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.View;
using ContinuousLinq;
namespace FenviDor.Hmi.Components.Parts.Indicator.Combined;
public class IndicatorCombinedViewModel : ConductorWithModel<object, IndicatorCombinedInfo>.Collection.AllActive, ILocator
{
    private readonly IDependencyResolver _resolver;
    private readonly IEventAggregator _eventAggregator;
    private SmartAddressViewModel? _addressView;
    private InvalidInputViewModel? _invalidInputView;

    private ReadOnlyContinuousCollection<CombinedStatusItem>? _statuses;
    private CombinedStatusItem? _selectedStatus;
    private CombinedStatusViewModel? _statusView;
    private int _statusCount = 0;

    /// <summary>
    /// Marked not-null, but stays null until OnInitialize assigns it.
    /// </summary>
    [NotNull]
    public SmartAddressViewModel? AddressView
    {
        get { return _addressView; }
        private set
        {
            if (value == _addressView) return;
            _addressView = value;
            NotifyOfPropertyChange(() => AddressView);
        }
    }

    public InvalidInputViewModel? InvalidInputView
    {
        get
        {
            return _invalidInputView;
        }
        private set
        {
            if (value == _invalidInputView) return;
            _invalidInputView = value;
            NotifyOfPropertyChange(() => InvalidInputView);
        }
    }

    public ReadOnlyContinuousCollection<CombinedStatusItem>? Statuses
    {
        get { return _statuses; }
        private set
        {
            if (value == _statuses) return;
            _statuses = value;
            NotifyOfPropertyChange(() => Statuses);
        }
    }

    public CombinedStatusItem? SelectedStatus
    {
        get { return _selectedStatus; }
        set
        {
            if (value == _selectedStatus) return;
            _selectedStatus = value;
            // Before initialization only the field is stored and no detail view is created.
            if (IsInitialized)
            {
                // A null or error item closes and drops the detail view; any other item reuses the
                // existing detail view, or creates and activates one, and points it at the item's
                // model.
                if (value != null && !value.IsError)
                {
                    if (StatusView == null)
                    {
                        StatusView = _resolver.Resolve<CombinedStatusViewModel>();
                        StatusView!.Model = value!.Model;

                        ActivateItem(StatusView);
                    }
                    else
                    {
                        StatusView!.Model = value!.Model;
                    }
                }
                else
                {
                    DeactivateItem(StatusView, true);
                    StatusView = null;
                }
            }
            NotifyOfPropertyChange(() => SelectedStatus);
        }
    }

    public CombinedStatusViewModel? StatusView
    {
        get { return _statusView; }
        private set
        {
            if (value == _statusView) return;
            _statusView = value;
            NotifyOfPropertyChange(() => StatusView);
        }
    }

    public int StatusCount
    {
        get { return _statusCount; }
        // A different count first resizes the model's statuses, then notifies, so listeners see
        // the resized collection.
        set
        {
            if (value == _statusCount) return;
            _statusCount = value;
            OnStatusCountChanged();
            NotifyOfPropertyChange(() => StatusCount);
        }
    }

    public IndicatorCombinedViewModel([NotNull] IDependencyResolver resolver, [NotNull] IEventAggregator eventAggregator)
    {
        Ensure.Argument.NotNull(resolver, "resolver");
        Ensure.Argument.NotNull(eventAggregator, "eventAggregator");

        _resolver = resolver;
        _eventAggregator = eventAggregator;
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();

        // The address child is created and activated first, bound to the model's current address;
        // ModelOnPropertyChanged rebinds it if the address is replaced.
        AddressView = _resolver.Resolve<SmartAddressViewModel>();
        AddressView.Model = Model.Address;
        ActivateItem(AddressView);

        InvalidInputView = _resolver.Resolve<InvalidInputViewModel>();
        InvalidInputView.Model = Model.InvalidInput!;
        ActivateItem(InvalidInputView);

        // This extra item, initialized with no status info, comes after all real statuses: for
        // three model statuses, Statuses holds four items and the last one is this one.
        var headLine = new ObservableCollection<CombinedStatusItem>()
        {
            _resolver.Resolve<CombinedStatusItem>().Initialize(null),
        };

        // Select and Concat come from ContinuousLinq, so the result follows later adds and
        // removals on Model.Statuses, including those made by OnStatusCountChanged.
        Statuses = Model.Statuses.Select(t => CreateCombinedStatusItem(t)).Concat(headLine.AsReadOnly());
        // Statuses always holds at least the extra item, so the first item is selected; with no
        // model statuses, that is the extra item itself.
        if (Statuses.Count > 0)
            SelectedStatus = Statuses[0];

        // From the initial 0, a nonzero count runs OnStatusCountChanged, which finds nothing to
        // add or remove but still publishes; with zero statuses the setter returns early and
        // nothing is published.
        StatusCount = Model.Statuses.Count;
    }

    protected override void ModelOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        base.ModelOnPropertyChanged(sender, e);

        if (e.PropertyName! == IndicatorCombinedInfo.AddressProperty.Name)
        {
            AddressView.Model = Model.Address;
        }
    }

    private CombinedStatusItem? CreateCombinedStatusItem(CombinedStatusInfo? info)
    {
        return _resolver.Resolve<CombinedStatusItem>().Initialize(info);
    }

    /// <summary>
    /// Brings Model.Statuses to StatusCount items. New statuses load with the model's data type,
    /// range, services and address case, and extra ones are removed from the end. With three
    /// statuses, a StatusCount of 5 adds two and a StatusCount of 1 removes the last two.
    /// </summary>
    private void OnStatusCountChanged()
    {
        var count = Model.Statuses.Count;
        if (StatusCount > count)
        {
            var needCount = StatusCount - count;
            var dataType = Model.GetDataType();
            for (int i = 0; i < needCount; i++)
            {
                Model.Statuses.Add(_resolver.Resolve<CombinedStatusInfo>().Load(
                    new CombinedStatusData(dataType),
                    dataType,
                    Model.GetMinimum(),
                    Model.GetMaximun(),
                    Model.DeviceService!,
                    Model.AddressLabelService!,
                    Model.GetAddressDataTypeCase()));
            }
        }
        else if (StatusCount < count)
        {
            var removeCount = count - StatusCount;
            for (int i = 0; i < removeCount; i++)
            {
                Model.Statuses.RemoveAt(Model.Statuses.Count - 1);
            }
        }

        // The published count is one more than StatusCount, so three statuses publish 4.
        _eventAggregator.Publish(new TagStatusCountChangedMessage
        {
            StatusCount = StatusCount + 1,
        });
    }

    /// <summary>
    /// Consumes one identity frame, plus one index frame for statuses, then hands the rest of the
    /// context to the chosen child.
    /// </summary>
    public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
    {
        var identityFrame = locatingContext.Dequeue<IdentityLocationFrame>();
        // The address is reachable only when it is the indicator's own; with IsSameAsSwitchAddress
        // on, the frame falls through to the completed task. The current address view is closed
        // and replaced by a fresh one bound to the model's address.
        if (identityFrame == IndicatorCombinedLocationTable.Address && !Model.IsSameAsSwitchAddress)
        {
            DeactivateItem(AddressView, true);
            AddressView = _resolver.Resolve<SmartAddressViewModel>();
            AddressView.Model = Model.Address;
            ActivateItem(AddressView);
            return AddressView.Locate(locatingContext, token, errorCallback);
        }
        else if (identityFrame == IndicatorCombinedLocationTable.InvalidAddress)
        {
            // Unlike the address path, the new invalid-input view is assigned but not activated.
            InvalidInputView = _resolver.Resolve<InvalidInputViewModel>();
            InvalidInputView.Model = Model.InvalidInput!;
            return InvalidInputView.Locate(locatingContext, token, errorCallback);
        }
        else if (identityFrame == IndicatorCombinedLocationTable.Statuses)
        {
            // The index frame picks the entry of Model.Statuses that the new detail view edits;
            // SelectedStatus is left unchanged.
            var indexFrame = locatingContext.Dequeue<IndexLocationFrame>();
            StatusView = _resolver.Resolve<CombinedStatusViewModel>();
            StatusView.Model = Model.Statuses[indexFrame.Index];
            return StatusView.Locate(locatingContext, token, errorCallback);
        }

        // Any other frame finishes at once without locating anything.
        return TaskExtensions.FromResult();
    }
}
