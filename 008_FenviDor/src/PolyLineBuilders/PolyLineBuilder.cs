namespace PolyLineBuilders
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Windows;


    using Torvoto.Annotations;
    using FenviDor.Hmi.Models.Components.Graphicses.PolyLine;

    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

    using vdrEVEEde8c4nscPc36;

    using k5VMHD1gnDkUGH3mB2Y;

    using F5VwIRT960nifE2WbLE;

    #endregion Using Directives


    /// <summary>
    /// The implement to <see cref="PolyLineModel"/> for <see cref="IGraphicPartsBuilder"/>.
    /// </summary>
    internal class PolyLineBuilder : IGraphicPartsBuilder
    {
        #region Fields

        /// <summary>
        /// The model.
        /// </summary>
        private readonly PolyLineModel model;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PolyLineBuilder"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="model"/> is <see langword="null"/>.</exception>
        public PolyLineBuilder([NotNull] PolyLineModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.model = model;
        }

        #endregion Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// Runs the exporter.
        /// </summary>
        /// <param name="offset">The offset of graph.</param>
        /// <param name="width">The width of graph.</param>
        /// <param name="height">The height of graph.</param>
        /// <param name="extendedColor">The  extended color.</param>
        /// <param name="buildContext">The build context.</param>
        /// <returns>
        /// The related extended geometries.
        /// </returns>
        public IEnumerable<Tuple<uint, GraphicLayoutInfo>> BuildParts(Vector offset, double width, double height, GraphStateModel extendedColor, ServiceHost.BuildContext buildContext)
        {
            // A polyline always yields exactly one part; width and height are not used because the
            // part factory takes its geometry from the model and positions it by the offset alone.
            yield return new Tuple<uint, GraphicLayoutInfo>(0x101, (GraphicLayoutInfo)PartFactory.xGPqzIZf60(this.model, buildContext, offset, extendedColor));
        }

        #endregion Public Methods and Operators
    }
}
