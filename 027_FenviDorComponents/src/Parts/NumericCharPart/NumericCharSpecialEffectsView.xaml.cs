/*
 * Backs the special-effects tab of the numeric/character element: the view model takes a
 * NumericCharSpecialEffectsPropertyInfo as its model and sets a fixed display name, and each
 * CreateView call builds a new view that only initializes its XAML.
 */
using FenviDor.View;

namespace FenviDor.Components.Parts.NumericCharPart
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class NumericCharSpecialEffectsView
    {
        public NumericCharSpecialEffectsView()
        {
            this.InitializeComponent();
        }
    }

    public class NumericCharSpecialEffectsViewModel : ScreenBase<NumericCharSpecialEffectsPropertyInfo>
    {
        public NumericCharSpecialEffectsViewModel(NumericCharSpecialEffectsPropertyInfo info)
        {
            this.Model=info;
            this.DisplayName = "特效";
        }

        protected override object CreateView()
        {
            return new NumericCharSpecialEffectsView();
        }
    }
}
