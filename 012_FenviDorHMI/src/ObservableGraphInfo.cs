/*
 * Holds the current project's graph for a given id, after validating the id in the constructor. It
 * also keeps a continuous FirstOrDefault over a one-element collection containing that graph.
 */
using System;
using System.Collections.ObjectModel;
using ContinuousLinq.Aggregates;
using Torvoto.Annotations;
using Torvoto.Model;
using FenviDor.Hmi;

namespace FenviDor.HMI
{
    public class ObservableGraphInfo : PropertyChangedBase
    {
        [UsedImplicitly] private readonly ContinuousValue<GraphInfo> _continuousGraphInfo;
        private GraphInfo _graphInfo;

        [CanBeNull]
        public GraphInfo GraphInfo
        {
            get { return _graphInfo; }
            // Uses a reference comparison, so assigning the instance already held raises no
            // notification.
            private set
            {
                if (value == _graphInfo)
                {
                    return;
                }
                _graphInfo = value;
                NotifyOfPropertyChange(() => GraphInfo);
            }
        }

        public ObservableGraphInfo(Guid graphId)
        {
            IdentifierConstraint.GraphLibrary.CheckIdArgument(graphId, "graphId");
            // May set null when the current project has no graph with this id.
            GraphInfo = GraphCategory.FindCurrentProjectGraph(graphId);
            _continuousGraphInfo = new ObservableCollection<GraphInfo> {GraphInfo}.ContinuousFirstOrDefault();
        }
    }
}
