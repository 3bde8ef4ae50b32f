/*
 * Declares an internal class with no members, so it has no behavior.
 */
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartQuery
{
    class TrendChartQueryAddressProvider
    {
    }
}
