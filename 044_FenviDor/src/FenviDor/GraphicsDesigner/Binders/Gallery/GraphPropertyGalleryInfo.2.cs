/*
 * Keeps a gallery parameter in step with a graph property's current status and mirrors that
 * status's shadow settings as observable properties. Events from the status source, the graph
 * property and its state collection all lead into UpdatedShape. UpdatedShape either clears
 * everything or installs a matching state object and a fresh gallery notifier. That notifier's
 * change event then recomputes GalleryParam through the gallery service. The GalleryNotifier and
 * StateInfo setters own their event subscriptions, and Disestablish, run from DisposeCore, undoes
 * what Establish wired.
 */
using System;

using System.Linq;

using System.Windows.Media;

using System.Collections.Specialized;


using System.Runtime.CompilerServices;

using Csla;

using Csla.Core;

using Torvoto.Model;

using FenviDor.HMI;

using FenviDor.Hmi.Models.Status;
using FenviDor.Build.Shapes;

using FenviDor.Components.Parts.SwitchPart;

using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.GraphicsDesigner.Presentation.GraphicResource.ViewModels;


namespace FenviDor.GraphicsDesigner.Binders.Gallery
{
    public class GraphPropertyGalleryInfo : GalleryBase
    {
        //-------------------------------------
        #region Field

        private readonly GraphPropertyInfo graphProp;
        private readonly GraphLibInfo graphLibInfo;
        private readonly INotifyStatusChanged statusInfo;
        /// <summary>
        /// Initialized to true; while true, UpdatedShape prefers the graph property's stored
        /// StatusIndex over the live StatusId whenever the two differ.
        /// </summary>
        private readonly bool _cacheUse = true;

        /// <summary>
        /// Written only through GalleryNotifier, so subscribing, unsubscribing and disposal stay
        /// paired.
        /// </summary>
        private GalleryStatusBinding.GraphStatusGalleryNotifier galleryNotifier;

        private bool useShadow;
        private string shadowColor;
        private double shadowX;
        private double shadowY;

        private GraphStateInfo graphState;

        private GalleryStatusBinding.GraphStatusGalleryNotifier GalleryNotifier
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return galleryNotifier; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The outgoing notifier is unhooked before it is disposed, so its handler cannot
                // fire into this object afterwards; assigning null simply releases the current
                // one.
                if (galleryNotifier != null)
                {
                    galleryNotifier.GalleryChanged -= OnNotifierGalleryChanged;
                    galleryNotifier.Dispose();
                }

                galleryNotifier = value;

