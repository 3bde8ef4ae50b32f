/*
 * Keeps a gallery view model in step with the graph state that a graph property shows for the
 * current status. The constructor subscribes to the status, to the source's gallery, its state
 * collection and its property changes, and each of these events leads to RecoverState.
 * RecoverState picks a state index, finds or creates the matching GraphStateInfo, copies its
 * shadow settings into notifying properties, and builds a GalleryStatusBinder whose gallery
 * changes refresh GalleryParam. When no graph or matching status can be resolved, ResetState
 * clears the gallery, the binder and the state, and disposal detaches every handler.
 */
using System;
using System.Linq;
using Csla.Core;
using System.ComponentModel;
using System.Windows.Media;
using FenviDor.HMI;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Status;
using FenviDor.Model;
using FenviDor.Build.Shapes;
using GalleryStatusBinders;

namespace FenviDor.GraphicsDesigner.Binders.Gallery
{
    public class GraphPropertyGalleryInfo : GalleryBase
    {
        #region fields

        private readonly GraphPropertyInfo source;
        private readonly GraphLibInfo graphLib;
        private readonly INotifyStatusChanged status;
        /// <summary>
        /// True when the instance is not a link; then the property's own StatusIndex overrides the
        /// live status id when choosing the state.
        /// </summary>
        private readonly bool needSetDefaultValue;
        private GalleryStatusBinder binder;
        private GraphStateInfo graphState;
        private bool useShadow;
        private string shadowColor;
        private double shadowX;
        private double shadowY;

        #endregion

        #region ctor

        public GraphPropertyGalleryInfo(GraphPropertyInfo source, GraphLibInfo graphLib, INotifyStatusChanged status, bool isLink)
        {
            this.source = source;
            this.graphLib = graphLib;
            this.status = status;
            this.needSetDefaultValue = isLink == false;
            // Registration also runs RecoverState, so every field above must be assigned first.
            RegisterChangeNotification();
        }

        #endregion

        #region reload overrides

        protected override void DisposeCore()
        {
            base.DisposeCore();
            // Subscriptions hold this instance from status and source; without detaching, their
            // events would keep calling RecoverState after disposal.
            UnregisterChangeNotification();
        }

        #endregion

        #region change events

        private void OnStatusChanged(object a, PropertyChangedEventArgs b)
        {
            // Only a change of StatusId can select a different state; other status properties are
            // ignored.
            if (b.PropertyName == "StatusId")
                RecoverState();
        }

        private void OnGraphBoundStateChanged(object a, EventArgs b)
        {
            RecoverState();
        }

        private void OnUseGraphStatePropertyChanged(object a, PropertyChangedEventArgs b)
        {
            if (b.PropertyName == (GraphPropertyInfo.UseGraphProperty.Name))
                RecoverState();
        }

        private void OnGraphStateCollectionChanged(object a, System.Collections.Specialized.NotifyCollectionChangedEventArgs b)
        {
            RecoverState();
        }

        private void OnBinderGalleryChanged(object a, EventArgs b)
        {
            UpdateGalleryParam();
        }
        #endregion

        #region state and templates

        /// <summary>
        /// The setter disposes the old binder and moves the GalleryChanged handler, so only the
        /// current binder can raise UpdateGalleryParam here.
        /// </summary>
        private GalleryStatusBinder Binder
        {
            get { return binder; }
            set
            {
                if (binder != null)
                {
                    binder.GalleryChanged -= OnBinderGalleryChanged;
                    binder.Dispose();
                }

                binder = value;

                if (binder != null)
                    binder.GalleryChanged += OnBinderGalleryChanged;
            }
        }

        /// <summary>
        /// Same hand-over as Binder: the shadow handler follows whichever state is current, so
        /// edits to a replaced state are no longer mirrored.
        /// </summary>
        private GraphStateInfo GraphState
        {
            get { return graphState; }
            set
            {
                if (graphState != null)
                    graphState.PropertyChanged -= OnStateChanged;

                graphState = value;

                if (graphState != null)
                    graphState.PropertyChanged += OnStateChanged;
            }
        }

