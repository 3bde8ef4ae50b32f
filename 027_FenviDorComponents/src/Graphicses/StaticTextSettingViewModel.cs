/*
 * Runs the static text settings dialog with four tabs in a fixed order: general, appearance, lamp
 * and display. LocateItem depends on that order. From construction until the view closes, static
 * members of the lamp colour types mark that a static text is being edited and hold this text's
 * model as the current one. OnViewClosed resets both. The lamp tab is visible only while the
 * text's appearance is enabled. This is checked at construction and again when the appearance
 * settings change.
 */
using Torvoto;
using ICSharpCode.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Graphicses.Lamp;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.View;
using FenviDor.Hmi.Project;
using System.ComponentModel;
using Caliburn.Micro;

namespace FenviDor.Components.Graphicses
{
    [ImmutableKey("StaticTextSettingView")]
    public class StaticTextSettingViewModel : ComponentConductorBase<StaticTextInfo>
    {
        /// <summary>
        /// Kept as a field so the same instance can be added to Items.
        /// </summary>
        private StaticTextAppearanceViewModel _staticTextAppearanceViewModel;

        /// <summary>
        /// Kept so its visibility can follow the appearance setting.
        /// </summary>
        private readonly LampForClosedGraphViewModel lampVm;

        public StaticTextSettingViewModel([Torvoto.Annotations.NotNull] StaticTextInfo item, [Torvoto.Annotations.NotNull] IHmiProject project)
            : base(item)
        {
            // Set before the view opens and cleared only in OnViewClosed.
            LampAddressValueColorItemInfo.isStaticText = true;
            this._staticTextAppearanceViewModel = new StaticTextAppearanceViewModel(this.Model.TextAppearanceInfo, this);
            this.Items.Add(new StaticTextSettingNormalViewModel(this.Model.NormalInfo, this, project));
            this.Items.Add(this._staticTextAppearanceViewModel);

            lampVm = new LampForClosedGraphViewModel(Model.LampInfo);
            this.Items.Add(lampVm);

            this.Items.Add(new DisplaySettingViewModel(this.Model.DisplaySettingInfo));
            // Runs after lampVm is assigned, because it writes to that tab.
            CheckTableLampViewVisibility();
        }
        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticText.SettingView.GetTitleName}");
        }

        protected override object CreateView()
        {
            return new ConductorBaseView(false, new System.Windows.Thickness(8), null);
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // the lamp's value colours added while this dialog is open make this text visible
            LampAddressValueColorCollection.CurrentSelectStaticTextInfoProperty = Model;
            Model.TextAppearanceInfo.PropertyChanged += TextAppearanceInfo_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            LampAddressValueColorItemInfo.isStaticText = false;
            LampAddressValueColorCollection.CurrentSelectStaticTextInfoProperty = null;
        }

        private void TextAppearanceInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty or whitespace name signals that every property changed, so visibility is
            // checked again.
            if (e.PropertyName == StaticTextAppearanceInfo.IsEnableAppearanceProperty.Name || string.IsNullOrWhiteSpace(e.PropertyName))
            {
                CheckTableLampViewVisibility();
            }
        }

        private void CheckTableLampViewVisibility()
        {
            lampVm.IsVisible = Model.TextAppearanceInfo.IsEnableAppearance;
        }

        /// <summary>
        /// The appearance tab at Items[1] has no location frame here. Each index must match the
        /// constructor's add order.
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == StaticTextLocationTable.NormalFrame)
            {
                return Items[0];
            }
            if (locationFrame == StaticTextLocationTable.Lamp)
            {
                return Items[2];
            }
            if (locationFrame == StaticTextLocationTable.DisplayInfo)
            {
                return Items[3];
            }
            return base.LocateItem(locationFrame);
        }
    }
}
