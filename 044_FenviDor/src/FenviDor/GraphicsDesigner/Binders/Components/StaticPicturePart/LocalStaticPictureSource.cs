/*
 * Publishes the image of a local static picture info object as the base class Source. A static
 * registration calls UpdateProperty whenever the info's ImageSource changes. UpdateProperty queues
 * at most one dispatcher operation at a time, so several changes before it runs collapse into one
 * Source assignment that reads the latest ImageSource.
 */
using System;
using System.Windows.Threading;
using ContinuousLinq;
using ContinuousLinq.Reactive;
using FenviDor.HMI;

namespace FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart
{
    /// <summary>
    /// 本地静态图形图片源。
    /// </summary>
    public class LocalStaticPictureSource : StaticPictureSourceBase
    {
        private ILocalStaticPictureInfo _staticPictureInfo;

        /// <summary>
        /// 静态静态图片信息。
        /// </summary>
        public ILocalStaticPictureInfo StaticPictureInfo
        {
            get { return _staticPictureInfo; }
            private set
            {
                // Assigning the same instance again returns early, so no change notification is
                // raised for it.
                if (value == _staticPictureInfo)
                    return;
                _staticPictureInfo = value;
                OnPropertyChanged(() => StaticPictureInfo);
            }
        }

        public LocalStaticPictureSource(ILocalStaticPictureInfo staticPictureInfo)
        {
            StaticPictureInfo = staticPictureInfo;
        }

        /// <summary>
        /// Set up once in the static constructor, before any instance exists, rather than repeated
        /// per instance.
        /// </summary>
        static LocalStaticPictureSource()
        {
            // 当StaticPictureInfo的ImageSource属性变化时，更新Source属性。
            ReactiveObject.Register<LocalStaticPictureSource>().Call(t => t.UpdateProperty())
                .OnChanged(t => t.StaticPictureInfo.ImageSource);
        }

        private DispatcherOperation _propertObservableDispatcherOperation;

        private void UpdateProperty()
        {
            // A pending operation will read the current ImageSource when it runs, so queuing
            // another would only repeat the same assignment.
            if (_propertObservableDispatcherOperation != null)
                return;
            _propertObservableDispatcherOperation = Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                // Cleared before reading, so a change arriving after this point queues a fresh
                // update; a null info gives a null Source.
                _propertObservableDispatcherOperation = null;
                Source = StaticPictureInfo?.ImageSource;
            }));
        }
    }
}
