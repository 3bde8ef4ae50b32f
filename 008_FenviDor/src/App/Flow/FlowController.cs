/*
 * Builds a flow controller on the generic record base with ItemKey and CompositeKey, registering
 * itself before setting Mode to 8.
 */
using System.Runtime.CompilerServices;
using occGFA0yk1r0L5l4dL5;
using PRMkeDdcJdNj8GCAhnw;
using App.Keys;

namespace App.Flow {
    internal partial class FlowController : GenericRecordBase<ItemKey, CompositeKey> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FlowController() {
            InitializeBase(this);
            Mode = 8u;
        }
    }
}
