/*
 * Builds the list of bit states from a BitStatusDataList by resolving a fresh BitStatusInfo for
 * each data entry and loading it before adding, in the data's order.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Model;
using FenviDor.Hmi.Models.Components.Parts.Indicator.BitStatus;
namespace FenviDor.Hmi.Components.Parts.Indicator.Bit;
public class BitStatusList : DataModelListBase<BitStatusList, BitStatusInfo, BitStatusDataList>
{
    private readonly IDependencyResolver _resolver;

    public BitStatusList([NotNull] IDependencyResolver resolver)
    {
        Ensure.Argument.NotNull(resolver, "resolver");

        _resolver = resolver;
    }

    [NotNull]
    public BitStatusList Load([NotNull] BitStatusDataList data)
    {
        Ensure.Argument.NotNull(data, "data");

        // Adds run with data syncing suppressed while the list is filled from the existing data
        // entries.
        using (SuppressSyncData)
        {
            foreach (var i in data)
            {
                Add(_resolver.Resolve<BitStatusInfo>().Load(i));
            }
        }

        return this;
    }
}
