namespace GraphicsBuilders
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;


    using Torvoto.Annotations;
    using FenviDor.Hmi.Models.Components;

    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    using wFMhPvYJEB6Sk6ptLy7;

    using vdrEVEEde8c4nscPc36;

    using B7wusOTkY43sU149nV0;

    using F5VwIRT960nifE2WbLE;

    #endregion Using Directives

    /// <summary>
    /// The implement to <see cref="GroupGraphicModel"/> for <see cref="IGraphicPartsBuilder"/>.
    /// </summary>
    internal class GroupGraphicBuilder : IGraphicPartsBuilder
    {
        #region Fields

        /// <summary>
        /// The factory.
        /// </summary>
        private readonly BuildState factory;

        /// <summary>
        /// The model.
        /// </summary>
        private readonly GraphicBaseModel model;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupGraphicBuilder"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="factory">The factory.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     <para><paramref name="model"/> is <see langword="null"/>.</para>
        ///     <para>- or -</para>
        ///     <para><paramref name="factory"/> is <see langword="null"/>.</para>
        /// </exception>
        public GroupGraphicBuilder([NotNull] GroupGraphicModel model, [NotNull] BuildState factory)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }

            this.model = model;
            this.factory = factory;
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
            // The stored field is typed as the base model, but the constructor only accepts a
            // group model, so this cast cannot fail.
            var groupmodel = (GroupGraphicModel)this.model;
            var group1Offset = groupmodel.GraphicsPosition;
            // Child positions are relative to the group, so the group's own position is added to
            // the caller's offset; an offset of (10, 20) with a group position of (5, 5) gives
            // (15, 25) for the children.
            var offset1 = new Vector(offset.X + group1Offset.X, offset.Y + group1Offset.Y);
            // Children are ordered by ZIndex so parts are emitted back to front, keeping later
            // parts drawn above earlier ones; OrderBy is stable, so equal ZIndex values keep their
            // stored order.
            var graphics = ((GroupGraphicModel)this.model).Graphics.OrderBy(t => t.ZIndex);

            // The whole ordered child set is handed over with the shared build state, so nested
            // groups reapply their own position on top of this combined offset.
            return BuildStateInit.SlBrJG6j7k(graphics, offset1, width, height, extendedColor, buildContext, this.factory);
        }

        #endregion Public Methods and Operators
    }
}
