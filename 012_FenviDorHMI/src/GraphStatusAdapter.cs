/*
 * A visual adapter that presents one graph status with its name and a fixed library icon. It
 * subscribes through PropertyChangedEventManager to the status's Name property only. This weak
 * subscription does not keep the adapter alive through the status. When the manager delivers the
 * event, ReceiveWeakEvent raises the adapter's own Name change so bound views refresh, and
 * returning true marks the event as handled.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Torvoto.Annotations;
using FenviDor.Components.GraphicAdapters;
using ICSharpCode.Core.Presentation;

namespace FenviDor.HMI
{
    internal class GraphStatusAdapter : VisualAdapterBase, IWeakEventListener
    {
        private readonly GraphStatusInfo _graphStatusInfo;
        private readonly ImageSource _icon;

        public override string Name
        {
            get { return _graphStatusInfo.Name; }
        }

        public override System.Windows.Media.ImageSource Icon
        {
            get { return _icon; }
        }

        public GraphStatusAdapter([NotNull]GraphStatusInfo graphStatusInfo)
        {
            if (graphStatusInfo == null)
            {
                throw new ArgumentNullException("graphStatusInfo");
            }

            _graphStatusInfo = graphStatusInfo;
            System.ComponentModel.PropertyChangedEventManager.AddListener(_graphStatusInfo, this,
                GraphStatusInfo.NameProperty.Name);
            _icon = PresentationResourceService.GetBitmapSource("Icon.FenviDor.GraphLib");
        }

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(System.ComponentModel.PropertyChangedEventManager))
            {
                NotifyOfPropertyChange(() => Name);
                return true;
            }
            return false;
        }
    }
}
