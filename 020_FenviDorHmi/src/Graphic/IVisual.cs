/*
 * A node in a tree of visual components. It has a name, an optional icon, a container flag and
 * child visuals, and it raises change notifications.
 */
using System.Collections.Generic;
using FenviDor.Validation;
using Torvoto.Annotations;
using System.Windows.Media;
using System.ComponentModel;

namespace FenviDor.Hmi.Graphic {
	[CheckTypePublic, CheckMemberPublic]
	public interface IVisual : INotifyPropertyChanged {
		string Name { get; }

		/// <summary>
		/// 获取图形组件的图标。
		/// </summary>
		[CanBeNull]
		ImageSource Icon { get; }

		/// <summary>
		/// 获取图形组件是否是容器。
		/// </summary>
		bool IsContainer { get; }

		/// <summary>
		/// 获取图形组件的所有子对象。
		/// </summary>
		[NotNull]
		IEnumerable<IVisual> Children { get; }
	}
}
