/*
 * Reports whether code runs inside a WPF designer by reading the default of IsInDesignModeProperty
 * as registered for FrameworkElement.
 */
using System.ComponentModel;
using System.Windows;

namespace DesignModeDetection
{
	/// <summary>
	/// 检测是否处于设计模式的类
	/// </summary>
	internal class DesignModeDetector
	{
		/// <summary>
		/// Null until the first read, then holds the cached answer so the descriptor lookup runs
		/// only once.
		/// </summary>
		static bool? _IsInDesignMode;
		/// <summary>
		/// 指示是否在设计模式。
		/// </summary>
		public static bool IsInDesignMode
		{
			get
			{
				if (!_IsInDesignMode.HasValue)
				{
					DependencyPropertyDescriptor dpd =
						DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty,
						typeof(FrameworkElement));
					PropertyMetadata metadata = dpd.Metadata;
					_IsInDesignMode = (bool)metadata.DefaultValue;
				}
				return _IsInDesignMode.Value;
			}
		}
	}
}
