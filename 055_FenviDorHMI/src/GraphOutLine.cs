/*
 * Shows the outline content of the graph view model's current status view as its single child. It
 * swaps that child whenever the model reports the property changed, until Dispose removes the
 * subscription made in the constructor.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.SharpDevelop.Gui;
using Torvoto.Annotations;

namespace FenviDor.HMI
{
    internal class GraphOutLine : Decorator, IDisposable
    {
        private readonly GraphViewModel _graphViewModel;

        public GraphOutLine([NotNull]GraphViewModel graphViewModel)
        {
            if (graphViewModel == null) throw new ArgumentNullException("graphViewModel");

            _graphViewModel = graphViewModel;

            _graphViewModel.PropertyChanged += GraphViewModelPropertyChanged;

            RefreshChild();
        }

        void GraphViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name is the PropertyChanged convention for "all properties
            // changed", so it also triggers a refresh.
            if (e.PropertyName == "CurrentGraphStatusViewContent" || e.PropertyName == string.Empty)
                RefreshChild();
        }

        private void RefreshChild()
        {
            // The "as" cast leaves the decorator empty when the outline content is not a
            // UIElement.
            Child = _graphViewModel.CurrentGraphStatusViewContent.OutlineContent as System.Windows.UIElement;
        }

        public void Dispose()
        {
            _graphViewModel.PropertyChanged -= GraphViewModelPropertyChanged;
        }
    }
}
