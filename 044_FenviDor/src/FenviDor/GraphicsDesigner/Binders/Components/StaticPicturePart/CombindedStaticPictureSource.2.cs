/*
 * Picks the picture source for a static picture from its info object: a local picture, a gallery
 * status picture, or none. Changes to the picture origin, gallery id or gallery status id queue a
 * rebuild on the dispatcher. Changes that arrive before the queued rebuild runs share that one
 * rebuild. The result is published through a property that raises change notification.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Windows.Threading;
using ContinuousLinq.Reactive;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.HMI;
using StatusGalleryBinding;

namespace FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart {
    public class CombindedStaticPictureSource : ReactiveObject {
        private readonly GraphLibInfo _graphLibInfo;

        /// <summary>
        /// Ties TryUpdateStaticPictureSource to the three StaticPictureInfo properties that the
        /// selection below reads, so an edit to any of them rebuilds the source.
        /// </summary>
        static CombindedStaticPictureSource() {
            Register<CombindedStaticPictureSource>()
                .Call(t => t.TryUpdateStaticPictureSource())
                .OnChanged(t => t.StaticPictureInfo.PictureOrigin)
                .OnChanged(t => t.StaticPictureInfo.GalleryId)
                .OnChanged(t => t.StaticPictureInfo.GalleryStatusId);
        }
        /// <summary>
        /// Both arguments must be non-null. graphLibInfo is used only when a gallery source is
        /// built.
        /// </summary>
        public CombindedStaticPictureSource([NotNull] IStaticPictureInfo staticPictureInfo, [NotNull] GraphLibInfo graphLibInfo) {
            if (staticPictureInfo == null) throw new ArgumentNullException("staticPictureInfo");
            if (graphLibInfo == null) throw new ArgumentNullException("graphLibInfo");
            _graphLibInfo = graphLibInfo;
            StaticPictureInfo = staticPictureInfo;
        }

        /// <summary>
        /// Non-null while a rebuild is queued and has not yet run; it is the guard that merges a
        /// burst of changes.
        /// </summary>
        private DispatcherOperation _tryUpdateStaticPictureSourceOperation;
        private void TryUpdateStaticPictureSource() {
            // For example, setting GalleryId and then GalleryStatusId queues one operation, and
            // that operation reads both new values.
            if (_tryUpdateStaticPictureSourceOperation != null) {
                return;
            }
            _tryUpdateStaticPictureSourceOperation = Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(TryUpdateStaticPictureSourcecore));
        }

        private void TryUpdateStaticPictureSourcecore() {
            // Cleared first, so a change made during or after this run can queue another rebuild.
            _tryUpdateStaticPictureSourceOperation = null;
            if (StaticPictureInfo == null) {
                StaticPictureSource = null;
                return;
            }
            switch (StaticPictureInfo.PictureOrigin) {
                case PictureOriginType.Local:
                    StaticPictureSource = new LocalStaticPictureSource(StaticPictureInfo);
                    break;
                case PictureOriginType.None:
                    StaticPictureSource = null;
                    break;
                case PictureOriginType.Gallery:
                    // A gallery picture needs a non-empty id and a non-negative status index; a
                    // status of -1, for example, gives no source.
                    if (StaticPictureInfo.GalleryId.IsEmpty() || StaticPictureInfo.GalleryStatusId < 0) {
                        StaticPictureSource = null;
                    } else {
                        StaticPictureSource = new GalleryStatusPictureSource(_graphLibInfo, StaticPictureInfo.GalleryId, StaticPictureInfo.GalleryStatusId);
                    }
                    break;
                // An undefined enum value throws instead of keeping the previous source.
                default:
                    throw new InvalidEnumArgumentException("StaticPictureInfo.PictureOrigin", (int)StaticPictureInfo.PictureOrigin, typeof(PictureOriginType));
            }
        }

        public IStaticPictureSource StaticPictureSource {
            get { return this._staticPictureSource; }
            set {
                // Compares references, so a new instance always raises notification, even if it is
                // equal in content.
                if (this._staticPictureSource == value) {
                    return;
                }
                this._staticPictureSource = value;
                OnPropertyChanged(() => StaticPictureSource);
            }
        }

        private IStaticPictureSource _staticPictureSource;

        public IStaticPictureInfo StaticPictureInfo {
            get { return this._staticPictureInfo; }
            // Only the constructor assigns this property, through this private setter.
            private set {
                if (this._staticPictureInfo == value) {
                    return;
                }
                this._staticPictureInfo = value;
                OnPropertyChanged(() => StaticPictureInfo);
            }
        }

        private IStaticPictureInfo _staticPictureInfo;
    }
}
