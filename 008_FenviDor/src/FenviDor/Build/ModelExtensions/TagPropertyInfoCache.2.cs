/*
 * Holds a text library Guid and a state number, both freely settable.
 */
using FenviDor.Build;

namespace FenviDor.Build.ModelExtensions
{
    public class TagPropertyInfoCache
    {
        public System.Guid TextLibId { get; set; }
        public int stateID { get; set; }
    }
}
