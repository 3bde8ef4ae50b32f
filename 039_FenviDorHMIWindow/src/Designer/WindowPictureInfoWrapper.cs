/*
 * Adapts an HMI window's background settings to the static-picture wrapper base, so the background
 * can be shown and edited like a picture part. The static constructor registers, once per type,
 * which background property paths trigger which handler. The instance constructor fills
 * GalleryStatusId, GalleryId, PictureOrigin and ImageSource through the Refresh methods. Each
 * later change to a tracked property goes through its On…Changed handler to the matching Refresh,
 * and every Refresh method accepts a null WindowBackground.
 */
using FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Window;
using ContinuousLinq.Reactive;
using System;

namespace FenviDor.HMI.Window.Designer
{
    /// <summary>
    /// 对 HMIWindowBackground 的包装封装实现对背景的控制
    /// </summary>
    /// <remarks>
    /// 包含 reactive 重复依赖绑定。
    /// </remarks>
    public class WindowPictureInfoWrapper : StaticPictureInfoWrapperBase
    {
        #region Fields

        /// <summary>
        /// 标记 资源是否执行初始化中状态（用于判断时，触发的是初始化事件，还是正常的逻辑）
        /// 直显示初始化（主要用于OnXXXChanged中）
        /// </summary>
        private readonly bool _initing;
        /// <summary>
        /// Backing field for HMIWindowInfo, assigned only through the private setter, which is
        /// called once from the constructor.
        /// </summary>
        private HMIWindowInfo _hmiWindowInfo;

        #endregion

        #region Properties

       [NotNull]public HMIWindowInfo HMIWindowInfo
        {
            get { return _hmiWindowInfo; }
            private set
            {
                // Reassigning the same instance raises no change notification.
                if(value == _hmiWindowInfo)
                    return;
                _hmiWindowInfo = value;
                OnPropertyChanged(() => HMIWindowInfo);
            }
        }

        #endregion

        #region Constructors

        static WindowPictureInfoWrapper()
        {
            var dependsOn = ReactiveObject.Register<WindowPictureInfoWrapper>();
            // Each Call/OnChanged pair ties one handler to one or more property paths starting at
            // HMIWindowInfo. The picture origin depends on both the fill mode and the source type,
            // so it has two triggers.
            dependsOn.Call(t => t.OnImageDataChanged()).OnChanged(t => t.HMIWindowInfo.WindowBackground.Image);
            dependsOn.Call(t => t.OnPictureOriginChanged())
                        .OnChanged(t => t.HMIWindowInfo.WindowBackground.BackgroundFillMode)
                        .OnChanged(t => t.HMIWindowInfo.WindowBackground.ImageSourceType);
            dependsOn.Call(t => t.OnGraphIdChanged()).OnChanged(t => t.HMIWindowInfo.WindowBackground.ImageId);
            dependsOn.Call(t => t.OnStatusIndexChanged()).OnChanged(t => t.HMIWindowInfo.WindowBackground.StatusId);
        }

        public WindowPictureInfoWrapper([NotNull]HMIWindowInfo hmiWindowInfo)
        {
            if(hmiWindowInfo == null)
                throw new ArgumentNullException("hmiWindowInfo");


            // While _initing is set, any handler fired by the assignment below returns early, so
            // the four Refresh calls set the initial state exactly once. Clearing it afterwards
            // lets later changes through.
            _initing = true;

            HMIWindowInfo = hmiWindowInfo;

            RefreshGalleryStatusId();
            RefreshGalleryId();
            RefreshPictureOrigin();
            RefreshImageSource();

            _initing = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// A missing background maps to StatusId -1, Guid.Empty, no picture origin (None) and no image.
        /// </summary>
        private void RefreshGalleryStatusId()
        {
            GalleryStatusId = HMIWindowInfo.WindowBackground == null ? -1 : HMIWindowInfo.WindowBackground.StatusId;
        }

        private void RefreshGalleryId()
        {
            GalleryId = HMIWindowInfo.WindowBackground == null ? Guid.Empty : HMIWindowInfo.WindowBackground.ImageId;
        }

        private void RefreshPictureOrigin()
        {
            // Example: fill mode Image with source type GraphLib gives GraphicsLibrary.
            PictureOrigin = HMIWindowInfo.WindowBackground == null ? PictureOriginType.None : GetPictureOriginType(HMIWindowInfo.WindowBackground);
        }

        private void RefreshImageSource()
        {
            ImageSource = HMIWindowInfo.WindowBackground == null ? null : HMIWindowInfo.WindowBackground.Image;
        }

        private void OnStatusIndexChanged()
        {
            // Skipped during construction, because the constructor refreshes every value itself
            // once the guard is set.
            if (_initing)
                return;

            RefreshGalleryStatusId();
        }

        private void OnGraphIdChanged()
        {
            if (_initing)
                return;

            RefreshGalleryId();
        }

        private void OnPictureOriginChanged()
        {
            if (_initing)
                return;

            RefreshPictureOrigin();
        }

        private void OnImageDataChanged()
        {
            if (_initing)
                return;

            RefreshImageSource();
        }

        private static PictureOriginType GetPictureOriginType([NotNull] HMIWindowBackground hmiWindowBackground)
        {
            // RefreshPictureOrigin, the only caller, passes a background already checked for null,
            // so this guard matters only for new callers.
            if (hmiWindowBackground == null)
                throw new ArgumentNullException("hmiWindowBackground");

            // Any fill mode other than Image gives None, whatever ImageSourceType holds.
            if (hmiWindowBackground.BackgroundFillMode != BackgroundFillType.Image)
                return PictureOriginType.None;

            switch (hmiWindowBackground.ImageSourceType)
            {
                case ImageSourceType.File:
                    return PictureOriginType.File;
                case ImageSourceType.GraphLib:
                    return PictureOriginType.GraphicsLibrary;
                // An ImageSourceType other than File or GraphLib throws, and the exception
                // propagates out of the constructor or the change handler.
                default:
                    throw new InvalidOperationException("unknown ImageSourceType:" + hmiWindowBackground.ImageSourceType);
            }
        }

        #endregion
    }
}
