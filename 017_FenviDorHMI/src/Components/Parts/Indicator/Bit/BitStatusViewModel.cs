/*
 * Wraps one BitStatusInfo for display and adds a view-only AddressAbbreviation string, which
 * raises change notification only when the new value differs.
 */
using Caliburn.Micro;
using Torvoto.Annotations;
namespace FenviDor.Hmi.Components.Parts.Indicator.Bit;
public class BitStatusViewModel : PropertyChangedBase
{
    public BitStatusViewModel([NotNull] BitStatusInfo model)
    {
        Ensure.Argument.NotNull(model, "model");

        Model = model;
    }

    /// <summary>
    /// Holds null until AddressAbbreviation is first assigned.
    /// </summary>
    private string _addressAbbreviation = null!;

    [NotNull]
    public BitStatusInfo Model { get; }
    public string AddressAbbreviation
    {
        get { return _addressAbbreviation; }
        set
        {
            if (value == _addressAbbreviation) return;
            _addressAbbreviation = value;
            NotifyOfPropertyChange(() => AddressAbbreviation);
        }
    }
}
