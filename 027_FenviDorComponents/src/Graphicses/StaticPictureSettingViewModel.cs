/*
 * Runs the static picture settings dialog. The general tab is always present; the dynamic graph
 * and display tabs exist only when the picture is not a graph library component. Rotation control
 * is offered only when IsAllPictures is set and the picture does not come from the graphics
 * library. That rule is applied at construction and again whenever NormalInfo changes while the
 * view is open. SetDesignItem passes the designer item on to the general tab, and LocateItem maps
 * location frames to tab positions.
 */
using Torvoto;
using System;
using System.ComponentModel;
using System.Windows;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using FenviDor.View;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesign;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using Caliburn.Micro;
using ICSharpCode.WpfDesign.Designer;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Project;

namespace FenviDor.Components.Graphicses
{
    [ImmutableKey("StaticPictureSettingView")]
    public class StaticPictureSettingViewModel : ComponentConductorBase<StaticPictureInfo>, ObraFenerAware
    {
        /// <summary>
        /// Stays null for graph library components. The NormalInfo handler checks for this before
        /// it does anything.
        /// </summary>
        private readonly DynamicGraphViewModel _dynamicGraphWithControlViewModel;
        /// <summary>
        /// Kept so SetDesignItem can reach the general tab directly.
        /// </summary>
        private StaticPictureSettingNormalViewModel _staticPictureSettingNormalViewModel;
        
        public StaticPictureSettingViewModel(StaticPictureInfo item)
            : base(item)
        {
            this._staticPictureSettingNormalViewModel = new StaticPictureSettingNormalViewModel(this.Model.NormalInfo, this);
            this.Items.Add(this._staticPictureSettingNormalViewModel);
            if (!item.IsGraphLibraryComponent)
            {
                // Sets the initial CanRotate using the same rule the change handler reapplies.
                this._dynamicGraphWithControlViewModel = new DynamicGraphViewModel(this.Model.DynamicGraphInfo, true) { CanRotate = this.Model.NormalInfo.IsAllPictures && this.Model.NormalInfo.PictureOrigin != PictureOriginType.GraphicsLibrary };
                this.Items.Add(this._dynamicGraphWithControlViewModel);
                this.Items.Add(new DisplaySettingViewModel(this.Model.DisplaySetting));
            }
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticPictureSettingView.StaticPicture}");
        }

        protected override void OnViewOpened()
        {
            // The subscription lasts only while the view is open. OnViewClosed removes it.
            Model.NormalInfo.PropertyChanged += NormalInfoPropertyChanged;
            base.OnViewOpened();
        }

        protected override void OnViewClosed()
        {
            Model.NormalInfo.PropertyChanged -= NormalInfoPropertyChanged;
            base.OnViewClosed();
        }

        private void NormalInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this._dynamicGraphWithControlViewModel == null)
            {
                return;
            }
            // An empty property name means all properties changed, so both checks below run.
            if (e.PropertyName == string.Empty || e.PropertyName == StaticPictureNormalInfo.IsAllPicturesProperty.Name)
            {
                this._dynamicGraphWithControlViewModel.CanRotate = this.Model.NormalInfo.IsAllPictures && this.Model.NormalInfo.PictureOrigin != PictureOriginType.GraphicsLibrary;
            }
            if (e.PropertyName == string.Empty || e.PropertyName == StaticPictureNormalInfo.PictureOriginProperty.Name)
            {
                // Moving the picture to the graphics library clears a rotation control that was
                // already on, so the model stops asking for rotation once CanRotate turns false.
                if (this.Model.NormalInfo.PictureOrigin == PictureOriginType.GraphicsLibrary && this.Model.DynamicGraphInfo.IsControlRotate)
                {
                    this.Model.DynamicGraphInfo.IsControlRotate = false;
                }
                this._dynamicGraphWithControlViewModel.CanRotate = this.Model.NormalInfo.IsAllPictures && this.Model.NormalInfo.PictureOrigin != PictureOriginType.GraphicsLibrary;
            }
        }
        
        protected override object CreateView()
        {
            return new ConductorBaseView(false, new Thickness(8), null);
        }

        public void SetDesignItem(DesignItem designItem)
        {
            // Null is rejected before it reaches the general tab.
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }
            this._staticPictureSettingNormalViewModel.DesignItem = designItem;
        }

        /// <summary>
        /// For graph library components only Items[0] is present, so the dynamic graph and
        /// display frames fall back to the base lookup.
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == StaticPictureLocationTable.StaticPictureNormal)
            {
                return Items[0];
            }
            if (locationFrame == StaticPictureLocationTable.DynamicGraph && Items.Count > 1)
            {
                return Items[1];
            }
            if (locationFrame == StaticPictureLocationTable.DisplayInfo && Items.Count > 2)
            {
                return Items[2];
            }
            return base.LocateItem(locationFrame);
        }
    }
}