        /// <summary>
        /// Example: UseGraph true, status.StatusId 2, source.StatusIndex 0; a non-link shows state
        /// 0, a link shows state 2, and if the graph has no status with that index everything is
        /// reset.
        /// </summary>
        private void RecoverState()
        {
            if (source.UseGraph == false)
            {
                ResetState();
                return;
            }

            var graph = GraphCategory.FindCurrentProjectGraph(source.Id);
            if (graph == null)
            {
                ResetState();
                return;
            }

            var currentState = status.StatusId;
            if (source.StatusIndex != currentState && needSetDefaultValue)
                currentState = source.StatusIndex;

            // A count of zero means the graph defines no status for this index.
            if (graph.GraphStatuses.Count(t => t.Index == currentState) <= 0)
            {
                ResetState();
                return;
            }

            var info = source.GraphStateInfos.FirstOrDefault(t => t.Index == currentState);
            // When the source holds no saved state for this index, a fresh child state supplies
            // the defaults.
            GraphState = info ?? GraphStateInfo.CreateAsChild();
            // Shadow values are copied before the binder is built, so they already match the state
            // the gallery is computed from.
            SetState(GraphState);

            // Assigning through the property disposes the previous binder before the new one is
            // attached.
            Binder = new GalleryStatusBinder(graphLib, graph, currentState, GraphState);

            // Binder is non-null here; UpdateGalleryParam reads it without a null check and is
            // otherwise called only from this binder's event.
            UpdateGalleryParam();
        }

        private void ResetState()
        {
            // The shadow properties keep their last values; only the gallery, binder and state are
            // cleared.
            GalleryParam = null;
            Binder = null;
            GraphState = null;
        }

        private void SetState(GraphStateInfo a)
        {
            if (a != null)
            {
                UseShadow = a.UseShadowEffects;
                ShadowColor = a.ShadowColor;
                // Offsets are stored as text, read with the current culture first, then the
                // invariant culture; missing or malformed text yields zero.
                ShadowX = GraphStateInfo.ParseShadowOffset(a.ShadowOffsetX);
                ShadowY = GraphStateInfo.ParseShadowOffset(a.ShadowOffsetY);
                return;
            }

            UseShadow = false;
            // With no state, shadows are off and the colour is the transparent colour's string
            // form, "#00FFFFFF".
            ShadowColor = System.Windows.Media.Colors.Transparent.ToString();
            ShadowX = 0;
            ShadowY = 0;
        }

        private void OnStateChanged(object a, PropertyChangedEventArgs b)
        {
            // An empty property name signals that all properties changed, so every branch below
            // then refreshes.
            if (b.PropertyName == GraphStateInfo.UseShadowEffectsProperty.Name || b.PropertyName == string.Empty)
                UseShadow = GraphState.UseShadowEffects;

            if (b.PropertyName == GraphStateInfo.ShadowColorProperty.Name || b.PropertyName == string.Empty)
                ShadowColor = GraphState.ShadowColor;

            if (b.PropertyName == GraphStateInfo.ShadowOffsetXProperty.Name || b.PropertyName == string.Empty)
                ShadowX = GraphStateInfo.ParseShadowOffset(GraphState.ShadowOffsetX);

            if (b.PropertyName == GraphStateInfo.ShadowOffsetYProperty.Name || b.PropertyName == string.Empty)
                ShadowY = GraphStateInfo.ParseShadowOffset(GraphState.ShadowOffsetY);
        }

        private void UpdateGalleryParam()
        {
            // A binder without status info leaves no gallery to show, so the parameter is cleared.
            if (Binder.StatusInfo != null)
                GalleryParam = GalleryService.GetGalleryParam(Binder.StatusInfo, Binder.GraphState);
            else
                GalleryParam = null;
        }

        /// <summary>
        /// The setters notify on every assignment, even when the value is unchanged.
        /// </summary>
        public bool UseShadow
        {
            get { return useShadow; }
            set
            {
                useShadow = value;
                NotifyOfPropertyChange(() => UseShadow);
            }
        }

        public string ShadowColor
        {
            get { return shadowColor; }
            set
            {
                shadowColor = value;
                NotifyOfPropertyChange(() => ShadowColor);
            }
        }

        public double ShadowX
        {
            get { return shadowX; }
            set
            {
                shadowX = value;
                NotifyOfPropertyChange(() => ShadowX);
            }
        }

        public double ShadowY
        {
            get { return shadowY; }
            set
            {
                shadowY = value;
                NotifyOfPropertyChange(() => ShadowY);
            }
        }

        #endregion

        #region registration

        private void RegisterChangeNotification()
        {
            status.PropertyChanged += OnStatusChanged;
            source.GalleryChanged += OnGraphBoundStateChanged;
            source.GraphStateInfos.CollectionChanged += OnGraphStateCollectionChanged;
            source.PropertyChanged += OnUseGraphStatePropertyChanged;
            RecoverState();
        }

        private void UnregisterChangeNotification()
        {
            status.PropertyChanged -= OnStatusChanged;
            source.GalleryChanged -= OnGraphBoundStateChanged;
            source.GraphStateInfos.CollectionChanged -= OnGraphStateCollectionChanged;
            source.PropertyChanged -= OnUseGraphStatePropertyChanged;
            // Clearing through the setters disposes the binder and detaches the state's
            // PropertyChanged handler.
            Binder = null;
            GraphState = null;
        }

        #endregion
    }
}
