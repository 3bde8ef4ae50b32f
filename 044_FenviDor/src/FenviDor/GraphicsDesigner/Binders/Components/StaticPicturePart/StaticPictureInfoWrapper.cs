/*
 * Exposes a wrapped StaticPictureInfo through inherited image source, picture origin, gallery id
 * and gallery status id properties, keeping them in step with its NormalInfo. The static
 * constructor registers, once for the whole type, a call to one copy method for each NormalInfo
 * property, made when that property changes on the path from StaticPictureInfo. Each copy method
 * falls back to an empty value when NormalInfo is null.
 */
using System;
using System.Linq.Expressions;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;

namespace FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart
{
    public class StaticPictureInfoWrapper : StaticPictureInfoWrapperBase
    {
        private StaticPictureInfo _staticPictureInfo;
        [NotNull]
        public StaticPictureInfo StaticPictureInfo
        {
            get { return _staticPictureInfo; }
            private set
            {
                // Assigning the same instance again raises no change notification.
                if (ReferenceEquals(value, _staticPictureInfo)) return;
                _staticPictureInfo = value;
                // The dependency paths registered in the static constructor all start at this
                // property, so this notification also covers a whole new instance being assigned.
                OnPropertyChanged(() => StaticPictureInfo);
            }
        }

        public StaticPictureInfoWrapper(StaticPictureInfo staticPictureInfo)
        {
            StaticPictureInfo = staticPictureInfo;
        }

        static StaticPictureInfoWrapper()
        {
            // Registration is per type, so every wrapper instance gets these four dependencies.
            var dependsOn = ReactiveObject.Register<StaticPictureInfoWrapper>();

            dependsOn.Call(t => t.CreateImageSourceFromStaticPictureInfo())
                     .OnChanged(t => t.StaticPictureInfo.NormalInfo.ImageData);

            dependsOn.Call(t => t.CreatePictureOriginFromStaticPictureInfo())
                     .OnChanged(t => t.StaticPictureInfo.NormalInfo.PictureOrigin);

            dependsOn.Call(t => t.CreateGalleryIdFromStaticPictureInfo())
                     .OnChanged(t => t.StaticPictureInfo.NormalInfo.GraphId);

            dependsOn.Call(t => t.CreateGalleryStatusIdFromStaticPictureInfo())
                .OnChanged(t => t.StaticPictureInfo.NormalInfo.StatusIndex);
        }

        private readonly bool _isLeave;
        private void CreateGalleryStatusIdFromStaticPictureInfo()
        {
            if (_isLeave) return;
            // With no NormalInfo the status id becomes -1; otherwise, a StatusIndex of 3 gives 3.
            GalleryStatusId = StaticPictureInfo.NormalInfo == null ? -1 : StaticPictureInfo.NormalInfo.StatusIndex;
        }
        private void CreateGalleryIdFromStaticPictureInfo()
        {
            if (_isLeave) return;
            // Guid.Empty marks the case with no NormalInfo.
            GalleryId = StaticPictureInfo.NormalInfo == null ? Guid.Empty : StaticPictureInfo.NormalInfo.GraphId;
        }
        private void CreatePictureOriginFromStaticPictureInfo()
        {
            if (_isLeave) return;
            // With no NormalInfo, no picture source is chosen.
            PictureOrigin = StaticPictureInfo.NormalInfo == null
                ? PictureOriginType.None
                : StaticPictureInfo.NormalInfo.PictureOrigin;
        }
        private void CreateImageSourceFromStaticPictureInfo()
        {
            if (_isLeave) return;
            // A null ImageSource means no NormalInfo is present to take image data from.
            ImageSource = StaticPictureInfo.NormalInfo == null ? null : StaticPictureInfo.NormalInfo.ImageData;
        }
    }
}
