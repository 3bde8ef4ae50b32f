/*
 * Connects a numeric char view to its NumericCharInfo model in the graphics designer. The
 * constructor builds helpers from the model: a text binder whose FontTextInfo is exposed, a size
 * restriction, and a gallery of the model's graphics. It then hooks model and view events and
 * calls Bind. A change to the operation attribute toggles the text block's character-setting flag,
 * and a change to the font style triggers a rebind. After settings are applied, AfterSettings
 * re-raises the font style notification and rebinds, and Dispose releases the helpers before the
 * base.
 */
#pragma warning disable 1591
namespace FenviDor.GraphicsDesigner.Binders.Components
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using Components = FenviDor.Components;
    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Binders.Gallery;
    using FenviDor.GraphicsDesigner.Binders.Text;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Models.Font;
    using NumericCharFontBinding;

    public class NumericCharViewModel : ViewModelBase<NumericChar, NumericCharInfo>, IHandleSettings
    {
        private readonly NumericCharTextBinder textBinder;
        private GraphPropertyGalleryInfo galleryInfo;
        private readonly NumericCharSizeRestriction numericCharSizeRestriction;

        /// <summary>
        /// Binds the view to the model: the text through its text binder, the size limits, the
        /// background graph drawn from <paramref name="graphLib"/> in its own chosen state, and the
        /// handlers that Dispose takes off again.
        /// </summary>
        public NumericCharViewModel(NumericChar view, NumericCharInfo model, FenviDor.HMI.GraphLibInfo graphLib)
            : base(view, model)
        {
            this.textBinder = new NumericCharTextBinder(model);
            this.numericCharSizeRestriction = new NumericCharSizeRestriction(model);
            this.GalleryInfo = new GraphPropertyGalleryInfo(model.GraphicsesProperty, graphLib,
                FenviDor.Components.Status.NeverChangedStatusNotifier.FixedStatus0, false);
            model.NormalData.PropertyChanged += this.OnNumericCharDataChanged;
            model.FontData.FontWithStyle.PropertyChanged += this.OnDataInfodChanged;
            view.Loaded += this.OnNumericCharLoaded;
            Bind();
        }

        public GraphPropertyGalleryInfo GalleryInfo
        {
            get
            {
                return this.galleryInfo;
            }

            set
            {
                // The gallery being replaced is disposed before the new one is stored, so the view
                // model owns whichever instance it holds. The null check covers the first
                // assignment, made from the constructor.
                if (this.galleryInfo != null)
                {
                    this.galleryInfo.Dispose();
                }

                this.galleryInfo = value;
                this.NotifyOfPropertyChange(() => this.GalleryInfo);
            }
        }

        public NewFontTextInfo FontTextInfo
        {
            get
            {
                return this.textBinder.FontTextInfo;
            }
        }

        private void OnDataInfodChanged(object sender, PropertyChangedEventArgs e)
        {
            // While no style name is set, style changes are ignored and no rebind happens.
            if (string.IsNullOrEmpty(this.Model.FontData.FontWithStyle.FontStyleName))
            {
                return;
            }

            // Only the two properties that choose the font style lead to Bind; any other property
            // name is ignored here.
            if (e.PropertyName == "UseFontStyle" || e.PropertyName == "FontStyleName")
            {
                Bind();
            }
        }

        private void OnNumericCharLoaded(object sender, RoutedEventArgs e)
        {
            // The flag is true only when OperationAttrib is Plus or Dynamic, and false for any
            // other value. Nothing is set when the view has no text block.
            if (this.View.TextBlock != null)
            {
                this.View.TextBlock.UsedByCharacterSetting = this.Model.NormalData.OperationAttrib == OperationAttrib.Plus || this.Model.NormalData.OperationAttrib == OperationAttrib.Dynamic;
            }
        }

        private void OnNumericCharDataChanged(object sender, PropertyChangedEventArgs e)
        {
            // Repeats the Loaded computation whenever OperationAttrib changes, so the flag keeps
            // following the model after the view has loaded.
            if (e.PropertyName == "OperationAttrib" && this.View.TextBlock != null)
            {
                this.View.TextBlock.UsedByCharacterSetting = this.Model.NormalData.OperationAttrib == OperationAttrib.Plus || this.Model.NormalData.OperationAttrib == OperationAttrib.Dynamic;
            }
        }

        protected override ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.NumericCharStyleKey;
        }

        public override void Dispose()
        {
            // Handlers are detached first, so no further event reaches the helpers that are
            // disposed next.
            this.Model.NormalData.PropertyChanged -= this.OnNumericCharDataChanged;
            this.View.Loaded -= this.OnNumericCharLoaded;
            this.textBinder.Dispose();
            if (this.GalleryInfo != null)
            {
                this.GalleryInfo.Dispose();
            }

            this.numericCharSizeRestriction.Dispose();
            // base.Dispose runs last, after this class's own resources are released.
            base.Dispose();
        }

        public void BeforeSettings(ICSharpCode.WpfDesign.DesignItem designItem)
        {
        }

        public void AfterSettings(ICSharpCode.WpfDesign.DesignItem designItem, bool isSetted)
        {
            // When a font style is in use, its change notification is raised again before Bind
            // refreshes the bindings. Bind runs whether or not settings were applied, because
            // isSetted is not read.
            if (this.Model.FontData.FontWithStyle.UseFontStyle)
            {
                this.Model.FontData.FontWithStyle.NotifyPropertyChange();
            }

            Bind();
        }
    }
}
