/*
 * Sorts window models by Type, then by Id within the same type.
 */
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Hmi.Window
{
    public static class WindowExtensions
    {
        public static IEnumerable<IHmiWindowModel> OrderByTypeThenId(this IEnumerable<IHmiWindowModel> windows)
        {
            // OrderBy is stable and deferred, so windows with equal type and id keep their input
            // order, and sorting happens only when the result is enumerated.
            return windows.OrderBy(model => model.Type).ThenBy(t => t.Id);
        }
    }
}
