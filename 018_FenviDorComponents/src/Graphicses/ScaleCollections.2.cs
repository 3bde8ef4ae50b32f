/*
 * Supplies the fixed choice lists for configuring a scale: where its marks sit on horizontal,
 * vertical, arc and circle scales, which of four scale shapes to draw, and whether its value is
 * Constant or Link. Each class is a CSLA name/value list whose private constructor blocks direct
 * creation, so callers go through the static Fetch, which asks DataPortal to build the object and
 * run its private DataPortal_Fetch to fill Items. Keys are enum values. Most display names come
 * from resource keys through StringParser at fetch time, so a list shows the language that was
 * active when it was fetched.
 */
using System;
using Csla;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.Core;

namespace FenviDor.Components.Graphicses
{
	#region 绘制形状枚举
	/// <summary>
	/// 水平对齐方式
	/// </summary>
	public class ScalePositionTypeHorizontalCollection : NameValueListBase<ScalePositionType, string>
	{
		/// <summary>
		/// Private so that instances come only from DataPortal, which reaches this constructor by
		/// reflection.
		/// </summary>
		private ScalePositionTypeHorizontalCollection() { /* require use of factory method */ }
		/// <summary>
		/// Each call builds and fills a new list; a caller that needs it repeatedly has to keep the
		/// returned object.
		/// </summary>
		public static ScalePositionTypeHorizontalCollection Fetch()
		{
			return DataPortal.Fetch<ScalePositionTypeHorizontalCollection>();
		}
		/// <summary>
		/// DataPortal runs this after construction; the add order here is the order in which a
		/// bound control shows the entries.
		/// </summary>
		private void DataPortal_Fetch()
		{
			// StringParser.Parse replaces the ${res:...} tag with the resource text for the
			// current UI language, so the label is fixed once the list has been fetched.
			this.Items.Add(new NameValuePair(ScalePositionType.Up, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionUp}")));
			this.Items.Add(new NameValuePair(ScalePositionType.Down, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionDown}")));
			// Center is the last entry in all four position lists, and every one of them uses the
			// same PositionCenter resource key.
			this.Items.Add(new NameValuePair(ScalePositionType.Center, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionCenter}")));
		}
	}
	/// <summary>
	/// 垂直对齐方式
	/// </summary>
	public class ScalePositionTypeVerticalCollection : NameValueListBase<ScalePositionType, string>
	{
		private ScalePositionTypeVerticalCollection() { /* require use of factory method */ }
		public static ScalePositionTypeVerticalCollection Fetch()
		{
			return DataPortal.Fetch<ScalePositionTypeVerticalCollection>();
		}
		private void DataPortal_Fetch()
		{
			// Same shape as the horizontal list, with Left and Right taking the place of Up and
			// Down.
			this.Items.Add(new NameValuePair(ScalePositionType.Left, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionLeft}")));
			this.Items.Add(new NameValuePair(ScalePositionType.Right, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionRight}")));
			this.Items.Add(new NameValuePair(ScalePositionType.Center, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionCenter}")));
		}
	}
	/// <summary>
	/// 弧形刻度对齐方式
	/// </summary>
	public class ScalePositionArcCollection : NameValueListBase<ScalePositionType, string>
	{
		private ScalePositionArcCollection() { /* require use of factory method */ }
		public static ScalePositionArcCollection Fetch()
		{
			return DataPortal.Fetch<ScalePositionArcCollection>();
		}
		private void DataPortal_Fetch()
		{
			// In and Out use the PositionIn and PositionOut resource keys; the circle list below
			// holds the same three pairs in the same order.
			this.Items.Add(new NameValuePair(ScalePositionType.In, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionIn}")));
			this.Items.Add(new NameValuePair(ScalePositionType.Out, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionOut}")));
			this.Items.Add(new NameValuePair(ScalePositionType.Center, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionCenter}")));
		}
	}
	/// <summary>
	/// 圆形刻度对齐方式
	/// </summary>
	public class ScalePositionCircleCollection : NameValueListBase<ScalePositionType, string>
	{
		private ScalePositionCircleCollection() { /* require use of factory method */ }
		public static ScalePositionCircleCollection Fetch()
		{
			return DataPortal.Fetch<ScalePositionCircleCollection>();
		}
		private void DataPortal_Fetch()
		{
			this.Items.Add(new NameValuePair(ScalePositionType.In, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionIn}")));
			this.Items.Add(new NameValuePair(ScalePositionType.Out, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionOut}")));
			this.Items.Add(new NameValuePair(ScalePositionType.Center, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.PositionCenter}")));
		}
	}
	/// <summary>
	/// 绘制图元类型集合
	/// </summary>
	[Serializable]
	public class ScaleTypeCollection : NameValueListBase<GraphicsDesigner.Presentation.Shapes.ScaleType, string>
	{
		private ScaleTypeCollection() { /* require use of factory method */ }
		public static ScaleTypeCollection Fetch()
		{
			return DataPortal.Fetch<ScaleTypeCollection>();
		}
		private void DataPortal_Fetch()
		{
			// AllowRemove is set before the entries go in; no other list in this file sets it.
			AllowRemove = true;
			// These four labels are literal strings, not resource keys, so unlike the other lists
			// they stay the same whatever the resource language.
			Items.Add(new NameValuePair(ScaleType.Arc, "弧形"));
			Items.Add(new NameValuePair(ScaleType.Circle, "圆"));
			Items.Add(new NameValuePair(ScaleType.Horizontal, "水平"));
			Items.Add(new NameValuePair(ScaleType.Vertical, "垂直"));

		}
	}
	/// <summary>
	/// 刻度值类型集合
	/// </summary>
	[Serializable]
	public class ScaleValueTypeCollection : NameValueListBase<ScaleValueType, string>
	{
		private ScaleValueTypeCollection() { /* require use of factory method */ }
		public static ScaleValueTypeCollection Fetch()
		{
			return DataPortal.Fetch<ScaleValueTypeCollection>();
		}
		private void DataPortal_Fetch()
		{
			// Only two entries; the Link key is labelled from the Variables resource key, so the
			// shown text and the enum member name differ.
			Items.Add(new NameValuePair(ScaleValueType.Constant,StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.Constant}")));
			Items.Add(new NameValuePair(ScaleValueType.Link, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.Variables}")));
		}
	}
	#endregion
}
