/*
 * Holds one editable bit state (negative-logic flag, blink type, blink rate) loaded from a
 * BitStatusData, and keeps it in step with its sibling in the owning BitStatusList. Flipping the
 * flag on one item gives the other item the opposite value, and picking a blink type resets the
 * rate.
 */
using Torvoto.Annotations;
using FenviDor.Model;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.Indicator.BitStatus;
using Csla;
using Csla.Core;
namespace FenviDor.Hmi.Components.Parts.Indicator.Bit;
public class BitStatusInfo : DataModelBase<BitStatusInfo, BitStatusData>
{
    public static readonly PropertyInfo<bool> IsNegativeLogicProperty = RegisterProperty<bool>(c => c.IsNegativeLogic);
    public bool IsNegativeLogic
    {
        get { return GetProperty(IsNegativeLogicProperty); }
        set { SetProperty(IsNegativeLogicProperty, value); }
    }

    public static readonly PropertyInfo<BlinkType> BlinkTypeProperty = RegisterProperty<BlinkType>(c => c.BlinkType);
    public BlinkType BlinkType
    {
        get { return GetProperty(BlinkTypeProperty); }
        set { SetProperty(BlinkTypeProperty, value); }
    }

    public static readonly PropertyInfo<int> BlinkRateProperty = RegisterProperty<int>(c => c.BlinkRate);
    public int BlinkRate
    {
        get { return GetProperty(BlinkRateProperty); }
        set { SetProperty(BlinkRateProperty, value); }
    }

    [NotNull]
    public BitStatusInfo Load([NotNull] BitStatusData data)
    {
        Ensure.Argument.NotNull(data, "data");

        Data = data;
        // Bypassing checks keeps the stored values as loaded, so the pairing and blink-rate
        // reactions in PropertyHasChanged do not fire during load.
        using (BypassPropertyChecks)
        {
            IsNegativeLogic = data.IsNegativeLogic;
            BlinkType = data.BlinkType;
            BlinkRate = data.BlinkRate;
        }

        return this;
    }

    protected override void PropertyHasChanged(IPropertyInfo property)
    {
        if (property == IsNegativeLogicProperty)
        {
            var parent = Parent as BitStatusList;
            // Item 0 pairs with item 1, and every other index pairs with item 0. The sibling's own
            // handler then writes back the inverse of its new value, which equals this item's
            // value.
            var idx = parent!.IndexOf(this) == 0 ? 1 : 0;
            parent[idx].IsNegativeLogic = !IsNegativeLogic;
        }
        else if (property == BlinkTypeProperty)
        {
            BlinkRate = BlinkType == BlinkType.None ? 0 : 5;
        }
        base.PropertyHasChanged(property);
    }
}
