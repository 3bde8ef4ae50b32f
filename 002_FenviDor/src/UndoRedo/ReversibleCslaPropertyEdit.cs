using System;
using System.Windows;
using Csla;
using Reversible;

namespace FenviDor.UndoRedo
{
	/// <summary>
	/// Represents an edit to a property value.
	/// </summary>
	public class ReversibleCslaPropertyEdit<TOwner, TProperty> : MergableEdit
		where TOwner : class, ICslaPropertyReverseSupport
	{
		#region Fields

		private TProperty _oldValue;
		private TProperty _newValue;
	    /// <summary>
	    /// Fixed at construction. IsSelfDirty and IsFieldDirty start from the same values and are
	    /// the ones that change on each reversal.
	    /// </summary>
	    private readonly bool _oldSelfDirty;
        private readonly bool _oldFieldDirty;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the instance for which the property value is changed.
		/// </summary>
		public TOwner Instance
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the old value of the property.
		/// </summary>
		public TProperty OldValue
		{
			get { return this._oldValue; }
			private set { this._oldValue = value; }
		}

		/// <summary>
		/// Gets the new value of the property.
		/// </summary>
		public TProperty NewValue
		{
			get { return this._newValue; }
			private set { this._newValue = value; }
		}

        public bool MarkDirty
        {
            get;
            private set;
        }

        public bool IsSelfDirty
        {
            get; private set;
        }

        public bool IsFieldDirty
        {
            get; private set;
        }
        

		/// <summary>
		/// Gets the property for which the value is changed.
		/// </summary>
		public Csla.PropertyInfo<TProperty> PropertyInfo
		{
			get;
			private set;
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ReversibleCslaPropertyEdit{TOwner, TProperty}"/> class.
		/// </summary>
		/// <param name="instance">The instance to reverse property values on.</param>
		/// <param name="propertyInfo">The property for which the value is changed.</param>
		/// <param name="oldValue">The old value of the property.</param>
		/// <param name="newValue">The new value of the property.</param>
        /// <param name="markDirty">Indicates whether the owner's member data has been modified and is different from the database</param>
        /// <param name="oldSelfDirty">instance's PropertyHasChanged marks this </param>
		public ReversibleCslaPropertyEdit(TOwner instance, Csla.PropertyInfo<TProperty> propertyInfo, TProperty oldValue, TProperty newValue, bool markDirty, bool oldSelfDirty, bool oldFieldDirty)
		{
			// Only instance and propertyInfo are required; oldValue and newValue may be null.
			if (instance == null)
				throw new ArgumentNullException("instance");

			if (propertyInfo == null)
				throw new ArgumentNullException("propertyInfo");

			this.PropertyInfo = propertyInfo;
			this.Instance = instance;
			this.OldValue = oldValue;
			this.NewValue = newValue;
		    this.MarkDirty = markDirty;
		    this._oldSelfDirty = oldSelfDirty;
		    this._oldFieldDirty = oldFieldDirty;

		    this.IsSelfDirty = oldSelfDirty;
		    this.IsFieldDirty = oldFieldDirty;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Reverses the edit.
		/// </summary>
		/// <returns>The reverse of the edit.</returns>
		public override Edit Reverse()
		{
			// Called before the values are swapped and the flags are flipped, so the owner sees
			// them as they were before this reversal.
			this.Instance.ReverseProperty<TOwner, TProperty>(this);
		    // A flag alternates only when it was false at construction. A clean owner gives false,
		    // then true, then false on successive reversals, while one that was already dirty
		    // stays true.
		    if (!_oldSelfDirty)
		        IsSelfDirty = !IsSelfDirty;
		    if (!this._oldFieldDirty)
		        IsFieldDirty = !IsFieldDirty;
            // After the swap, the next call restores the other value.
            Edit.Switch(ref this._oldValue, ref this._newValue);

			return this;
		}

		/// <summary>
		/// Merges the specified <see cref="Edit"/> with this <see cref="Edit"/>.
		/// </summary>
		/// <param name="other">The <see cref="Edit"/> with which to merge.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="Edit"/> merged with this <see cref="Edit"/>, otherwise, <c>false</c>.
		/// </returns>
		public override bool MergeWith(Edit other)
		{
			// Merges only edits with the same instance, the same property and the same MarkDirty.
			// This edit keeps its OldValue and dirty flags and takes the other's NewValue, so 1→2
			// followed by 2→5 becomes 1→5.
			var edit = other as ReversibleCslaPropertyEdit<TOwner, TProperty>;
			if (edit != null && edit.Instance == this.Instance && edit.PropertyInfo == this.PropertyInfo && 
                edit.MarkDirty == MarkDirty)
			{
				this.NewValue = edit.NewValue;
				return true;
			}

			return base.MergeWith(other);
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// PropertyInfo is never null here, because the constructor rejects null.
			return string.Format("ReversiblePropertyEdit{{Property:{0};OldValue:{1};NewValue:{2};PropertyType:{3}}}",
                PropertyInfo.Name,
				this.OldValue,
			    this.NewValue,
			    typeof(TProperty).Name);
		}

		#endregion
	}
}
