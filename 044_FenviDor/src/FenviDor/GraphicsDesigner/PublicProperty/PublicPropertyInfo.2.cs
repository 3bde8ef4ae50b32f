/*
 * Holds the shared settings of a designer part as CSLA managed properties: font-edit settings,
 * position and size strings, a position child object, display-condition and display settings, and
 * width and height bounds. Each property pairs a static PropertyInfo registration with an accessor
 * that reads and writes through GetProperty and SetProperty, so values live in the base class's
 * field manager rather than in fields of this class. New instances come from CreateAsChild, which
 * goes through the data portal into Child_Create, where defaults and fresh child objects are set.
 * Property-change hooks pass straight through to the base class.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Csla;
using Csla.Core;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Model;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
	/// <summary>
	/// 部品の共通プロパティを保持します。
	/// </summary>
	public class PublicPropertyInfo : XmlModelBase<PublicPropertyInfo>
	{
		/// <summary>
		/// 「フォント編集機能」を使用するかのプロパティです。
		/// </summary>
		public static readonly PropertyInfo<bool> UseModifyFontProperty = RegisterProperty<bool>(c => c.UseModifyFont);

		/// <summary>
		/// 「フォント編集機能」を使用するかのプロパティです。
		/// </summary>
		public bool UseModifyFont
		{
			// Reads the managed field registered as UseModifyFontProperty; NoInlining keeps the
			// JIT from inlining this accessor into callers, and every accessor and method below
			// carries the same attribute.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(UseModifyFontProperty); }

			// SetProperty, not a direct field write, is what lets CSLA run its rule checks and
			// raise change notifications for this value; every setter in the class follows this
			// pattern.
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(UseModifyFontProperty, value); }
		}

		/// <summary>
		/// フォントを設定を使用するか設定するプロパティです。
		/// </summary>
		public static readonly PropertyInfo<bool> UseFontStyleProperty = RegisterProperty<bool>(c => c.UseFontStyle);

		/// <summary>
		/// フォントを設定を使用するか設定するプロパティです。
		/// </summary>
		public bool UseFontStyle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(UseFontStyleProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(UseFontStyleProperty, value); }
		}

		/// <summary>
		/// フォントの設定済みスタイル名プロパティです。
		/// </summary>
		public static readonly PropertyInfo<string> FontStyleNameProperty = RegisterProperty<string>(c => c.FontStyleName);

		/// <summary>
		/// フォントの設定済みスタイル名プロパティです。
		/// </summary>
		public string FontStyleName
		{
			// Returns the stored style name as it is; the class itself sets no default for it in
			// Child_Create.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(FontStyleNameProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(FontStyleNameProperty, value); }
		}

		/// <summary>
		/// フォントの名前のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<string> FontNameProperty = RegisterProperty<string>(c => c.FontName);

		/// <summary>
		/// フォントの名前のプロパティです。
		/// </summary>
		public string FontName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(FontNameProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(FontNameProperty, value); }
		}

		/// <summary>
		/// フォントのサイズのプロパティです。
		/// </summary>
		public static readonly PropertyInfo<string> FontSizeProperty = RegisterProperty<string>(c => c.FontSize);

		/// <summary>
		/// フォントのサイズのプロパティです。
		/// </summary>
		public string FontSize
		{
			// The size is kept as a string, not a number, so parsing and range checks are left to
			// whoever reads it; Child_Create starts it as an empty string rather than null.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(FontSizeProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(FontSizeProperty, value); }
		}

		/// <summary>
		/// フォントの太字のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<int> IsBoldProperty = RegisterProperty<int>(c => c.IsBold);

		/// <summary>
		/// フォントの太字のプロパティです。
		/// </summary>
		public int IsBold
		{
			// Bold is an int, not a bool, which leaves room for a value outside 0 and 1;
			// Child_Create stores -1 here.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(IsBoldProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(IsBoldProperty, value); }
		}

		/// <summary>
		/// フォントの斜体のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<int> IsItalicProperty = RegisterProperty<int>(c => c.IsItalic);

		/// <summary>
		/// フォントの斜体のプロパティです。
		/// </summary>
		public int IsItalic
		{
			// Same int form as IsBold, likewise starting at -1 from Child_Create.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(IsItalicProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(IsItalicProperty, value); }
		}

		/// <summary>
		/// フォントの色のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<string> FontColorProperty = RegisterProperty<string>(c => c.FontColor);

		/// <summary>
		/// フォントの色のプロパティです。
		/// </summary>
		public string FontColor
		{
			// The colour is a string in hex form; Child_Create gives it an eight-digit value whose
			// leading alpha pair is 00.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(FontColorProperty); }
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(FontColorProperty, value); }
		}

		/// <summary>
		/// フォントの位置揃え
		/// （左：1 中央：2 右：3）のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<int> AlignmentProperty = RegisterProperty<int>(c => c.Alignment);

		/// <summary>
		/// フォントの位置揃え
		/// （左：1 中央：2 右：3）のプロパティです。
		/// </summary>
		public int Alignment
		{
			// Per the summary, valid alignments are 1 to 3; Child_Create sets -1, which lies
			// outside that range.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(AlignmentProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(AlignmentProperty, value); }
		}

		/// <summary>
		/// X座標のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<string> PositionXProperty =
			RegisterProperty<string>(c => c.PositionX, relationship: RelationshipTypes.Child);

		/// <summary>
		/// X座標のプロパティです。
		/// </summary>
		public string PositionX
		{
			// PositionX through PositionHeight are strings registered with
			// RelationshipTypes.Child, so their text is passed through without any numeric
			// conversion here.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(PositionXProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(PositionXProperty, value); }
		}

		/// <summary>
		/// Y座標のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<string> PositionYProperty =
			RegisterProperty<string>(c => c.PositionY, relationship: RelationshipTypes.Child);

		/// <summary>
		/// Y座標のプロパティです。
		/// </summary>
		public string PositionY
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(PositionYProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(PositionYProperty, value); }
		}
		
		/// <summary>
		/// 幅のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<string> PositionWidthProperty =
			RegisterProperty<string>(c => c.PositionWidth, relationship: RelationshipTypes.Child);

		/// <summary>
		/// 幅のプロパティです。
		/// </summary>
		public string PositionWidth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(PositionWidthProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(PositionWidthProperty, value); }
		}

		/// <summary>
		/// 高さのプロパティです。
		/// </summary>
		public static readonly PropertyInfo<string> PositionHeightProperty =
			RegisterProperty<string>(c => c.PositionHeight, relationship: RelationshipTypes.Child);

		/// <summary>
		/// 高さのプロパティです。
		/// </summary>
		public string PositionHeight
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(PositionHeightProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(PositionHeightProperty, value); }
		}

		/// <summary>
		/// 位置のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
			RegisterProperty<GraphicsPosition>(c => c.Position, relationship: RelationshipTypes.Child);

		/// <summary>
		/// 位置のプロパティです。
		/// </summary>
		public GraphicsPosition Position
		{
			// Registered as a child, so CSLA can include this object in the parent's dirty and
			// validity tracking; Child_Create fills it with a new GraphicsPosition from its own
			// CreateAsChild.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(PositionProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(PositionProperty, value); }
		}

		/// <summary>
		/// 「表示条件」を使用するかのプロパティです。
		/// </summary>
		public static readonly PropertyInfo<bool> UseDisplayConditionProperty = RegisterProperty<bool>(c => c.UseDisplayCondition);

		/// <summary>
		/// 「表示条件」を使用するかのプロパティです。
		/// </summary>
		public bool UseDisplayCondition
		{
			// Only a flag; the condition details themselves sit in the Settings object's
			// ConditionControl.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(UseDisplayConditionProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(UseDisplayConditionProperty, value); }
		}

		/// <summary>
		/// 表示設定のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<DisplaySettingsWithoutPositionData> SettingsProperty =
			RegisterProperty<DisplaySettingsWithoutPositionData>(c => c.Settings, relationship: RelationshipTypes.Child);

		/// <summary>
		/// 表示設定のプロパティです。
		/// </summary>
		public DisplaySettingsWithoutPositionData Settings
		{
			// Also a child object; it carries the condition control and output settings built in
			// Child_Create.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(SettingsProperty); }
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(SettingsProperty, value); }
		}

		#region 幅, 高さの最小値最大値
		/// <summary>
		/// 幅の最小値プロパティです。
		/// </summary>
		public static readonly PropertyInfo<double> PositionMinWidthProperty =
			RegisterProperty<double>(c => c.PositionMinWidth);

		/// <summary>
		/// 幅の最小値プロパティです。
		/// </summary>
		public double PositionMinWidth
		{
			// The four bounds are doubles while the width and height they bound are strings, so
			// any comparison must convert the string first; Child_Create gives them no default,
			// leaving 0.0.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(PositionMinWidthProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(PositionMinWidthProperty, value); }
		}

		/// <summary>
		/// 幅の最大値プロパティです。
		/// </summary>
		public static readonly PropertyInfo<double> PositionMaxWidthProperty =
			RegisterProperty<double>(c => c.PositionMaxWidth);

		/// <summary>
		/// 幅の最大値プロパティです。
		/// </summary>
		public double PositionMaxWidth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(PositionMaxWidthProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(PositionMaxWidthProperty, value); }
		}

		/// <summary>
		/// 高さの最小値のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<double> PositionMinHeightProperty =
			RegisterProperty<double>(c => c.PositionMinHeight);

		/// <summary>
		/// 高さの最小値のプロパティです。
		/// </summary>
		public double PositionMinHeight
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(PositionMinHeightProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(PositionMinHeightProperty, value); }
		}

		/// <summary>
		/// 高さの最大値のプロパティです。
		/// </summary>
		public static readonly PropertyInfo<double> PositionMaxHeightProperty =
			RegisterProperty<double>(c => c.PositionMaxHeight);

		/// <summary>
		/// 高さの最大値のプロパティです。
		/// </summary>
		public double PositionMaxHeight
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetProperty(PositionMaxHeightProperty); }

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { SetProperty(PositionMaxHeightProperty, value); }
		}
		#endregion

		/// <summary>
		/// 子オブジェクトを生成します。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static PublicPropertyInfo CreateAsChild()
		{
			// Goes through the CSLA data portal rather than a constructor, so the object is
			// created in child mode and Child_Create below runs to fill in defaults.
			return DataPortal.CreateChild<PublicPropertyInfo>();
		}

		/// <summary>
		/// オブジェクトを新規作成したときに実行されます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Child_Create()
		{
			// BypassPropertyChecks lets the defaults be written without CSLA authorization and
			// business-rule checks on each assignment; the block also builds Settings from a DTO
			// with immediate-effect condition control, output disabled and no output settings.
			using (BypassPropertyChecks)
			{
				// フォント編集機能の既定値
				this.Alignment = -1;
				// -1 here, as for Alignment and IsItalic, is the starting value written before
				// anything else sets the font style.
				this.IsBold = -1;
				this.IsItalic = -1;
				// A new position child is created per instance, so two parts never share one
				// position object.
				this.Position = GraphicsPosition.CreateAsChild();
				// The font name uses the string "-1", matching the -1 given to the int font
				// fields.
				this.FontName = "-1";
				// Empty rather than null, so readers of FontSize get a string back on a new
				// object.
				this.FontSize = "";
				// The two hex digits after the hash are the alpha pair; 00 there makes the colour
				// fully transparent.
				this.FontColor = "#00FFFFFF";

				// 入出力値設定
				this.Settings = new DisplaySettingsWithoutPositionData(
						new DisplaySettingsWithoutPositionDto
						{
							ConditionControl = new ConditionControlDto { EffectiveType = EffectiveTypeDto.EffectiveImmediate },
							CanOutputSettings = false,
							OutputSettings = null,
						});
			}

			// Runs after the defaults are in place, so whatever the base class does on creation
			// sees populated values instead of empty fields.
			base.Child_Create();
		}

		/// <summary>
		/// プロパティ値が変更される前に実行されます。
		/// </summary>
		/// <param name="propertyName">変更されたプロパティの名前。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnPropertyChanging(string propertyName)
		{
			// Adds nothing of its own and passes straight to the base, so change notifications
			// behave exactly as in the base class.
			base.OnPropertyChanging(propertyName);
		}

		/// <summary>
		/// プロパティ値が変更されると実行されます。
		/// </summary>
		/// <param name="propertyName">変更されたプロパティの名前。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnPropertyChanged(string propertyName)
		{
			// Likewise forwards unchanged; any reaction to a particular property name would have
			// to be added around this base call.
			base.OnPropertyChanged(propertyName);
		}
	}
}
