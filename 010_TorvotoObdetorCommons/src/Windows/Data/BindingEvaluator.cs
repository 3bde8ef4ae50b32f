using System.Windows;
using System.Windows.Data;

namespace Torvoto.Obdetor.Commons.Windows.Data
{
  /// <summary>
  /// Defines an object that evaluates a binding.
  /// </summary>
  public class BindingEvaluator : DependencyObject
  {
    /// <summary>
    /// Defines the <see cref="Dummy"/> DependencyProperty.
    /// </summary>
    public static readonly DependencyProperty DummyProperty =
      DependencyProperty.Register(
      "Dummy",
      typeof(object),
      typeof(DependencyObject),
      new UIPropertyMetadata(null));

    /// <summary>
    /// Gets or sets the Dummy property.
    /// </summary>
    public object Dummy
    {
      get { return GetValue(DummyProperty); }
      set { SetValue(DummyProperty, value); }
    }

    /// <summary>
    /// Gets the value of the specified binding.
    /// </summary>
    /// <param name="bindingToEvaluate">The binding to evaluate.</param>
    /// <returns></returns>
    public object GetBoundValue(System.Windows.Data.BindingBase bindingToEvaluate)
    {
      // Setting the binding evaluates it at once against this object. The object has no
      // DataContext or tree, so a binding needs its own Source. Each call replaces the previous
      // binding.
      BindingOperations.SetBinding(this, DummyProperty, bindingToEvaluate);
      return this.Dummy;
    }
  }
}
