/*
 * Backs the slider scale property page. It loads the horizontal, vertical and circle option lists
 * once, at construction, and exposes three view-only flags. It also derives upper bounds for the
 * sub-scale part count and sub-scale length from the model's ScalePropertyInfo. While the view is
 * open, any child change on the model raises change notifications for both bounds, so the controls
 * bound to them re-read the values.
 */
using System.ComponentModel;
using Csla.Core;
using ICSharpCode.Core;
using FenviDor.View;

namespace FenviDor.Components.Parts.SlidingPart
{
    /// <summary>
    /// SlidingScaleInfo的ViewModel.
    /// </summary>
    public class SlidingScaleViewModel : ScreenBase<SlidingScaleInfo>
    {
        #region 构造函数
        public SlidingScaleViewModel(SlidingScaleInfo model)
        {
            DisplayName = StringParser.Parse(@"${res:FenviDor.Components.Parts.SlidingPart.SlidingScaleView.Name}");
            // The three option lists are fetched here, once per view model, unlike the general
            // page, which fetches on every property read.
            ScaleHorizontalCollection = Components.DataSource.ScaleHorizontalCollection.Fetch();
            ScaleVerticalCollection = Components.DataSource.ScaleVerticalCollection.Fetch();
            ScaleCircleCollection = Components.DataSource.ScaleCircleCollection.Fetch();
            Model = model;
        }
        #endregion

        #region 属性

        public Components.DataSource.ScaleHorizontalCollection ScaleHorizontalCollection { get; set; }

        public Components.DataSource.ScaleVerticalCollection ScaleVerticalCollection { get; set; }

        public Components.DataSource.ScaleCircleCollection ScaleCircleCollection { get; set; }

        bool leftRight;
        /// <summary>
        /// 横向向左或者向右，此处不绑模型和界面
        /// </summary>
        public bool LeftRight
        {
            get { return leftRight; }
            set { leftRight = value; NotifyOfPropertyChange(() => LeftRight); }
        }

        bool upDown;
        /// <summary>
        /// 横向向上或者向下
        /// </summary>
        public bool UpDown
        {
            get { return upDown; }
            set { upDown = value; NotifyOfPropertyChange(() => UpDown); }
        }

        bool circle;
        /// <summary>
        /// 只为正向或者负向
        /// </summary>
        public bool Circle
        {
            get { return circle; }
            set { circle = value; NotifyOfPropertyChange(() => Circle); }
        }
        /// <summary>
        /// 等分刻度范围
        /// </summary>
        public int SubScaleMaxParts
        {
            get
            {
                // The part count is at least 1. For example, an AxisLength of 200 with 10
                // MainScaleParts gives 20, while an AxisLength of 5 with 10 parts gives a quotient
                // below 1, so 1 is returned.
                if (Model.ScalePropertyInfo.AxisLength / Model.ScalePropertyInfo.MainScaleParts < 1)
                {
                    return 1;
                }
                return (int)Model.ScalePropertyInfo.AxisLength / Model.ScalePropertyInfo.MainScaleParts;
            }
        }

        /// <summary>
        /// 子刻度范围
        /// </summary>
        public int SubScaleMaxLength
        {
            // The sub-scale length bound is one less than the main scale length; for example, a
            // MainScaleLength of 10 gives 9.
            get { return Model.ScalePropertyInfo.MainScaleLength - 1; }
        }
        #endregion

        #region 方法

        protected override object CreateView()
        {
            return new SlidingScaleView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The handler is attached on view open and removed on view close, so the bounds are
            // refreshed only while the view is shown.
            Model.ChildChanged += Model_ChildChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.ChildChanged -= Model_ChildChanged;
        }

        /// <summary>
        /// 改变子刻度范围
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Both bounds are computed properties with no backing fields, so they must be
            // re-announced whenever any child of the model changes.
            NotifyOfPropertyChange(() => SubScaleMaxParts);
            NotifyOfPropertyChange(() => SubScaleMaxLength);
        }
        #endregion

        #region 帮助
        public string HelpContextKey
        {
            get
            {
                return "SliderScale";
            }
        }
        #endregion
    }
}
