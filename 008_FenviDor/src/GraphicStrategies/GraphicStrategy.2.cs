/*
 * Dispatches graphic models to picture-building strategies chosen by their runtime type. A static
 * table holds one shared strategy instance each for DeviceModel, AlertAndEventModel and
 * ExpressionIndicatorModel. Callers look a strategy up with FindStrategy, which tolerates
 * unsupported types, or GetStrategy, which rejects them, and then call BuildItems to turn the
 * graphic into PictureContext entries. Derived strategies can hand a set of child graphics to
 * SelectItems, which routes each one through the same table and concatenates the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.GraphicModels.AlertAndEvent;
using FenviDor.Hmi.Models.Components.GraphicModels.Device;
using FenviDor.Hmi.Models.Components.GraphicModels.ExpressionIndicator;

namespace GraphicStrategies
{
    internal abstract class GraphicStrategy
    {
        #region Methods

        /// <summary>
        /// Keys are compared against the exact runtime type, so a subclass of one of these models
        /// finds no entry. The instances are created once at type initialisation and reused for
        /// every graphic, so any field a strategy sets is seen by every later call.
        /// </summary>
        private static readonly Dictionary<Type, GraphicStrategy> Instances = new Dictionary<Type, GraphicStrategy> {
                                                                                                                                               {
                                                                                                                                                   typeof(
                                                                                                                                                       DeviceModel
                                                                                                                                                       ),
                                                                                                                                                   new DevicePicturesStrategyFactory()
                                                                                                                                               },
                                                                                                                                               {
                                                                                                                                                   typeof(
                                                                                                                                                       AlertAndEventModel
                                                                                                                                                       ),
                                                                                                                                                   new
                                                                                                                                                   AlertAndEventPicturesStrategyFactory()
                                                                                                                                               },
                                                                                                                                               {
                                                                                                                                                   typeof(
                                                                                                                                                       ExpressionIndicatorModel
                                                                                                                                                       ),
                                                                                                                                                   new
                                                                                                                                                   ExpressionIndicatorPicturesStrategyFactory()
                                                                                                                                               }
                                                                                                                                           };

        /// <summary>
        /// Because the constructor is protected, strategies can only be created through derived
        /// classes such as those in the table.
        /// </summary>
        protected GraphicStrategy()
        {

        }

        /// <summary>
        /// Implementations receive the graphic whose runtime type selected them, plus scale factors
        /// that are 1 when the caller omits them.
        /// </summary>
        [NotNull]
        public abstract IEnumerable<BuildHmiConfigurationTask.PictureContext> BuildItems(
            [NotNull] IGraphicModel graphic
            ,[NotNull] ServiceContext buildContext
            ,double scaleX = 1,double scaleY = 1
            );

        /// <summary>
        /// Returns null rather than throwing when the graphic's type has no entry, which lets
        /// SelectItems skip such graphics; a null graphic still throws.
        /// </summary>
        [CanBeNull]
        public static GraphicStrategy FindStrategy([NotNull] IGraphicModel graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");
            var objectType = graphic.GetType();
            return !Instances.ContainsKey(objectType) ? null : Instances[objectType];
        }

        /// <summary>
        /// Strict counterpart of FindStrategy for callers that require support: an unmapped type
        /// throws InvalidOperationException naming the type instead of returning null.
        /// </summary>
        [NotNull]
        public static GraphicStrategy GetStrategy([NotNull] IGraphicModel graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");
            var objectType = graphic.GetType();
            if (!Instances.ContainsKey(objectType))
            {
                throw new InvalidOperationException($"UniquePictureStrategy of {objectType} is not supported.");
            }
            return Instances[objectType];
        }

        /// <summary>
        /// The query is deferred, so no strategy is looked up or run until the result is
        /// enumerated. A null element then surfaces as an ArgumentNullException from FindStrategy
        /// at that point, not when this method is called.
        /// </summary>
        [NotNull]
        protected IEnumerable<BuildHmiConfigurationTask.PictureContext> SelectItems(
            [NotNull] IEnumerable<IGraphicModel> graphics
            , [NotNull]ServiceContext buildContext
            , double scaleX, double scaleY)
        {
            // Pairs each graphic with its strategy, drops graphics whose type is unmapped, and
            // flattens each strategy's items in input order, passing the same context and scale
            // factors down. For example, children of types DeviceModel, an unmapped type and
            // AlertAndEventModel yield the device items followed by the alert items.
            return graphics.Select(g => new { orderedGraphic = g, strategy = FindStrategy(g) })
                .Where(a => a.strategy != null)
                .SelectMany(a => a.strategy.BuildItems(a.orderedGraphic, buildContext, scaleX, scaleY));
        }

        #endregion
    }
}