                if (galleryNotifier != null)
                {
                    galleryNotifier.GalleryChanged += OnNotifierGalleryChanged;
                }
            }
        }

        /// <summary>
        /// Unlike the notifier, the previous state object is only unsubscribed here, not disposed.
        /// </summary>
        private GraphStateInfo StateInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return graphState; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (graphState != null)
                {
                    graphState.PropertyChanged -= ShadowPropertyChanged;
                }

                graphState = value;

                if (graphState != null)
                {
                    graphState.PropertyChanged += ShadowPropertyChanged;
                }
            }
        }
        #endregion 

        //-------------------------------------
        #region Properity

        /// <summary>
        /// UseShadow Property ( Observable )
        /// </summary>
        public bool UseShadow
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return useShadow;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Raises the change notification on every assignment, even when the value is the
                // same.
                useShadow = value;
                this.NotifyOfPropertyChange(() => UseShadow);
            }
        }

        /// <summary>
        /// ShadowColor Property ( Observable )
        /// </summary>
        public string ShadowColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return shadowColor;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                shadowColor = value;
                this.NotifyOfPropertyChange(() => ShadowColor);
            }
        }

        /// <summary>
        /// ShadowX Property ( Observable )
        /// </summary>
        public double ShadowX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return shadowX;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                shadowX = value;
                this.NotifyOfPropertyChange(() => ShadowX);
            }
        }

        /// <summary>
        /// ShadowY Property ( Observable )
        /// </summary>
        public double ShadowY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return shadowY;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                shadowY = value;
                this.NotifyOfPropertyChange(() => ShadowY);
            }
        }
        #endregion

        //-------------------------------------
        #region Constructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Establish()
        {
            // Each of these four subscriptions ends in UpdatedShape, directly or after a
            // property-name filter.
            statusInfo.PropertyChanged += StatusInfoPropertyChanged;
            graphProp.GalleryChanged += OnGalleryChanged;
            graphProp.PropertyChanged += SwitchPropertyChanged;
            graphProp.GraphStateInfos.CollectionChanged += GraphStateInfoCollectionChanged;

            // Initial sync, so the shadow values and gallery reflect the current status without
            // waiting for an event.
            UpdatedShape();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Clear()
        {
            // Releases the gallery parameter, disposes the notifier and stops listening to the
            // state object; the shadow properties keep their last values.
            GalleryParam = null;
            GalleryNotifier = null;
            StateInfo = null;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void DisposeCore()
        {
            base.DisposeCore();
            Disestablish();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Disestablish()
        {
            // Removes exactly the four handlers Establish added; the GalleryNotifier and StateInfo
            // setters below release the rest.
            statusInfo.PropertyChanged -= StatusInfoPropertyChanged;
            graphProp.GalleryChanged -= OnGalleryChanged;
            graphProp.PropertyChanged -= SwitchPropertyChanged;
            graphProp.GraphStateInfos.CollectionChanged -= GraphStateInfoCollectionChanged;

            GalleryNotifier = null;
            StateInfo = null;
        }
        #endregion

        //-------------------------------------

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StatusInfoPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a status-id change matters; other property changes on the status source are
            // ignored.
            if (e.PropertyName == "StatusId")
            {
                UpdatedShape();
            }
        }


        //-------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnGalleryChanged(Object sender, EventArgs e)
        {
            UpdatedShape();
        }

        //-------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SwitchPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only toggling whether the graph is used forces a rebuild; other property changes on
            // graphProp are ignored.
            if (e.PropertyName == GraphPropertyInfo.UseGraphProperty.Name)
            {
                UpdatedShape();
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GraphStateInfoCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any collection change, including a reset, forces a full recompute, because the state
            // entry for the current index may have been added or removed.
            UpdatedShape();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdatedShape()
        {
            if (graphProp.UseGraph == false)
            {
                Clear();
                return;
            }

            Guid propertyId = graphProp.Id;
            // A null result means no graph in the current project matches this property's id, so
            // nothing can be shown.
            FenviDor.HMI.GraphInfo graphInfo = GraphCategory.FindCurrentProjectGraph(propertyId);

            if (graphInfo == null)
            {
                Clear();
                return;
            }

            int currentState = statusInfo.StatusId;

            // Example: StatusId is 2 and StatusIndex is 0 with _cacheUse true, so currentState
            // becomes 0.
            if (graphProp.StatusIndex != currentState && _cacheUse)
            {
                currentState = graphProp.StatusIndex;
            }

            // The chosen index must be one of the graph's statuses; if no status has that index,
            // everything is cleared.
            if (graphInfo.GraphStatuses.Count(t => t.Index == currentState) <= 0)
            {
                Clear();
                return;
            }

            // Takes the first entry with a matching index; if none exists the result is null.
            GraphStateInfo stateInfo = graphProp.GraphStateInfos.FirstOrDefault(t => t.Index == currentState);

            // A missing entry is replaced by a new child state, so the shadow bindings still have
            // an object to read; it is not added to GraphStateInfos here.
            StateInfo = stateInfo ?? GraphStateInfo.CreateAsChild();
            UpdateStates(StateInfo);

            // A new notifier on every rebuild; the setter disposes the previous one first.
            GalleryNotifier = new GalleryStatusBinding.GraphStatusGalleryNotifier(this.graphLibInfo, graphInfo, currentState, StateInfo);
            // Called directly so GalleryParam reflects the new notifier at once, not only after
            // its first GalleryChanged.
            UpdatedGalleryParam();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateStates(GraphStateInfo value)
        {
            if (value == null)
            {
                // Null input resets to no shadow, a transparent color in its string form, and zero
                // offsets.
                UseShadow = false;
                ShadowColor = Colors.Transparent.ToString();
                ShadowX = 0;
                ShadowY = 0;
            }
            else
            {
                UseShadow = value.UseShadowEffects;
                ShadowColor = value.ShadowColor;
                // Offsets are read with the current culture first, then the invariant culture;
                // missing or malformed text yields zero.
                ShadowX = GraphStateInfo.ParseShadowOffset(value.ShadowOffsetX);
                ShadowY = GraphStateInfo.ParseShadowOffset(value.ShadowOffsetY);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShadowPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // An empty property name is treated as "everything changed" and refreshes all four
            // values; a null name matches none of the checks.
            bool updateAll = e.PropertyName == string.Empty;

            if (updateAll || e.PropertyName == GraphStateInfo.UseShadowEffectsProperty.Name)
            {
                // Reads StateInfo rather than sender; this handler is only attached to the current
                // StateInfo, so the two are the same object.
                UseShadow = StateInfo.UseShadowEffects;
            }

            if (updateAll || e.PropertyName == GraphStateInfo.ShadowColorProperty.Name)
            {
                ShadowColor = StateInfo.ShadowColor;
            }

            if (updateAll || e.PropertyName == GraphStateInfo.ShadowOffsetXProperty.Name)
            {
                ShadowX = GraphStateInfo.ParseShadowOffset(StateInfo.ShadowOffsetX);
            }

            if (updateAll || e.PropertyName == GraphStateInfo.ShadowOffsetYProperty.Name)
            {
                ShadowY = GraphStateInfo.ParseShadowOffset(StateInfo.ShadowOffsetY);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnNotifierGalleryChanged(Object sender, EventArgs e)
        {
            UpdatedGalleryParam();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdatedGalleryParam()
        {
            // The notifier supplies both the status info and the graph state; a null status info
            // leaves no gallery parameter.
            if (GalleryNotifier.GetStatusInfo() != null)
            {
                GalleryParam = GalleryService.GetGalleryParam(GalleryNotifier.GetStatusInfo(), GalleryNotifier.GetGraphState());
                return;
            }

            GalleryParam = null;
        }
    }
}
