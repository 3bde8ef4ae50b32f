/*
 * Conducts the scale component's settings dialog over a ScaleInfo, with a normal-settings tab and
 * a display-settings tab, and loads the lookup lists the views bind to. While the view is open, it
 * listens to NormalInfo and keeps dependent values within limits computed from the current scale
 * type, position and host window size. When a value changes, it re-announces the affected limit
 * properties and clamps the stored values against them. It also keeps the minimum and maximum
 * variables on the same data type. LocateItem maps location frames to tabs by the order in which
 * the constructor adds them.
 */
using System;

using ICSharpCode.Core;
using System.ComponentModel;
using Csla.Core;

using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;
using Torvoto;
using Torvoto.Core;
using FenviDor.Locating;
using ContinuousLinq;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Hmi.Models.Components.Graphicses.Scale;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;

namespace FenviDor.Components.Graphicses
{
    [ImmutableKey("ScaleSettingView")]
    public class ScaleSettingViewModel : ComponentConductorBase<ScaleInfo>
    {
        /// <summary>
        /// These lookup collections are filled once in the constructor and are not refreshed
        /// elsewhere in this class.
        /// </summary>
        public ScaleValueTypeCollection ScaleValueTypeCollection { get; set; }

        public ScalePositionTypeHorizontalCollection ScalePositionTypeHorizontalCollection { get; set; }

        public ScalePositionTypeVerticalCollection ScalePositionTypeVerticalCollection { get; set; }

        public ScalePositionArcCollection ScalePositionArcCollection { get; set; }

        public ScalePositionCircleCollection ScalePositionCircleCollection { get; set; }

        public FontNameCollection FontNameCollection { get; set; }

        public FontSizeCollection FontSizeCollection { get; set; }

        public ScaleSettingViewModel(ScaleInfo item)
            : base(item)
        {
            // Tab order matters, because LocateItem returns Items[0] for the normal info and
            // Items[1] for the display settings.
            Items.Add(new ScaleSettingNormalViewModel(this.Model.NormalInfo, this));
            Items.Add(new DisplaySettingViewModel(this.Model.DisplaySetting));

            this.ScaleValueTypeCollection = FenviDor.Components.Graphicses.ScaleValueTypeCollection.Fetch();
            this.ScalePositionTypeHorizontalCollection = FenviDor.Components.Graphicses.ScalePositionTypeHorizontalCollection.Fetch();
            this.ScalePositionTypeVerticalCollection = FenviDor.Components.Graphicses.ScalePositionTypeVerticalCollection.Fetch();
            this.ScalePositionArcCollection = FenviDor.Components.Graphicses.ScalePositionArcCollection.Fetch();
            this.ScalePositionCircleCollection = FenviDor.Components.Graphicses.ScalePositionCircleCollection.Fetch();

            FontNameCollection = FontNameCollection.Fetch();
            // Unlike the other lists, the font sizes are constructed directly rather than fetched.
            FontSizeCollection = new FontSizeCollection();

        }

        private void ScaleNormalInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The limit getters compute from the live model. The notifications let bound controls
            // refresh their ranges, and each clamp below reads the new limit whether or not it was
            // notified first.
            if (e.PropertyName == ScaleNormalInfo.ScaleTypeProperty.Name ||
                e.PropertyName == ScaleNormalInfo.PositionProperty.Name)
            {
                
                NotifyOfPropertyChange(() => MainScaleMaxPartsMin);
                NotifyOfPropertyChange(() => MainScaleMaxPartsMax);
                NotifyOfPropertyChange(() => MainScaleMaxLength);
                NotifyOfPropertyChange(() => SubScaleMaxLength);
                NotifyOfPropertyChange(() => SubScaleMaxParts);

                // The lower bound is applied before the upper bound, so the upper bound wins if
                // the two cross. For a horizontal scale of width 1, the minimum is 1 and the
                // maximum is 0, so the value ends at 0.
                Model.NormalInfo.MainScaleBisection = Model.NormalInfo.MainScaleBisection < MainScaleMaxPartsMin
                                                          ? MainScaleMaxPartsMin
                                                          : Model.NormalInfo.MainScaleBisection;
                Model.NormalInfo.MainScaleBisection = Model.NormalInfo.MainScaleBisection > MainScaleMaxPartsMax
                                                          ? MainScaleMaxPartsMax
                                                          : Model.NormalInfo.MainScaleBisection;
                Model.NormalInfo.MainScaleLength = Model.NormalInfo.MainScaleLength > MainScaleMaxLength
                                                       ? MainScaleMaxLength
                                                       : Model.NormalInfo.MainScaleLength;
                
                // This reads SubScaleMaxParts after MainScaleBisection has been clamped, so it
                // divides by the clamped value.
                Model.NormalInfo.SubScaleBitsection = Model.NormalInfo.SubScaleBitsection > SubScaleMaxParts
                                                          ? SubScaleMaxParts
                                                          : Model.NormalInfo.SubScaleBitsection;
                // SubScaleMaxLength is derived from MainScaleLength, which was clamped just above.
                Model.NormalInfo.SubScaleLength = Model.NormalInfo.SubScaleLength > SubScaleMaxLength
                                                      ? SubScaleMaxLength
                                                      : Model.NormalInfo.SubScaleLength;
            }
            // Integer and decimal digits share a budget of 10, and each change only re-announces
            // the limits without clamping. With Interge 6 and Decimal 3, IntegerMax is 7,
            // DecimalMax is 4 and Int_Dec is 9.
            if (e.PropertyName == ScaleNormalInfo.IntergeProperty.Name || e.PropertyName == ScaleNormalInfo.DecimalProperty.Name)
            {
                NotifyOfPropertyChange(() => IntegerMax);
                NotifyOfPropertyChange(() => DecimalMax);
                NotifyOfPropertyChange(() => Int_Dec);


            }

