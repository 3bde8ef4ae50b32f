/*
 * Declares a lookless control whose template comes from its default theme style.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components
{
	public class ScaleSetting : Control
	{
		static ScaleSetting()
		{
			DefaultStyleKeyProperty.OverrideMetadata(
					typeof(ScaleSetting), new FrameworkPropertyMetadata(typeof(ScaleSetting)));
		}
	}
}
