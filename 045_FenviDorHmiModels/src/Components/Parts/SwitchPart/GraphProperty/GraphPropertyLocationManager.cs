/*
 * Resolves location frames for a graph property model. GetDataCore takes the next identity frame
 * from the locating context. If that frame is the Graph frame, it reports whether the model uses a
 * graph and hands the graph id to the optional callback. Any other frame raises
 * NotRecognizedLocationFrameException, so only frames from GraphPropertyLocationTable can be
 * routed here.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty
{
	public class GraphPropertyLocationManager : LocationManager
	{
		private readonly IGraphPropertyModel _model;

        public GraphPropertyLocationManager([NotNull] IGraphPropertyModel model)
        {
            if (model == null)
            {
                throw new System.ArgumentNullException("model");
            }
            _model = model;
        }

        #region Overrides of LocationManager

        protected override bool GetDataCore(LocatingContext locatingContext, System.Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new System.ArgumentNullException("locatingContext");
            }

            // Dequeue takes the frame as an IdentityLocationFrame, which is the type that
            // GraphPropertyLocationTable.Graph has.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            // Compares against the shared static Graph frame from GraphPropertyLocationTable.
            if (frame == GraphPropertyLocationTable.Graph)
            {
                // When UseGraph is false the location counts as absent: the method returns false
                // and getData is never called, even though an Id may be stored.
                if (_model.UseGraph)
                {
                    // The callback is optional, so a caller can test that the location exists
                    // without reading the id.
                    if (getData != null)
                    {
                        getData.Invoke(_model.Id);
                    }
                    
                    return true;
                }
                
                return false;
            }
            
            throw new NotRecognizedLocationFrameException(frame);
        }

        #endregion
    }
}
