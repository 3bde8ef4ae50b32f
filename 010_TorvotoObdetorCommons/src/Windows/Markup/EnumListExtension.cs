/*
 * Builds, for XAML, the list of an enum type's members as EnumModel items or as plain strings,
 * with display text from DescriptionAttribute or from resources. An inherited, two-way attached
 * EnumValue property on the target element holds the current value. Each EnumModel's IsChecked
 * compares its member with that value, and setting IsChecked makes the extension OR all checked
 * members together and write the result back. With EnumValuePath set, EnumValue is bound to that
 * path on the element's DataContext, and the list is pushed later through UpdateValue if no
 * DataContext exists yet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torvoto.Obdetor.Commons.Windows.Markup
{
	/// <summary>
	/// One selectable enum member: its boxed value, its display text and a lazily cached checked
	/// state. Equality and hashing depend only on Enum, so two models for the same value are equal
	/// whatever their text.
	/// </summary>
	public class EnumModel : INotifyPropertyChanged, IEquatable<EnumModel>
	{
		/// <summary>
		/// Held weakly so a model does not keep the extension or the target element alive; Target
		/// and TargetObject return null once either is collected or if none was passed.
		/// </summary>
		private readonly WeakReference target;
		private readonly WeakReference targetObject;
		private bool? isChecked;

		#region Equals etc override

		public bool Equals(EnumModel other)
		{
			return Equals(Enum, other.Enum);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;
			return Equals((EnumModel)obj);
		}

		/// <summary>
		/// A null Enum hashes to 0, which fits Equals, since two null Enums compare equal there.
		/// </summary>
		public override int GetHashCode()
		{
			if (Enum == null) { return 0; }
			return Enum.GetHashCode();
		}

		#endregion Equals etc override

		public DependencyObject TargetObject
		{
			get
			{
				if (targetObject == null)
					return null;
				return targetObject.Target as DependencyObject;
			}
		}

		public EnumListExtension Target
		{
			get
			{
				if (target == null)
					return null;
				return target.Target as EnumListExtension;
			}
		}

		public EnumModel(object @enum, string description, EnumListExtension target, DependencyObject targetObject)
		{
			if (targetObject != null)
				this.targetObject = new WeakReference(targetObject);
			if (target != null)
				this.target = new WeakReference(target);
			this.Enum = @enum;
			this.Text = description;
		}

		public object Enum { get; set; }
		public string Text { get; set; }

		public bool IsChecked
		{
			get
			{
				// The first read asks the extension, using the target element's current EnumValue,
				// and caches the answer. Later reads return the cache until the setter replaces
				// it.
				if (isChecked.HasValue)
					return isChecked.Value;
				var t = Target;
				if (t != null)
				{
					return (isChecked = t.GetIsChecked(Enum, TargetObject)).Value;
				}
				// Without a live extension the model reads as unchecked and caches nothing.
				return false;
			}
			set
			{
				// The cache is set before the extension recomputes, because UpdateEnumValue reads
				// IsChecked on every model in the list, this one included.
				isChecked = value;
				InvokePropertyChanged(isCheckedChangedArgs);
				var t = Target;
				if (t != null)
				{
					t.UpdateEnumValue(TargetObject);
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public void InvokePropertyChanged(PropertyChangedEventArgs e)
		{
			var evt = PropertyChanged;
			if (evt != null)
				evt(this, e);
		}
		static PropertyChangedEventArgs isCheckedChangedArgs = new PropertyChangedEventArgs("IsChecked");

	}

	/// <summary>
	/// Computes the models in ProvideValue2 and keeps the last list weakly in returnValue, so
	/// UpdateEnumValue can combine that list's checked models.
	/// </summary>
	public class EnumListExtension : UpdatableMarkupExtension
	{
		WeakReference returnValue = new WeakReference(null);
		Type enumType;
		bool useDescription;

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EnumListExtension()
		{
		}

		public EnumListExtension(Type enumType, string suffix = null)
		{
			this.EnumType = enumType;
			this.KeySuffix = suffix;
		}

		/// <summary>
		/// null or whitespace for no suffix
		/// </summary>
		public string KeySuffix { get; set; }

		public EnumListExtension(Type enumType, ResourceManager resMan)
		{
			this.EnumType = enumType;
			this.ResourceManager = resMan;
		}

		public Type EnumType
		{
			get
			{
				return enumType;
			}
			set
			{
				if (value != enumType)
				{
					if (null != value)
					{
						// A Nullable of an enum is accepted, and ProvideValue2 later puts a null
						// item first for it. A null type is accepted here but makes
						// ProvideValueCore throw.
						Type underType = Nullable.GetUnderlyingType(value) ?? value;

						if (!underType.IsEnum)
							throw new ArgumentException("Type must be for an Enum.");
					}

					enumType = value;
				}
			}
		}

		/// <summary>
		/// Inherits lets elements inside the target element read the value set on it.
		/// BindsTwoWayByDefault lets a binding on it write changes back to its source.
		/// </summary>
		public static readonly DependencyProperty EnumValueProperty =
			DependencyProperty.RegisterAttached("EnumValue", typeof(object), typeof(EnumListExtension),
				new FrameworkPropertyMetadata(null,
											  FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
											  OnEnumValuePropertyChanged));

		public static object GetEnumValue(DependencyObject obj)
		{
			if (obj == null) { return null; }
			return obj.GetValue(EnumValueProperty);
		}

		public static void SetEnumValue(DependencyObject obj, object value)
		{
			obj.SetValue(EnumValueProperty, value);
		}

		static void OnEnumValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public EnumTextSource? TextSource { get; set; }

		public bool? UseModel { get; set; }

		public ResourceManager ResourceManager { get; set; }

		IList<EnumModel> GetValueFromDescriptionAttribute(Type type, DependencyObject targetObject)
		{
			var returnValues = new List<EnumModel>();

			// Names are walked so each member's field can be read. A name whose value is already
			// listed is skipped, keeping the first name, and ExcludeFromUI members are left out.
			// The text is the Description, else the member name.
			foreach (string item in System.Enum.GetNames(type))
			{
				object itemEnum = System.Enum.Parse(type, item);
				var field = type.GetField(item);
				if (field != null && !returnValues.Any(x => x.Enum.Equals(itemEnum)) && field.GetCustomAttributes(typeof(ExcludeFromUIAttribute), false).Length == 0)
				{
					var attr = field.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
					string desc = null;
					if (attr.Length > 0)
					{
						desc = ((DescriptionAttribute)attr[0]).Description;
					}
					returnValues.Add(new EnumModel(itemEnum, desc ?? item, this, targetObject));
				}
			}
			return returnValues;
		}

		public bool IsFlagEnum { get; private set; }

		static bool GetIsFlagEnum(Type type)
		{
			return type.GetCustomAttributes(typeof(FlagsAttribute), true).Length > 0;
		}

		/// <summary>
		/// Returns null for ExcludeFromUI members, and callers drop those. Lookup order: the
		/// ResourceKey attribute's key plus KeySuffix, falling back to the bare key; else the
		/// full-type-name key, then the short key, then the short key itself as text.
		/// </summary>
		string GetValueTextFromResource(object value)
		{
			Type type = value.GetType();
			FieldInfo field = type.GetField(value.ToString());
			if (field.GetCustomAttributes(typeof(ExcludeFromUIAttribute), false).Length > 0)
				return null;

			var attrs = field.GetCustomAttributes(typeof(ResourceKeyAttribute), false);
			string key = null;
			if (attrs.Length > 0)
				key = ((ResourceKeyAttribute)attrs[0]).Key;
			if (!string.IsNullOrWhiteSpace(key))
				return GetStringFromResource(key + KeySuffix) ?? key;
			// For enum Sample.Color, member Red and KeySuffix ".Short", this tries
			// "Sample.Color.Red.Short", then "Color.Red.Short", and shows "Color.Red" if neither
			// resolves.
			var fullKey = string.Format("{0}.{1}", type.FullName, value.ToString());
			var shortKey = string.Format("{0}.{1}", type.Name, value.ToString());
			return GetStringFromResource(fullKey + KeySuffix) ?? GetStringFromResource(shortKey + KeySuffix) ?? shortKey;
		}

		/// <summary>
		/// Override this to load strings from somewhere else.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		protected virtual string GetStringFromResource(string key)
		{
			// Needs ResourceManager to be set. A missing key gives null, so the lookup chain above
			// falls through.
			return this.ResourceManager.GetString(key);
		}

		/// <summary>
		/// True only for powers of two. For 8, 8 &amp; 7 is 0, so true. For 6, 6 &amp; 5 is 4, so
		/// false. Zero is excluded explicitly, because 0 &amp; (0 - 1) is also 0.
		/// </summary>
		static bool IsSingleBitValue(ulong value)
		{
			switch (value)
			{
				case 0: return false;
				case 1: return true;
				default:
					{
						//http://devblogs.microsoft.com/oldnewthing/20041207-00/?p=37223
						return (value & (value - 1)) == 0;
					}
			}
		}

		/// <summary>
		/// A defined value uses its own text. Otherwise the single-bit members contained in the
		/// value give their texts, joined by comma and space. With A = 1, B = 2, C = 4, the value 5
		/// yields "textA, textC". Excluded members are skipped, and the result is null if none
		/// remain.
		/// </summary>
		string GetFlagValueText(object value)
		{
			if (System.Enum.IsDefined(value.GetType(), value))
				return GetValueTextFromResource(value);

			//同じ値を持つ要素が複数あると失敗するけど別にいいや……。
			ulong lValue = System.Convert.ToUInt32(value);
			return System.Enum.GetValues(value.GetType())
				.Cast<object>()
				.Select(flagValue => new { flagValue, lFlagValue = System.Convert.ToUInt32(flagValue) })
				.Where(c => IsSingleBitValue(c.lFlagValue))
				.Where(c => (c.lFlagValue & lValue) == c.lFlagValue)
				.Select(c => GetValueTextFromResource(c.flagValue))
				.Where(x => x != null)
				.Aggregate(null as string, (current, valueText) => current == null ? valueText : string.Format("{0}, {1}", current, valueText));
		}

		/// <summary>
		/// use this on target element, not on EnumListExtension target element is needed because the value is cached on target element not on the target item.
		/// </summary>
		/// <param name="enumValue"></param>
		/// <param name="targetObject">target element.</param>
		/// <returns></returns>
		public bool GetIsChecked(object enumValue, DependencyObject targetObject)
		{
			if (targetObject == null)
			{ return false; }
			return GetIsChecked(this.ActualType, enumValue, GetEnumValue(targetObject), IsFlagEnum);
		}

		/// <summary>
		/// For a flag enum, a member counts as checked when all its bits are set in value: member 4
		/// against value 5 gives 5 &amp; 4 = 4, checked, while member 2 gives 0. Other enums need
		/// exact equality. A null value checks nothing.
		/// </summary>
		static bool GetIsChecked(Type enumType, object enumValue, object value, bool isFlag)
		{
			if (value == null) { return false; }
			Type type = Enum.GetUnderlyingType(enumType);
			if (isFlag)
			{
				// The branch is chosen by the enum's underlying type. Byte, sbyte, short and
				// ushort are widened to long before masking.
				if (typeof(int).IsAssignableFrom(type) && ((int)enumValue & (int)value) == (int)enumValue)
				{
					return true;
				}
				else if (typeof(uint).IsAssignableFrom(type) && ((uint)enumValue & (uint)value) == (uint)enumValue)
				{
					return true;
				}
				else if (typeof(long).IsAssignableFrom(type) && ((long)enumValue & (long)value) == (long)enumValue)
				{
					return true;
				}
				else if (typeof(ulong).IsAssignableFrom(type) && ((ulong)enumValue & (ulong)value) == (ulong)enumValue)
				{
					return true;
				}
				else if ((type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) || type == typeof(ushort))
					&& (System.Convert.ToInt64(enumValue) & System.Convert.ToInt64(value)) == System.Convert.ToInt64(enumValue))
				{
					return true;
				}
			}
			else
			{
				if (Equals(enumValue, value))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Uses flag-aware text for flag enums, and drops members whose text is null, which are the
		/// excluded ones.
		/// </summary>
		IList<EnumModel> GetValueFromResource(Type type, DependencyObject targetObject)
		{
			var isflag = IsFlagEnum;
			return Enum.GetValues(type)
				.Cast<object>()
				.Select(value => new { value, text = isflag ? GetFlagValueText(value) : GetValueTextFromResource(value) })
				.Where(c => c.text != null)
				.Select(c => new EnumModel(c.value, c.text, this, targetObject))
				.ToList();
		}

		public string EnumValuePath { get; set; }

		/// <summary>
		/// Throws when EnumType is unset. With EnumValuePath, the target must be a
		/// FrameworkElement. If its DataContext is still null, this returns null for now, and
		/// DataContextChanged later binds and pushes the real list.
		/// </summary>
		protected override object ProvideValueCore(IServiceProvider serviceProvider, object currentTargetObject)
		{
			if (null == enumType)
			{
				throw new InvalidOperationException(
					"The EnumType must be specified.");
			}

			if (EnumValuePath != null)
			{
				var te = (FrameworkElement)currentTargetObject;
				if (te.DataContext == null)
				{
					te.DataContextChanged += OnTargetElementLoaded;
					return null;
				}
				SetEnumValueBinding(te);
			}

			return ProvideValue2(currentTargetObject as DependencyObject);
		}

		/// <summary>
		/// The element's current DataContext is set as the explicit Source. UpdateTarget reads the
		/// source value at once, so IsChecked reads made while building the list see it.
		/// </summary>
		private void SetEnumValueBinding(FrameworkElement te)
		{
			Binding bind = new Binding(EnumValuePath)
			{
				Mode = BindingMode.TwoWay,
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
				Source = te.DataContext,
			};
			te.SetBinding(EnumValueProperty, bind);
			te.GetBindingExpression(EnumValueProperty).UpdateTarget();
		}

		private object ProvideValue2(DependencyObject targetObject)
		{
			// Get the enum *and* integer types for the enum.
			this.ActualType = Nullable.GetUnderlyingType(enumType) ?? enumType;
			this.UnderlyingType = System.Enum.GetUnderlyingType(this.ActualType);
			this.IsFlagEnum = GetIsFlagEnum(this.ActualType);
			IList<EnumModel> ret = null;
			// An explicit TextSource wins. Without one, a ResourceManager selects resource text
			// and its absence selects DescriptionAttribute. Any other TextSource value throws
			// NotSupportedException.
			if (TextSource == EnumTextSource.Resource || (!TextSource.HasValue && ResourceManager != null))
				ret = GetValueFromResource(this.ActualType, targetObject);
			else if (TextSource == EnumTextSource.DescriptionAttribute || (!TextSource.HasValue && ResourceManager == null))
				ret = GetValueFromDescriptionAttribute(this.ActualType, targetObject);
			else
				throw new NotSupportedException();

			// For a Nullable enum type a null entry goes first, giving a "no value" choice.
			// UpdateEnumValue and the text projection both skip nulls.
			if (this.ActualType != this.enumType)
			{
				ret.Insert(0, null);
			}

			// Stored only weakly for UpdateEnumValue, so this reference does not itself keep the
			// list alive.
			if (ret != null)
				returnValue.Target = ret;

			// When UseModel is unset or true, the EnumModel list is returned; when false, the
			// texts are returned, with null kept for a leading null entry.
			if (UseModel != false)
				return ret;
			return ret.Select(x => x != null ? x.Text : null);
		}

		/// <summary>
		/// A change to a null DataContext is ignored. The handler stays attached, so each later
		/// non-null DataContext rebinds and pushes a fresh list to every recorded target.
		/// </summary>
		void OnTargetElementLoaded(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			if (dependencyPropertyChangedEventArgs.NewValue == null)
				return;
			var te = (FrameworkElement)sender;
			SetEnumValueBinding(te);
			this.UpdateValue(ProvideValue2(te));
		}

		protected Type UnderlyingType { get; set; }

		protected Type ActualType { get; set; }

		protected WeakReference ReturnValue
		{
			get { return returnValue; }
		}

		/// <summary>
		/// Checked values are OR-ed in the underlying integer type, so checked 1 and 4 on an int
		/// enum give 5. The result is converted back to the enum and set with SetCurrentValue,
		/// which keeps any binding on EnumValue. If the list was collected or nothing is checked,
		/// EnumValue is left unchanged.
		/// </summary>
		public void UpdateEnumValue(DependencyObject targetObject)
		{
			if (targetObject == null) { return; }
			object value = null;
			var returnValue = this.ReturnValue.Target as IList<EnumModel>;
			if (returnValue != null)
			{
				var source = returnValue.Where(x => x != null && x.IsChecked).ToArray();
				if (source.Length > 0)
				{
					if (typeof(int).IsAssignableFrom(UnderlyingType))
					{
						value = source.Select(x => (int)x.Enum).Aggregate((x, y) => x | y);
					}
					else if (typeof(uint).IsAssignableFrom(UnderlyingType))
					{
						value = source.Select(x => (uint)x.Enum).Aggregate((x, y) => x | y);
					}
					else if (typeof(long).IsAssignableFrom(UnderlyingType))
					{
						value = source.Select(x => (long)x.Enum).Aggregate((x, y) => x | y);
					}
					else if (typeof(ulong).IsAssignableFrom(UnderlyingType))
					{
						value = source.Select(x => (ulong)x.Enum).Aggregate((x, y) => x | y);
					}
					else if (UnderlyingType == typeof(byte) || UnderlyingType == typeof(sbyte) || UnderlyingType == typeof(short) || UnderlyingType == typeof(ushort))
					{
						value = source.Select(x => System.Convert.ToInt64(x.Enum)).Aggregate((x, y) => x | y);
					}
					if (value != null)
					{
						var underlying = System.Convert.ChangeType(Enum.ToObject(ActualType, value), ActualType);
						((FrameworkElement)targetObject).SetCurrentValue(EnumListExtension.EnumValueProperty, underlying);
					}
				}
			}
		}
	}

	/// <summary>
	/// Always uses resource text, read from ICSharpCode.Core's ResourceService rather than from a
	/// ResourceManager.
	/// </summary>
	public class ResourceEnumListExtension : EnumListExtension
	{
		public ResourceEnumListExtension()
		{
			this.TextSource = EnumTextSource.Resource;
		}

		public ResourceEnumListExtension(Type enumType)
			: base(enumType)
		{
			this.TextSource = EnumTextSource.Resource;
		}

		public ResourceEnumListExtension(Type enumType, ResourceManager resMan)
			: base(enumType, resMan)
		{
			this.TextSource = EnumTextSource.Resource;
		}

		/// <summary>
		/// Any failure, such as a missing key, becomes null, so GetValueTextFromResource moves on
		/// to its next key.
		/// </summary>
		protected override string GetStringFromResource(string key)
		{
			try
			{
				return ICSharpCode.Core.ResourceService.GetString(key);
			}
			catch
			{
				return null;
			}
		}
	}
}
