/*
 * Holds one selectable box entry for data binding: its selection flag, nullable verification
 * result, password and the Box itself. Each setter stores and announces a value only when it
 * differs from the current one, so bound views refresh without redundant change events.
 */
using FenviDor.Hmi.FBox;
using Caliburn.Micro;

namespace FenviDor.Build.Views.CloudDownLoad
{
	public class OptionalBoxInfo : PropertyChangedBase
	{
		/// <summary>
		/// 是否已选中
		/// </summary>
		private bool _isSelected;

		/// <summary>
		/// 是否已校验密码正确
		/// </summary>
		private bool? _isVerifyed;

		/// <summary>
		/// 密码
		/// </summary>
		private string _password;

		/// <summary>
		/// BOX
		/// </summary>
		private Box _box;

		public bool IsSelected
		{
			get { return this._isSelected; }
			set
			{
				if (value != this._isSelected)
				{
					this._isSelected = value;
					this.NotifyOfPropertyChange(() => this.IsSelected);
					// Caliburn takes only the member name from this lambda, so a State change is
					// raised on this object rather than on the Box, and Box is not read here.
					this.NotifyOfPropertyChange(() => this.Box.State);
				}
			}
		}

		public bool? IsVerifyed
		{
			get
			{
				return this._isVerifyed;
			}
			set
			{
				if (value != this._isVerifyed)
				{
					this._isVerifyed = value;
					NotifyOfPropertyChange(() => IsVerifyed);
				}
			}
		}

		public string Password
		{
			get { return this._password; }
			set
			{
				if (value != this._password)
				{
					this._password = value;
					this.NotifyOfPropertyChange(() => this.Password);
				}
			}
		}

		public Box Box
		{
			get
			{
				return this._box;
			}
			set
			{
				// The object casts force a reference comparison, so a different but equal Box
				// instance still replaces the stored one and notifies.
				if ((object)value != (object)this._box)
				{
					this._box = value;
					this.NotifyOfPropertyChange(() => this.Box);
				}
			}
		}
	}
}