            if (e.PropertyName == ScaleNormalInfo.MainScaleBisectionProperty.Name)
            {
                NotifyOfPropertyChange(() => SubScaleMaxParts);
                Model.NormalInfo.SubScaleBitsection = Model.NormalInfo.SubScaleBitsection > SubScaleMaxParts
                                                          ? SubScaleMaxParts
                                                          : Model.NormalInfo.SubScaleBitsection;
            }

            if (e.PropertyName == ScaleNormalInfo.MainScaleLengthProperty.Name)
            {
                NotifyOfPropertyChange(() => SubScaleMaxLength);
                Model.NormalInfo.SubScaleLength = Model.NormalInfo.SubScaleLength > SubScaleMaxLength
                                                      ? SubScaleMaxLength
                                                      : Model.NormalInfo.SubScaleLength;
            }
            // Whichever bound was replaced dictates the data type, and the other bound is set to
            // match it.
            if (e.PropertyName == ScaleNormalInfo.MaxVariablesValueProperty.Name)
            {

                Model.NormalInfo.MinVariablesValue.DataType = Model.NormalInfo.MaxVariablesValue.DataType;
            }

            if (e.PropertyName == ScaleNormalInfo.MinVariablesValueProperty.Name)
            {
                
                Model.NormalInfo.MaxVariablesValue.DataType = Model.NormalInfo.MinVariablesValue.DataType;
            }
        }


        protected override string GetTitleName()
        {
            return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingViewModel}");
        }

        #region event
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // This subscription sets the clamping lifetime: model changes made while the view is
            // closed are not clamped here.
            this.Model.NormalInfo.PropertyChanged += ScaleNormalInfoPropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            this.Model.NormalInfo.PropertyChanged -= ScaleNormalInfoPropertyChanged;
        }
        #endregion


        /// <summary>
        /// Arc and circle scales need at least two main divisions, and every other type needs at
        /// least one.
        /// </summary>
        public int MainScaleMaxPartsMin
        {
            get
            {
                if (Model.NormalInfo.ScaleType == ScaleType.Arc || Model.NormalInfo.ScaleType == ScaleType.Circle)
                {
                    return 2;
                }
                return 1;
            }
        }

        public int MainScaleMaxPartsMax
        {
            get
            {
                if (Model.NormalInfo.ScaleType == ScaleType.Horizontal)
                {
                    // The cast applies to Width before the integer division, so a width of 101.7
                    // gives 101 / 2 = 50.
                    return (int)Model.NormalInfo.Position.Width / 2;
                }
                else if (Model.NormalInfo.ScaleType == ScaleType.Arc || Model.NormalInfo.ScaleType == ScaleType.Circle)
                {
                    return 60;
                }
                else
                {
                    // Any type other than horizontal, arc or circle falls here and uses half the
                    // height.
                    return (int)Model.NormalInfo.Position.Height / 2;
                }

            }
        }

        public int MainScaleMaxLength
        {
            get
            {
                if (Model.NormalInfo.ScaleType == ScaleType.Horizontal)
                {
                    // Window sizes come from the host through string-keyed AppService calls, so
                    // the limit follows the current HMI window.
                    return AppService.Invoke<int>("HMI.GetHMIWindowWidth");
                }
                else if (Model.NormalInfo.ScaleType == ScaleType.Vertical)
                {
                    return AppService.Invoke<int>("HMI.GetHMIWindowHeight");
                }
                else
                {
                    // Arc and circle scales are limited to half the window width, so an 800-pixel
                    // window gives 400.
                    return AppService.Invoke<int>("HMI.GetHMIWindowWidth") / 2;
                }
            }
        }

        public int SubScaleMaxParts
        {
            get
            {
                if (Model.NormalInfo.ScaleType == ScaleType.Horizontal)
                {
                    // Evaluates left to right with integer division: a width of 200 and a
                    // bisection of 10 give 200 / 10 / 2 = 10.
                    return (int)Model.NormalInfo.Position.Width / Model.NormalInfo.MainScaleBisection / 2;
                }
                else if (Model.NormalInfo.ScaleType == ScaleType.Circle || Model.NormalInfo.ScaleType == ScaleType.Arc)
                {
                    return 16;
                }
                else
                {
                    return (int)Model.NormalInfo.Position.Height / Model.NormalInfo.MainScaleBisection / 2;
                }
            }
        }

        public double SubScaleMaxLength
        {
            get
            {
                // Keeps sub-scale ticks shorter than main ticks: a main length of 10 allows at
                // most 9.
                return Model.NormalInfo.MainScaleLength - 1;
            }
        }

        public int IntegerMax
        {
            get
            {
                return 10 - Model.NormalInfo.Decimal;
            }
        }

        public int DecimalMax
        {
            get
            {
                return 10 - Model.NormalInfo.Interge;
            }
        }

        public int Int_Dec
        {
            get
            {
                return Model.NormalInfo.Interge + Model.NormalInfo.Decimal;
            }
        }
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == ScaleLocationTable.NormalInfo)
            {
                return Items[0];
            }
            if (locationFrame == ScaleLocationTable.DisplaySetting)
            {
                return Items[1];
            }
            // Frames other than the two tab frames are resolved by the base conductor.
            return base.LocateItem(locationFrame);
        }

    }
}
