/*
 * PriorityBinding whose first entry runs through a converter given initialValue, switch count 2
 * and UnsetValue. When that entry yields UnsetValue, PriorityBinding uses the wrapped binding.
 */
using System.Windows.Data;

namespace Torvoto.Obdetor.Commons.Windows.Markup
{
	public class SkipFirstTimeBinding : PriorityBinding
	{
		public SkipFirstTimeBinding(BindingBase binding)
			: this(binding, null)
		{
		}

		public SkipFirstTimeBinding(BindingBase binding, object initialValue = null)
		{
			Bindings.Add(new Binding()
			{
				Converter = new Converters.NthTimeSwitchValueConverter(initialValue, 2, System.Windows.DependencyProperty.UnsetValue)
			});
			Bindings.Add(binding);
		}
	}
}
