/*
 * Keeps an IStaticPictureSource in step with a picture description held in StaticPictureInfo. The
 * static constructor registers FreshSource to run whenever PictureOrigin, GalleryId or
 * GalleryStatusId of StaticPictureInfo changes. FreshSource does not rebuild at once: it queues
 * one rebuild on the current dispatcher. That rebuild reads the origin and sets
 * StaticPictureSource to a gallery-backed source, a file-backed source or null.
 */
using System;
using System.Windows.Threading;
using System.ComponentModel;

using Torvoto;
using Torvoto.Annotations;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using ContinuousLinq.Reactive;
using System.Linq.Expressions;

namespace FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart
{
	public class CombindedStaticPictureSource : ReactiveObject
	{
		#region Fields

		private readonly GraphLibInfo _graphLibInfo;
		/// <summary>
		/// The queued rebuild, if any. While it is non-null, further change notifications are
		/// ignored, so a burst of property changes leads to a single rebuild.
		/// </summary>
		private DispatcherOperation _dispatcherOperation;

		#endregion

		#region Prorperties

		#region StaticPictureSource	

		private IStaticPictureSource _StaticPictureSource;
		public IStaticPictureSource StaticPictureSource
		{
			get { return _StaticPictureSource; }
			set
			{
				// Assigning the instance already held raises no change notification.
				if (value == _StaticPictureSource)
				{
					return;
				}
				_StaticPictureSource = value;
				OnPropertyChanged(() => StaticPictureSource);
			}
		}

		#endregion //StaticPictureSource

		#region StaticPictureInfo	

		private IStaticPictureInfo _StaticPictureInfo;
		public IStaticPictureInfo StaticPictureInfo
		{
			get { return _StaticPictureInfo; }
			private set
			{
				if (value == _StaticPictureInfo)
				{
					return;
				}
				_StaticPictureInfo = value;
				OnPropertyChanged(() => StaticPictureInfo);
			}
		}

		#endregion //StaticPictureInfo

		#endregion

		#region Constructors

		static CombindedStaticPictureSource()
		{
			Register<CombindedStaticPictureSource>().
				Call(t => t.FreshSource()).
				OnChanged(t => t.StaticPictureInfo.PictureOrigin).
				OnChanged(t => t.StaticPictureInfo.GalleryId).
				OnChanged(t => t.StaticPictureInfo.GalleryStatusId);
		}

		/// <exception cref="ArgumentNullException"><paramref name="staticPictureInfo"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="graphLibInfo"/> is <c>null</c>.</exception>
		public CombindedStaticPictureSource([NotNull]IStaticPictureInfo staticPictureInfo, [NotNull]GraphLibInfo graphLibInfo)
		{
			if (staticPictureInfo == null)
			{
				throw new ArgumentNullException("staticPictureInfo");
			}

			if (graphLibInfo == null)
			{
				throw new ArgumentNullException("graphLibInfo");
			}

			_graphLibInfo = graphLibInfo;
			StaticPictureInfo = staticPictureInfo;
		}

		#endregion

		#region Methods

		private void FreshSource()
		{
			// A rebuild is already queued and will read the latest values when it runs, so
			// queueing another would only repeat the work.
			if (_dispatcherOperation != null)
			{
				return;
			}

			_dispatcherOperation = Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(FreshSourceForProject));
		}

		private void FreshSourceForProject()
		{
			// Cleared before reading, so a change made during or after this rebuild queues a new
			// one instead of being dropped.
			_dispatcherOperation = null;
			if (StaticPictureInfo == null)
			{
				StaticPictureSource = null;
				return;
			}

			switch (StaticPictureInfo.PictureOrigin)
			{
				case PictureOriginType.None:
					StaticPictureSource = null;
					break;
				case PictureOriginType.GraphicsLibrary:
					// A gallery picture needs a non-empty gallery id and a status id of zero or
					// more. Otherwise there is no picture; for example, a status id of -1 gives
					// null.
					if (StaticPictureInfo.GalleryId.IsEmpty() || StaticPictureInfo.GalleryStatusId < 0)
					{
						StaticPictureSource = null;
						return;
					}

					StaticPictureSource = new StatusGalleryBinding.GalleryStatusPictureSource(_graphLibInfo, StaticPictureInfo.GalleryId, StaticPictureInfo.GalleryStatusId);
					break;
				case PictureOriginType.File:
					StaticPictureSource = new LocalStaticPictureSource(StaticPictureInfo);
					break;
				default:
					// An origin value outside the handled cases throws rather than keeping the
					// previous source.
					throw new InvalidEnumArgumentException("StaticPictureInfo.PictureOrigin", (int)StaticPictureInfo.PictureOrigin, typeof(PictureOriginType));
			}
		}

		#endregion
	}
}
