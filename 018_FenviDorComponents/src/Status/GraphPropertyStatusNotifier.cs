/*
 * Adapts a GraphPropertyInfo to the status-change interface: StatusId reads the info's StatusIndex
 * live, and the info's relevant PropertyChanged events are forwarded as a StatusId change. The
 * subscription is made in the constructor and removed in Dispose; until Dispose runs, the info
 * object holds a reference to this notifier through its event.
 */
namespace FenviDor.Components.Status
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    using Torvoto.Annotations;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Models.Status;

    /// <summary>
    ///     图元属性状态变化通知程序。
    /// </summary>
    public class GraphPropertyStatusNotifier : INotifyStatusChanged, IDisposable
    {
        private readonly GraphPropertyInfo _graphPropertyInfo;

        public event PropertyChangedEventHandler PropertyChanged;

        public int StatusId
        {
            get
            {
                return this._graphPropertyInfo.StatusIndex;
            }
        }
        
        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var tmp = this.PropertyChanged;
            if(tmp != null)
            {
                tmp(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public GraphPropertyStatusNotifier([NotNull] GraphPropertyInfo graphPropertyInfo)
        {
            if(graphPropertyInfo == null)
            {
                throw new ArgumentNullException("graphPropertyInfo");
            }

            this._graphPropertyInfo = graphPropertyInfo;

            this._graphPropertyInfo.PropertyChanged += this.GraphPropertyInfoPropertyChanged;
        }
        
        private void GraphPropertyInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name is the usual INotifyPropertyChanged signal that all
            // properties may have changed, so it is forwarded too; changes to any other single
            // property are ignored.
            if(e.PropertyName == GraphPropertyInfo.StatusIndexProperty.Name ||
               e.PropertyName == string.Empty)
            {
                this.OnPropertyChanged("StatusId");
            }
        }

        public void Dispose()
        {
            this._graphPropertyInfo.PropertyChanged -= this.GraphPropertyInfoPropertyChanged;
        }
    }
}
