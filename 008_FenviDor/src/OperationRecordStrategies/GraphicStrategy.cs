/*
 * Maps each graphic model's runtime type to a strategy that lists its operation-record entries as
 * string and int pairs. GetStrategyFor is the entry point; container strategies such as the group
 * one call BuildRecords, which looks up each child's strategy again and concatenates the results,
 * so nested containers are walked recursively. The table is built once in the static constructor
 * and shared by all instances. Unmapped types fall back to a strategy that yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.VideoMediaPart;

namespace OperationRecordStrategies {
    abstract class GraphicStrategy {
        /// <summary>
        /// Keyed by exact runtime type, so a subclass of a mapped model is not matched and gets the
        /// empty strategy.
        /// </summary>
        private static readonly Dictionary<Type, GraphicStrategy> strategies;
        private static readonly Object emptyStrategy = new EmptyOutput.EmptyStrategy();

        static GraphicStrategy() {
            strategies = new Dictionary<Type, GraphicStrategy>
            {
            { typeof(MediaPlayerModel), new VideoRecording.VideoRecordingStrategy()},
            { typeof(NumericCharModel), new NumericCharRecording.NumericCharRecordingStrategy()},
            { typeof(FenviDor.Hmi.Models.Components.Parts.WindowSelectorPart.WindowSelectorModel), new WindowSelectorOperations.WindowSelectorOperationProvider()},
            { typeof(FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel), new SingleSelectorOperations.SingleSelectorOperationProvider()},
            { typeof(FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeModel), new SwitchChangeOperations.SwitchChangeOperationProvider()},
            { typeof(FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel), new SlidingOperations.SlidingOperationProvider()},
            { typeof(FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchModel), new SwitchOperations.SwitchOperationProvider()},
            { typeof(FenviDor.Hmi.Models.Components.Graphicses.Table.TableModel), new TableOperations.TableOperationProvider()},
            { typeof(FenviDor.Hmi.Models.Components.Graphicses.SliderModel), new SliderOperations.SliderOperationProvider()},
            { typeof(FenviDor.Hmi.Models.Window.HmiWindowModel), new ZIndexOrdering.ZIndexOrderedOperationProvider()},
            { typeof(GroupGraphicModel), new GroupOrdering.GroupOrderingStrategy()},
            };
        }
        
        /// <summary>
        /// Throws on null; otherwise it never returns null, because a missed lookup returns the
        /// shared empty strategy.
        /// </summary>
        public static GraphicStrategy GetStrategyFor(Object graphic) {
            if (graphic == null) {
                throw new ArgumentNullException(nameof(graphic));
            }
            GraphicStrategy strategy;
            if (!strategies.TryGetValue(graphic.GetType(), out strategy)) {
                return (GraphicStrategy)emptyStrategy;
            }
            return strategy;
        }

        /// <summary>
        /// Subclasses use this to reach their concrete model; a wrong type throws instead of
        /// returning null, so GetRecordEntries bodies can dereference the result directly.
        /// </summary>
        protected TModel CastModel<TModel>(IGraphicModel graphic) where TModel : class {
            if (graphic == null) {
                throw new ArgumentNullException(nameof(graphic));
            }
            TModel model = graphic as TModel;
            if (model == null) {
                throw new ArgumentNullException("cannot convert to " + typeof(TModel));
            }
            return model;
        }
        protected IEnumerable<Tuple<string, int>> BuildRecords(IEnumerable<IGraphicModel> graphicModels,
                                                                BuildContexts.IBuildContext buildContext) {
            // Deferred: strategies are looked up and entries produced only when the result is
            // enumerated, and each child's entries stay together in input order.
            return graphicModels.Select(orderedGraphic => new {
                orderedGraphic, strategy = GraphicStrategy.GetStrategyFor(orderedGraphic)
            }).SelectMany(x => x.strategy.GetRecordEntries(x.orderedGraphic, buildContext), (x, graphics) => graphics);
        }
        
        public abstract IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel graphic,
                                                                    BuildContexts.IBuildContext buildContext);
    }
}
