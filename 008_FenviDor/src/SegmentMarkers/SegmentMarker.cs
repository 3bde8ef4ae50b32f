/*
 * Payload type based on GenericPayloadBase<DotRenderState> whose constructor passes the new
 * instance to aO4sbOSLnhPivTKpBjD3.
 */
using System.Runtime.CompilerServices;
using krowtIHTOsfPLUiWGLf;
using xykpVlHPFhOieKRrQVM;

namespace SegmentMarkers
{
    internal partial class SegmentMarker : GenericPayloadBase<DotRenderState>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SegmentMarker()
        {
            aO4sbOSLnhPivTKpBjD3(this);
        }
    }
}
