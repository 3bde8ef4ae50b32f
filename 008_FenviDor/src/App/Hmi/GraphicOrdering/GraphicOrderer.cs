/*
 * Supplies an HMI window's graphics in ascending ZIndex order for layout creation, pairing the
 * window model with a graphic factory that GraphicTupleFactory uses to build each result.
 */
namespace App.Hmi.GraphicOrdering
{
    using System.Linq;
    using System.Windows;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Window;

    internal class GraphicOrderer : DrawableBase
    {
        private readonly HmiWindowModel _model;
        private readonly IGraphicFactory _factory;

        public GraphicOrderer([NotNull] HmiWindowModel model, [NotNull] IGraphicFactory factory)
        {
            if (model == null)
            {
                throw new System.ArgumentNullException("model");
            }
            if (factory == null)
            {
                throw new System.ArgumentNullException("factory");
            }
            this._model = model;
            this._factory = factory;
        }

        public System.Collections.Generic.IEnumerable<System.Tuple<uint, GraphicLayoutInfo>> GetOrderedGraphics(System.Windows.Vector a, ServiceHost.BuildContext b)
        {
            // OrderBy is stable, so ZIndex values 3, 1, 1 come out as 1, 1, 3, with the two 1s
            // kept in model order and lower ZIndex graphics enumerated first.
            return GraphicTupleFactory.EnumerateElementCreator(_model.Graphics.OrderBy(t => t.ZIndex), a, b, _factory);
        }
    }
}
