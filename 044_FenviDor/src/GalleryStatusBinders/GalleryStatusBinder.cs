using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.HMI;
using FenviDor.Model;
using System;
using System.ComponentModel;

namespace GalleryStatusBinders
{
	internal class GalleryStatusBinder : GalleryNotifierBase
	{
		private readonly object _value;
		/// <summary>
		/// _value is always the StatusGalleryNotifier the constructor made, so the cast cannot fail.
		/// </summary>
		public GraphStatusInfo StatusInfo => ((StatusGalleryNotifier) _value).StatusInfo;
		public GraphStateInfo GraphState { get; private set; }

		/// <summary>
		/// Follows status <paramref name="stateIndex"/> of <paramref name="graph"/> (looked up again in the current
		/// project's graphics library, so a relinked graph is followed) and the per-state settings
		/// <paramref name="graphState"/>; any change of either raises GalleryChanged.
		/// </summary>
		public GalleryStatusBinder(GraphLibInfo graphLib, GraphInfo graph, int stateIndex, GraphStateInfo graphState)
		{
			if (graph == null) throw new ArgumentNullException("graph");
			if (graphState == null) throw new ArgumentNullException("graphState");
			_value = new StatusGalleryNotifier(new ObservableGraphInfo(graph.Id), stateIndex);
			GraphState = graphState;
			BindListen();
		}

	    private void BindListen()
		{
			((GalleryNotifierBase) _value).GalleryChanged += OnGalleryInfoPropertyChanged;
			
			GraphState.PropertyChanged += FillPropertyChanged;
			GraphState.ChildChanged += FillInfoOnChildChanged;
			
		}
		/// <summary>
		/// Mirrors BindListen handler for handler, then disposes _value; a handler left out here
		/// stays attached.
		/// </summary>
		private void UnBindListen()
		{
			((GalleryNotifierBase) _value).GalleryChanged -= OnGalleryInfoPropertyChanged;
		    GraphState.PropertyChanged -= FillPropertyChanged;
			GraphState.ChildChanged -= FillInfoOnChildChanged;
			((DisposableReactiveObject) _value).Dispose();
		}

		/// <summary>
		/// All three sources lead to one GalleryChanged, which does not say which source changed.
		/// </summary>
		private void OnGalleryInfoPropertyChanged(object sender, EventArgs args)
		{
			OnGalleryChanged();
		}

		private void FillPropertyChanged(object o, PropertyChangedEventArgs args)
		{
			OnGalleryChanged();
		}
		private void FillInfoOnChildChanged(object o, Csla.Core.ChildChangedEventArgs childChangedEventArgs)
		{
			OnGalleryChanged();
		}

		protected override void DisposeCore()
		{
			base.DisposeCore();
			UnBindListen();
		}
	}
}
