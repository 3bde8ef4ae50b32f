/*
 * Wraps a file-browser graphic as a CSLA child business object that holds two child objects:
 * normal display options and display settings with a position. Objects are built either fresh
 * through CreateAsChild, with default font, colour and size, or from a stored DTO through
 * FetchAsChild. In both cases the data portal calls the private Child_Create or Child_Fetch. Save
 * writes the state back into a caller-supplied DTO tree. The remaining overrides link position,
 * size and lock state to the WPF view's properties, produce the XAML element for the view, and
 * build the display name.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;

namespace FenviDor.Components.Parts.FileBrowserPart
{
	/// <summary>
	/// ファイルブラウザコンポーネント
	/// </summary>
	[Serializable]
	[ResourceKey("FileBrowserPart.ControlTitleName")]
	public class FileBrowserInfo : ComponentBase<FileBrowserInfo>, IFileBrowserModel
	{
		/// <summary>
		/// グラフィックの種類
		/// </summary>
		public override FenviDor.Hmi.GraphicType GraphicType
		{
			// Every instance reports the same file-browser graphic type, whatever its settings.
			get { return FenviDor.Hmi.GraphicTypes.FileBrowser; }
		}

		#region ファイルブラウザ通常プロパティ定義

		/// <summary>
		/// ファイルブラウザ通常プロパティプロパティ
		/// </summary>
		public static readonly PropertyInfo<FileBrowserNormalInfo> NormalInfoProperty = RegisterProperty<FileBrowserNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);
		/// <summary>
		/// ファイルブラウザ通常プロパティ
		/// </summary>
		[NotNull]
		public FileBrowserNormalInfo NormalInfo
		{
			// CSLA managed property; registering it as a Child relationship lets the framework
			// track this object's edit state and validity along with the parent's.
			get { return GetProperty(NormalInfoProperty); }
			// The setter is private, so the child is only replaced during create or fetch.
			private set { SetProperty(NormalInfoProperty, value); }
		}

		#endregion

		#region 設定プロパティ定義

		/// <summary>
		/// 共通プロパティプロパティ
		/// </summary>
		public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);
		/// <summary>
		/// 共通プロパティ
		/// </summary>
		[NotNull]
		public DisplaySettingsWithConditionModelInfo DisplaySettings
		{
			// Position, size and lock state live inside this object; Position and the UI-property
			// mapping below all read through it.
			get { return GetProperty(DisplaySettingsProperty); }
			private set { SetProperty(DisplaySettingsProperty, value); }
		}

		#endregion

		#region コンストラクター

		/// <summary>
		/// コンストラクター
		/// </summary>
		private FileBrowserInfo()
		{
		}

		#endregion

		#region 新規作成

		/// <summary>
		/// 新規作成
		/// </summary>
		/// <param name="componentId">
		/// コンポーネントId。
		/// </param>
		/// <returns>
		/// ファイルブラウザコンポーネント。
		/// </returns>
		[NotNull]
		public static FileBrowserInfo CreateAsChild(int componentId, double defaultWidth = 50d,
			double defaultHeight = 50d)
		{
			// The data portal builds the object and calls Child_Create with these three arguments;
			// a call with only an id gets a 50 x 50 component.
			return DataPortal.CreateChild<FileBrowserInfo>(componentId, defaultWidth, defaultHeight);
		}

		/// <summary>
		/// データポータルから呼び出されるデリゲート（新規作成時に呼び出される）
		/// </summary>
		[UsedImplicitly, Obfuscation]
		private void Child_Create(int componentId, double width, double height)
		{
			// BypassPropertyChecks lets the private setters assign children during construction
			// without running CSLA authorization and rule checks.
			using (BypassPropertyChecks)
			{
				// New browsers start with the vector font, the colour string "#FF3C3C3C" and the
				// flag false.
				NormalInfo = FileBrowserNormalInfo.CreateAsChild(FileBrowserFontType.VectorFont, "#FF3C3C3C", false);
				DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
				if (DisplaySettings != null)
				{
					// The requested size is written into the new settings' position, so
					// CreateAsChild(7, 80, 40) gives Width 80 and Height 40.
					DisplaySettings.Position.Width = width;
					DisplaySettings.Position.Height = height;
				}
				IconKey = "Icon.FenviDor.FileBrowser";
			}
			// The base creation step runs only after the children and icon key are set.
			Child_Create();
		}

		#endregion

		#region データベースから読み込み

		/// <summary>
		/// データベースから読み込み
		/// </summary>
		/// <param name="fileBrowserInfoDto">
		/// 読み込む元となるデータオブジェクト。
		/// </param>
		[NotNull]
		public static FileBrowserInfo FetchAsChild([NotNull] FileBrowserInfoDto fileBrowserInfoDto)
		{
			if (fileBrowserInfoDto == null)
				throw new ArgumentNullException("fileBrowserInfoDto");

			return DataPortal.FetchChild<FileBrowserInfo>(fileBrowserInfoDto);
		}

		/// <summary>
		/// データポータルから呼び出されるデリゲート（データベースから読み込み時に呼び出される）
		/// </summary>
		[UsedImplicitly, Obfuscation]
		private void Child_Fetch([NotNull] FileBrowserInfoDto fileBrowserInfoDto)
		{
			if (fileBrowserInfoDto == null)
				throw new ArgumentNullException("fileBrowserInfoDto");

			using (BypassPropertyChecks)
			{
				// A child missing from the DTO is skipped and keeps its existing value.
				if (fileBrowserInfoDto.NormalInfo != null)
				{
					NormalInfo = FileBrowserNormalInfo.FetchAsChild(fileBrowserInfoDto.NormalInfo);
				}
				if (fileBrowserInfoDto.DisplaySettings != null)
				{
					DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(fileBrowserInfoDto.DisplaySettings, false);
				}
			}
			// The base fetch runs after the children have been loaded.
			base.Child_Fetch(fileBrowserInfoDto);
		}

		#endregion

		#region データベースに保存

		/// <summary>
		/// データベースに保存
		/// </summary>
		public FileBrowserInfoDto Save([NotNull] FileBrowserInfoDto fileBrowserInfoDto)
		{
			if (fileBrowserInfoDto == null)
				throw new ArgumentNullException("fileBrowserInfoDto");

			// Missing nested DTOs are created first so that each child always has a target object
			// to write into.
			if (fileBrowserInfoDto.NormalInfo == null)
			{
				fileBrowserInfoDto.NormalInfo = new FileBrowserNormalInfoDto();
			}
			NormalInfo.Save(fileBrowserInfoDto.NormalInfo);

			if (fileBrowserInfoDto.DisplaySettings == null)
			{
				fileBrowserInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
			}
			DisplaySettings.Save(fileBrowserInfoDto.DisplaySettings);

			// The base class writes its own fields into the same DTO after the children.
			base.Save(fileBrowserInfoDto);
			// The DTO passed in is filled and returned; no new top-level DTO is made.
			return fileBrowserInfoDto;
		}

		#endregion

		#region IModel メンバー

		/// <summary>
		/// 位置やサイズ
		/// </summary>
		public override IEditableGraphicsPosition Position
		{
			// Position is not stored separately; it is the position held by DisplaySettings.
			get { return DisplaySettings.Position; }
		}

		#endregion

		#region IMacroPartsModel メンバー

		/// <summary>
		/// 図形表示用UserControlの型
		/// </summary>
		[NotNull]
		public override Type ViewType
		{
			// The view type's name also becomes the XAML element name in GetViewXamlNode.
			get { return typeof(FileBrowser); }
		}

		/// <summary>
		/// These explicit interface members expose the children through their interface types only.
		/// </summary>
		IDisplaySettingsWithConditionModel IFileBrowserModel.DisplaySettings
		{
			get { return DisplaySettings; }
		}

		IFileBrowserNormalModel IFileBrowserModel.NormalInfo
		{
			get { return NormalInfo; }
		}

		/// <summary>
		/// 図形表示に対するXamlのタグ情報を返します。
		/// </summary>
		/// <returns></returns>
		[NotNull]
		protected override XElement GetViewXamlNode()
		{
			XNamespace ns = XNamespace.Get("http://schemas.torvoto.com/xaml/presentation");
			// The element is named after ViewType, so it becomes "FileBrowser" in the ns
			// namespace. It binds the prefix "fsSharps" to that namespace and makes the WPF
			// presentation namespace the default.
			var element = new XElement(ns + ViewType.Name,
				new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
				new XAttribute(XName.Get("xmlns"), "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));

			return element;
		}

		/// <summary>
		/// 図形表示とのプロパティの関連付けを追加する
		/// </summary>
		protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
		{
			// Width and height map to the element's own size, while X and Y map to the Canvas Left
			// and Top attached properties. These mappings are added before the base class adds its
			// own.
			relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
			relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
			relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
			relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
			relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

			base.AddUiPropertiesRelation(relations);
		}

		/// <summary>
		/// 図形表示とのプロパティの関連付けによるModelのプロパティ変更時に、値に変更が通知される。
		/// </summary>
		/// <param name="relation">更新対象のプロパティ</param>
		/// <param name="value">更新する値</param>
		public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
		{
			// Values arrive as objects and are converted by parsing their string form. A width of
			// 120 becomes "120" and then 120.0, so the value must print as a number the current
			// culture can parse.
			if (relation.ModelProperty == GraphicsPosition.WidthProperty)
			{
				DisplaySettings.Position.Width = double.Parse(value.ToString());
				return;
			}

			if (relation.ModelProperty == GraphicsPosition.HeightProperty)
			{
				DisplaySettings.Position.Height = double.Parse(value.ToString());
				return;
			}

			if (relation.ModelProperty == GraphicsPosition.XProperty)
			{
				DisplaySettings.Position.X = double.Parse(value.ToString());
				return;
			}

			if (relation.ModelProperty == GraphicsPosition.YProperty)
			{
				DisplaySettings.Position.Y = double.Parse(value.ToString());
				return;
			}

			// Lock state is matched by its UI property rather than its model property, unlike the
			// four position values above.
			if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
				return;
			}

			// Relations not handled here are passed to the base class.
			base.SetUIPropertyValue(relation, value);
		}

		/// <summary>
		/// 図形表示とのプロパティの関連付けによる図形表示のプロパティ変更時に、値に変更が通知される。
		/// </summary>
		/// <param name="relation">更新対象のプロパティ</param>
		/// <returns>更新する値</returns>
		[NotNull]
		public override object GetUIPropertyValue(UIPropertyRelation relation)
		{
			// Mirrors SetUIPropertyValue: values are read straight from DisplaySettings.Position,
			// and any other relation goes to the base class.
			if (relation.ModelProperty == GraphicsPosition.WidthProperty)
			{
				return DisplaySettings.Position.Width;
			}

			if (relation.ModelProperty == GraphicsPosition.HeightProperty)
			{
				return DisplaySettings.Position.Height;
			}

			if (relation.ModelProperty == GraphicsPosition.XProperty)
			{
				return DisplaySettings.Position.X;
			}

			if (relation.ModelProperty == GraphicsPosition.YProperty)
			{
				return DisplaySettings.Position.Y;
			}

			if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				return DisplaySettings.Position.IsLocked;
			}

			return base.GetUIPropertyValue(relation);
		}

		/// <summary>
		/// 図形表示とのプロパティの関連付け情報から、XmlのXNameを返します
		/// </summary>
		/// <param name="relation">図形表示とのプロパティの関連付け情報</param>
		/// <returns>XName</returns>
		[NotNull]
		protected override XName GetXamlAttributeName(UIPropertyRelation relation)
		{
			// Only the lock relation gets its attribute placed in the same namespace as the
			// element, ns. For a base result with local name N, the result is N in ns.
			if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				XNamespace ns = XNamespace.Get("http://schemas.torvoto.com/xaml/presentation");
				return ns + base.GetXamlAttributeName(relation).ToString();
			}
			return base.GetXamlAttributeName(relation);
		}

		/// <summary>
		/// 表示名を更新する。
		/// </summary>
		protected override void UpdateDisplayNameCore()
		{
			// The display name is just ComponentNameWithId; no other settings are added.
			var sb = new StringBuilder();
			//表示名
			sb.Append(ComponentNameWithId);

			//表示名の設定
			DisplayName = sb.ToString();
		}

		#endregion
	}
}
