/*
 * Conducts the slider control's settings tabs and keeps its sizes consistent with the chosen slide
 * type and direction. The constructor adds seven child view models in a fixed order that
 * LocateItem relies on by index. ReSetScaleInfo picks the scale orientation and which background
 * size is editable, swapping the control's width and height when the orientation flips.
 * ExchangeWidthAndHeight does that swap under a flag that mutes the graph handlers. While the view
 * is open, general-setting edits rerun ReSetScaleInfo and graph size edits enlarge the display
 * position so the graphs fit. OK updates the operation record and then calls the base OK.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Torvoto;
using ICSharpCode.Core;
using FenviDor.Components;
using FenviDor.HMI;
using FenviDor.Locating;
using FenviDor.Models;
using FenviDor.Services;
using FenviDor.Hmi.Font;
using Torvoto.Infrastructure;
using Caliburn.Micro;
using FenviDor.Services;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using FenviDor.Components.Parts;
using FenviDor.DAL;
using ICSharpCode.Core;
using FenviDor.Components.Graphicses;
using Torvoto.Annotations;
using Torvoto.Core;


namespace FenviDor.Components.Parts.SlidingPart
{
	/// <summary>
	/// 滑条设置ViewModel
	/// </summary>
	[ImmutableKey("SlidingView")]
	public class SlidingViewModel : ComponentConductorBase<SlidingInfo>
	{
		/// <summary>
		/// 刻度
		/// </summary>
		readonly SlidingScaleViewModel _scaleVm;

		/// <summary>
		/// 背景图形
		/// </summary>
		private readonly GraphPropertyViewModel _backgroundGraphViewModel;
		/// <summary>
		/// Item index 2 in Items. It is created once in the constructor, so LocateItem and
		/// ReSetScaleInfo always see this same instance.
		/// </summary>
		[NotNull]
		public GraphPropertyViewModel BackgroundGraphViewModel
		{
			get
			{
				return _backgroundGraphViewModel;
			}
		}

		/// <summary>
		/// 滑块图形
		/// </summary>
		private readonly GraphPropertyViewModel _sliderGraphViewModel;
		/// <summary>
		/// Item index 3. InitGraphHeightAndWidth sets its Model sizes, ExchangeWidthAndHeight swaps
		/// them and SliderGraph_PropertyChanged watches them.
		/// </summary>
		[NotNull]
		public GraphPropertyViewModel SliderGraphViewModel
		{
			get
			{
				return _sliderGraphViewModel;
			}
		}


        /// <summary>
        /// Item index 6. Its Model.Position holds the control's overall width and height, which the
        /// graph handlers enlarge and ExchangeWidthAndHeight swaps.
        /// </summary>
        private readonly DisplaySettingsWithConditionViewModel _displaySettingsWithConditionViewModel;

        /// <summary>
        /// 初始化图形高度和宽度是否可用
        /// </summary>
        public bool InitGraphHeightAndWidthIsEnabled
        {
            // Read only in OnViewOpened, so it must be set before the view opens to take effect.
            get;
            set;
        }

        /// <summary>
        /// True only while ExchangeWidthAndHeight runs. Both graph handlers return early while it
        /// is set, so the swap does not trigger their position-growing checks partway through.
        /// </summary>
        bool isExchangeWidthAndHeight = false;

        /// <summary>
        /// The order of Items.Add here fixes the indices used in LocateItem: 0 general, 1 scale, 2
        /// background, 3 slider, 4 dynamic graph, 5 control settings, 6 display settings. Inserting
        /// or reordering items requires updating LocateItem.
        /// </summary>
        public SlidingViewModel(SlidingInfo item)
            : base(item)
		{
            this.Items.Add(new SlidingGeneraViewModel(this.Model.SlidingGenera));
			_scaleVm = new SlidingScaleViewModel(this.Model.SlidingScale);
            this.Items.Add(_scaleVm);

            _backgroundGraphViewModel = new GraphPropertyViewModel(this.Model.BackgroundGraph, new GraphPropertyViewNew());
            BackgroundGraphViewModel.DisplayName = StringParser.Parse("${res:背景图形}");
            BackgroundGraphViewModel.StatusDescriptionVisibility = Visibility.Visible;
            this.Items.Add(BackgroundGraphViewModel);

            _sliderGraphViewModel = new GraphPropertyViewModel(this.Model.SliderGraph, new GraphPropertyViewNew());
            SliderGraphViewModel.DisplayName = StringParser.Parse("${res:滑块图形}");
            SliderGraphViewModel.StatusDescriptionVisibility = Visibility.Visible;
            this.Items.Add(SliderGraphViewModel);

            this.Items.Add(new DynamicGraphViewModel(this.Model.DynamicGraphInfo, false));
            this.Items.Add(new ControlSettingsPropertyViewModel(this.Model.ControlSettings));

            _displaySettingsWithConditionViewModel = new DisplaySettingsWithConditionViewModel(this.Model.DisplaySettings,false);
            this.Items.Add(_displaySettingsWithConditionViewModel);

            // Runs before OnViewOpened attaches any PropertyChanged handler, so this initial
            // layout is applied without the size-growing handlers reacting.
            ReSetScaleInfo();
        }

        /// <summary>
        /// 初始化图形的宽度和高度
        /// </summary>
        private void InitGraphHeightAndWidth()
        {
            // Only the Sliding type gets default sizes; Shuttle leaves graph sizes untouched. The
            // background takes the full position size and the slider a fifth along the slide axis.
            // For example, Left with position 100 x 30 gives slider width 20 and height 30, and
            // Top with 100 x 30 gives width 100 and height 6.
            if (this.Model.SlidingGenera.Type == SlidingType.Sliding)
            {
                this.BackgroundGraphViewModel.Model.GraphHeight = this._displaySettingsWithConditionViewModel.Model.Position.Height;
                this.BackgroundGraphViewModel.Model.GraphWidth = this._displaySettingsWithConditionViewModel.Model.Position.Width;
                if (this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Left ||
                    this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Right)
                {
                    this.SliderGraphViewModel.Model.GraphHeight = this._displaySettingsWithConditionViewModel.Model.Position.Height;
                    this.SliderGraphViewModel.Model.GraphWidth = this._displaySettingsWithConditionViewModel.Model.Position.Width / 5.0;
                }
                else if (this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Top ||
                    this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Bottom)
                {
                    this.SliderGraphViewModel.Model.GraphHeight = this._displaySettingsWithConditionViewModel.Model.Position.Height / 5.0;
                    this.SliderGraphViewModel.Model.GraphWidth = this._displaySettingsWithConditionViewModel.Model.Position.Width;
                }
            }

        }

        private void SlidingGenera_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only type and direction changes matter; other general-setting edits leave the scale
            // and sizes alone. A ShuttleDirection change reruns the method, but in Shuttle mode it
            // only sets the circular scale flag.
            if (e.PropertyName == SlidingGeneraInfo.TypeProperty.Name ||
                e.PropertyName == SlidingGeneraInfo.SlidingDirectionProperty.Name ||
                e.PropertyName == SlidingGeneraInfo.ShuttleDirectionProperty.Name)
            {
                ReSetScaleInfo();
            }
        }

        private void ReSetScaleInfo()
        {
            // The background's height/width visibility pair records the current orientation:
            // Left/Right leaves only height editable and Top/Bottom only width. Comparing that
            // pair with the new direction detects a flip, so sizes are swapped before the
            // visibilities are rewritten.
            if (this.Model.SlidingGenera.Type == SlidingType.Sliding)
            {
                if (this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Left ||
                    this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Right)
                {
                    _scaleVm.LeftRight = false;
                    _scaleVm.UpDown = true;
                    _scaleVm.Circle = false;

                    if (this.BackgroundGraphViewModel.GraphHeightVisibility == Visibility.Collapsed &&
                        this.BackgroundGraphViewModel.GraphWidthVisibility == Visibility.Visible)
                    {
                        // Coming from a Top/Bottom layout. A position 200 wide by 40 high becomes
                        // 40 by 200, and both graphs swap their sizes the same way.
                        ExchangeWidthAndHeight();
                    }
                    this.BackgroundGraphViewModel.GraphHeightAndWidthVisibility = Visibility.Visible;
                    this.BackgroundGraphViewModel.GraphHeightVisibility = Visibility.Visible;
                    this.BackgroundGraphViewModel.GraphWidthVisibility = Visibility.Collapsed;

                    this.SliderGraphViewModel.GraphHeightAndWidthVisibility = Visibility.Visible;
                    this.SliderGraphViewModel.GraphHeightVisibility = Visibility.Visible;
                    this.SliderGraphViewModel.GraphWidthVisibility = Visibility.Visible;
                }
                else if (this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Top ||
                    this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Bottom)
                {
                    _scaleVm.LeftRight = true;
                    _scaleVm.UpDown = false;
                    _scaleVm.Circle = false;

                    if (this.BackgroundGraphViewModel.GraphHeightVisibility == Visibility.Visible &&
                        this.BackgroundGraphViewModel.GraphWidthVisibility == Visibility.Collapsed)
                    {
                        // Coming from a Left/Right layout, so the swap turns the vertical sizes
                        // back into horizontal ones.
                        ExchangeWidthAndHeight();
                    }
                    this.BackgroundGraphViewModel.GraphHeightAndWidthVisibility = Visibility.Visible;
                    this.BackgroundGraphViewModel.GraphHeightVisibility = Visibility.Collapsed;
                    this.BackgroundGraphViewModel.GraphWidthVisibility = Visibility.Visible;

                    this.SliderGraphViewModel.GraphHeightAndWidthVisibility = Visibility.Visible;
                    this.SliderGraphViewModel.GraphHeightVisibility = Visibility.Visible;
                    this.SliderGraphViewModel.GraphWidthVisibility = Visibility.Visible;
                }
            }

            // Shuttle only switches the scale to circular; graph visibilities and sizes keep
            // whatever the last Sliding layout set.
            if (this.Model.SlidingGenera.Type == SlidingType.Shuttle)
            {
                _scaleVm.LeftRight = false;
                _scaleVm.UpDown = false;
                _scaleVm.Circle = true;
            }
        }

        /// <summary>
        /// 交换Slde控件的宽度和高度
        /// </summary>
        private void ExchangeWidthAndHeight()
        {
            // The finally block clears the flag even if a setter throws; otherwise both graph
            // handlers would stay muted.
            try
            {
                this.isExchangeWidthAndHeight = true;
                // All old values are read into locals before any setter runs. Each assignment can
                // raise PropertyChanged, and the original pair would be lost after the first
                // write.
                var bgGraph = this.BackgroundGraphViewModel.Model;
                var bgGraphWidth = bgGraph.GraphWidth;
                var bgGraphHeight = bgGraph.GraphHeight;
                var sliderGraph = this.SliderGraphViewModel.Model;
                var sliderGraphWidth = sliderGraph.GraphWidth;
                var sliderGraphHeight = sliderGraph.GraphHeight;
                var pos = this._displaySettingsWithConditionViewModel.Model.Position;
                var posWidth = pos.Width;
                pos.Width = pos.Height;
                pos.Height = posWidth;
                bgGraph.GraphWidth = bgGraphHeight;
                bgGraph.GraphHeight = bgGraphWidth;
                sliderGraph.GraphWidth = sliderGraphHeight;
                sliderGraph.GraphHeight = sliderGraphWidth;
            }
            finally
            {
                this.isExchangeWidthAndHeight = false;
            }
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.SlidingPart.TITLE_NAME}"); ;
        }


        /// <summary>
        /// Handlers are attached on every open and removed in OnViewClosed, so an open without a
        /// matching close would attach them twice. Init runs after attaching, but for positive
        /// sizes it sets graph sizes no larger than the position, so the growth checks leave the
        /// position unchanged.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            this.Model.SlidingGenera.PropertyChanged += SlidingGenera_PropertyChanged;

            this.Model.BackgroundGraph.PropertyChanged += BackgroundGraph_PropertyChanged;

            this.Model.SliderGraph.PropertyChanged += SliderGraph_PropertyChanged;

            if (this.InitGraphHeightAndWidthIsEnabled)
            {
                this.InitGraphHeightAndWidth();
            }
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            this.Model.SlidingGenera.PropertyChanged -= SlidingGenera_PropertyChanged;
            this.Model.BackgroundGraph.PropertyChanged -= BackgroundGraph_PropertyChanged;
            this.Model.SliderGraph.PropertyChanged -= SliderGraph_PropertyChanged;
        }

        /// <summary>
        /// Keeps the position at least as large as the slider in each dimension, only for Sliding.
        /// It grows but never shrinks the position: with position height 40, setting slider height
        /// to 50 makes the position height 50.
        /// </summary>
        private void SliderGraph_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.isExchangeWidthAndHeight)
                return;
            if (this.Model.SlidingGenera.Type == SlidingType.Sliding)
            {
                if (e.PropertyName == GraphPropertyInfo.GraphHeightProperty.Name)
                {
                    if (this.SliderGraphViewModel.Model.GraphHeight > this._displaySettingsWithConditionViewModel.Model.Position.Height)
                        this._displaySettingsWithConditionViewModel.Model.Position.Height = this.SliderGraphViewModel.Model.GraphHeight;
                }
                else if (e.PropertyName == GraphPropertyInfo.GraphWidthProperty.Name)
                {
                    if (this.SliderGraphViewModel.Model.GraphWidth > this._displaySettingsWithConditionViewModel.Model.Position.Width)
                        this._displaySettingsWithConditionViewModel.Model.Position.Width = this.SliderGraphViewModel.Model.GraphWidth;
                }
            }
        }

        /// <summary>
        /// Grows the position only in the dimension the background exposes for the current
        /// direction: height for Left/Right and width for Top/Bottom. Edits to the other dimension,
        /// and all Shuttle edits, are ignored.
        /// </summary>
        private void BackgroundGraph_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.isExchangeWidthAndHeight)
                return;
            if (this.Model.SlidingGenera.Type == SlidingType.Sliding)
            {
                if (this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Left ||
                        this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Right)
                {
                    if (e.PropertyName == GraphPropertyInfo.GraphHeightProperty.Name)
                    {
                        if (this.BackgroundGraphViewModel.Model.GraphHeight > this._displaySettingsWithConditionViewModel.Model.Position.Height)
                            this._displaySettingsWithConditionViewModel.Model.Position.Height = this.BackgroundGraphViewModel.Model.GraphHeight;
                    }
                }
                else if (this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Top ||
                    this.Model.SlidingGenera.SlidingDirection == SlidingSlidingDirection.Bottom)
                {
                    if (e.PropertyName == GraphPropertyInfo.GraphWidthProperty.Name)
                    {
                        if (this.BackgroundGraphViewModel.Model.GraphWidth > this._displaySettingsWithConditionViewModel.Model.Position.Width)
                            this._displaySettingsWithConditionViewModel.Model.Position.Width = this.BackgroundGraphViewModel.Model.GraphWidth;
                    }
                }
            }
        }

		/// <summary>
		/// Maps each location frame to a fixed child index from the constructor. The scale at index
		/// 1 has no frame here, so it falls through to the base lookup along with unknown frames.
		/// </summary>
		protected override object LocateItem(TabItemLocationFrame locationFrame)
		{
			if (locationFrame == SlidingLocationTable.SlidingGenera)
			{
				return this.Items[0];
			}
            if (locationFrame == SlidingLocationTable.BackgroundGraph)
            {
                return this.Items[2];
            }
            if (locationFrame == SlidingLocationTable.SliderGraph)
            {
                return this.Items[3];
            }
            if (locationFrame == SlidingLocationTable.DynamicGraphInfo)
            {
                return this.Items[4];
            }
            if (locationFrame == SlidingLocationTable.ControlSettings)
            {
                return this.Items[5];
            }
            if (locationFrame == SlidingLocationTable.DisplaySettings)
            {
                return this.Items[6];
            }
			return base.LocateItem(locationFrame);
		}

        /// <summary>
        /// The operation record text for this control's UniqueId is updated with the comment under
        /// the current language's SN before the base OK runs.
        /// </summary>
        public override void OK()
        {
            //更新操作记录
            var languageInfo = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
            OperationRecordDAL.UpdateOperationRecordTextLib(this.Model.UniqueId.ToString(), languageInfo.SN, this.Model.Comment);
            base.OK();
        }
	}
}
