/*
 * Exposes the status id of a switch change part, backed by a SwitchChangeStatusNotifier that
 * exists only while the model is referenced. The constructor hooks the model's Referenced and
 * UnReferenced events. Each reference builds a new notifier and each unreference drops it.
 * StatusId reads through the current notifier, or falls back to -1 when there is none.
 */
namespace FenviDor.Components.Parts.SwitchChangePart
{
	using System;
	using Torvoto.Annotations;
	using FenviDor.Components.Status;
	using FenviDor.Hmi.Models.Status;
	using FenviDor.Reference;
	using ContinuousLinq.Reactive;

	/// <summary>
	/// 开关切换的状态值通知行为类。
	/// </summary>
	public class SwitchChangeStatusNotifierBehavior : ReactiveObject, INotifyStatusChanged
	{
		#region Properties and fields

		#region SwitchChangeInfo

		private readonly SwitchChangeInfo _switchChangeInfo;

		#endregion SwitchChangeInfo

		#region StatusNotifier

		private INotifyStatusChanged _statusNotifier;

		/// <summary>
		/// 状态值通知操作。
		/// </summary>
		/// <value>
		/// 状态值通知操作。
		/// </value>
		[CanBeNull]
		public INotifyStatusChanged StatusNotifier
		{
			get { return _statusNotifier; }
			private set
			{
				if (ReferenceEquals(value, _statusNotifier))
				{
					return;
				}
				_statusNotifier = value;
				OnPropertyChanged(() => StatusNotifier);
			}
		}

		#endregion StatusNotifier

		#endregion
		
		#region Constructors

		static SwitchChangeStatusNotifierBehavior()
		{
			// Re-raises PropertyChanged for StatusId whenever the current notifier's StatusId
			// changes, so listeners of this behavior see status updates without watching the
			// notifier themselves.
			ReactiveObject.Register<SwitchChangeStatusNotifierBehavior>()
				.Call(t => t.OnPropertyChanged(() => t.StatusId))
				.OnChanged(t => t.StatusNotifier.StatusId);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SwitchChangeStatusNotifierBehavior"/> class.
		/// </summary>
		/// <param name="switchChangeInfo">SwitchChangeInfo data model.</param>
		public SwitchChangeStatusNotifierBehavior(
			[NotNull] SwitchChangeInfo switchChangeInfo)
		{
			if (switchChangeInfo == null)
			{
				throw new ArgumentNullException("switchChangeInfo");
			}

			_switchChangeInfo = switchChangeInfo;

			_switchChangeInfo.Referenced += OnReferenced;
			_switchChangeInfo.UnReferenced += OnUnReferenced;
		}

		#endregion
		
		#region Methods
		
		#region Reference

		private void OnReferenced(object sender, ReferenceEventArgs e)
		{
			// A fresh notifier is built for each reference event, so the reference-equality check
			// in the setter never suppresses it and the change of StatusNotifier is always
			// announced.
			StatusNotifier = new SwitchChangeStatusNotifier(_switchChangeInfo);
		}

		private void OnUnReferenced(object sender, EventArgs e)
		{
			StatusNotifier = null;
		}

		#endregion
		
		#region INotifyStatusChanged

		/// <summary>
		/// 状态值标识。
		/// </summary>
		public int StatusId
		{
			get
			{
				if (StatusNotifier != null)
				{
					return StatusNotifier.StatusId;
				}
				// Returned while no notifier exists, that is, before the first reference event or
				// after an unreference.
				return -1;
			}
		}

		#endregion INotifyStatusChanged

		#endregion
	}
}
