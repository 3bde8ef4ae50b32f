/*
 * Exposes one status of a gallery graph as a picture source. The constructor wraps the gallery id
 * and status id in a StatusGalleryNotifier and then sets PictureOrigin and GalleryParam from its
 * StatusInfo. Each GalleryChanged event from the notifier reruns the same two updates in that
 * order. This source owns the notifier: replacing it, or disposing this source, unsubscribes the
 * handler and disposes the notifier. UpdateGraphics turns the status graphics into image bytes,
 * either from one picture or by combining several.
 */
using System;
using System.IO;
using System.Linq;
using FenviDor.Build.ModelExtensions;
using FenviDor.Build.Shapes;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;

namespace StatusGalleryBinding
{
    /// <summary>
    /// 静态图形图片源。
    /// </summary>
    internal class GalleryStatusPictureSource : StaticPictureSourceBase
    {
        private StatusGalleryNotifier StaticGalleryNotify
        {
            get { return (StatusGalleryNotifier) _staticGalleryNotify; }
            set
            {
                // Assigning the current notifier again is a no-op, so that notifier is neither
                // unsubscribed nor disposed.
                if (Equals(_staticGalleryNotify, value))
                    return;
                var oldValue = _staticGalleryNotify as StatusGalleryNotifier;
                if (oldValue != null)
                {
                    // The handler is removed before disposal so the old notifier cannot call back
                    // into this source.
                    oldValue.GalleryChanged -= GalleryChangeHandlerRefreshSourcePictureInfo;
                    oldValue.Dispose();
                }
                _staticGalleryNotify = value;
                var newValue = value;
                if (newValue != null)
                {
                    newValue.GalleryChanged += GalleryChangeHandlerRefreshSourcePictureInfo;
                }
            }
        }

        /// <summary>
        /// Backing field for StaticGalleryNotify, written only through that property's setter.
        /// </summary>
        private object _staticGalleryNotify;

        /// <summary>
        /// Follows status <paramref name="statusId"/> of the gallery graph <paramref name="galleryId"/>,
        /// looked up in the current project's graphics library as GalleryStatusBinder does.
        /// </summary>
        public GalleryStatusPictureSource(GraphLibInfo graphLibInfo, Guid galleryId, int statusId)
        {
            // The notifier must be assigned before both updates, because each of them reads its
            // StatusInfo.
            StaticGalleryNotify = new StatusGalleryNotifier(new ObservableGraphInfo(galleryId), statusId);
            UpdatePictureType();
            UpdateSourcePictureInfo();
        }

        /// <summary>
        /// 刷新SourcePictureInfo。
        /// </summary>
        private void GalleryChangeHandlerRefreshSourcePictureInfo(object sender, EventArgs e)
        {
            UpdatePictureType();
            UpdateSourcePictureInfo();
        }

        /// <summary>
        /// 清理资源。
        /// </summary>
        protected override void DisposeCore()
        {
            base.DisposeCore();
            if (StaticGalleryNotify != null)
            {
                StaticGalleryNotify.GalleryChanged -= GalleryChangeHandlerRefreshSourcePictureInfo;
                StaticGalleryNotify.Dispose();
            }
        }

        private void UpdateSourcePictureInfo()
        {
            // Without status info, both Source and GalleryParam are cleared. With status info,
            // GalleryParam is fetched from GalleryService for the current status.
            if (StaticGalleryNotify?.StatusInfo == null)
            {
                Source = null;
            }
            if (StaticGalleryNotify?.StatusInfo == null)
            {
                GalleryParam = null;
            }
            else
            {
                GalleryParam = StaticGalleryNotify?.StatusInfo == null
                    ? null
                    : GalleryService.GetGalleryParamPublish(StaticGalleryNotify.StatusInfo);
            }
        }

        private void UpdatePictureType()
        {
            if (StaticGalleryNotify?.StatusInfo == null)
            {
                // No status info falls back to None; any StatusInfo means GraphicsLibrary.
                PictureOrigin = PictureOriginType.None;
                return;
            }
            PictureOrigin = PictureOriginType.GraphicsLibrary;
        }

        private byte[] UpdateGraphics()
        {
            var tt = StaticGalleryNotify?.StatusInfo;
            if (tt == null)
                return null;
            // With exactly one graphic, that graphic is read as a StaticPictureInfo and its
            // normal-state image bytes are returned directly.
            if (tt.Graphicses.Count == 1)
            {
                var graphicInfo = tt.Graphicses.First() as StaticPictureInfo;
                return graphicInfo.NormalInfo.ImageData;
            }
            else
            {
                // In any other case, only image pairs whose second item is non-null are kept. For
                // example, three pairs with one null second item leave two images to combine.
                var ids =
                    tt.GetImagesPublish()
                        .Where(t => t.Item2 != null)
                        .ToList();
                // The combined image is written into this stream, and its buffer is returned after
                // the stream is disposed; the array stays usable after disposal.
                using (var ms = new MemoryStream())
                {
                    BitmapHelper.CombindImage(ids, ms);
                    return ms.GetBuffer();
                }
            }
        }
    }
}
