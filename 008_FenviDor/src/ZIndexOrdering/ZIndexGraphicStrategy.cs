namespace ZIndexOrdering
{
    #region

    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Models.Components;
    using ComponentRendering;
    using FontItems;
    using BuildContexts;
    using GraphicExtensions;
    #endregion

    /// <summary>
    /// Builds the graphics of a group in ascending Z order.
    /// </summary>
    internal class ZIndexGraphicStrategy : ComponentRendering.GraphicBuildStrategy
    {
        #region Public Methods and Operators

        /// <summary>
        /// Builds the output items of the graphics of a group.
        /// </summary>
        /// <param name="graphic">
        /// The group graphic.
        /// </param>
        /// <param name="buildContext">
        /// The build context.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphic, IBuildContext buildContext)
        {
            // CastTo is only reached for graphics registered under this strategy's type, so the
            // graphic is expected to be a group.
            var groupGraphic = graphic.CastTo<GroupGraphicModel>();
            // OrderBy is a stable sort, so children with equal ZIndex keep their original relative
            // order; lower ZIndex values are built first.
            var orderedGraphic = groupGraphic.Graphics.OrderBy(t => t.ZIndex);

            // Children without a strategy are skipped, and nested groups recurse through this same
            // strategy.
            return this.BuildChildGraphics(orderedGraphic, buildContext);
        }

        #endregion
    }
}
