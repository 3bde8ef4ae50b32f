/*
 * Stores where a static text label sits: a vertical and a horizontal position choice plus top and
 * left margins, loaded from and saved to a DTO with enum conversions both ways. Six boolean
 * properties present each position value as a checkable option for button binding. Setting one to
 * true changes the underlying position, and each setter then raises notifications for all six so
 * mutually exclusive buttons stay in sync. New instances start centered both ways.
 */
using System;

using Csla;

using FenviDor.Model;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.StaticText;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class StaticTextTagPositionInfo : XmlModelBase<StaticTextTagPositionInfo>, IStaticTextTagPositionModel
    {
        public static readonly PropertyInfo<StaticTextLabelTopBottomPosition>
            TopBottomPositionProperty = RegisterProperty<StaticTextLabelTopBottomPosition>(c => c.TopBottomPosition);

        public StaticTextLabelTopBottomPosition TopBottomPosition
        {
            get { return GetProperty(TopBottomPositionProperty); }
            set { SetProperty(TopBottomPositionProperty, value); }
        }
        public static readonly PropertyInfo<double>
            LeftMarginProperty = RegisterProperty<double>(c => c.LeftMargin);

        public double LeftMargin
        {
            get { return GetProperty(LeftMarginProperty); }
            set { SetProperty(LeftMarginProperty, value); }
        }
        public static readonly PropertyInfo<StaticTextLabelLeftRightPosition>
            LeftRightPositionProperty = RegisterProperty<StaticTextLabelLeftRightPosition>(c => c.LeftRightPosition);

        /// <summary>
        /// Assigning this directly raises only its own change notification; the three horizontal
        /// checked properties are refreshed only through their setters.
        /// </summary>
        public StaticTextLabelLeftRightPosition LeftRightPosition
        {
            get { return GetProperty(LeftRightPositionProperty); }
            set { SetProperty(LeftRightPositionProperty, value); }
        }
        public static readonly PropertyInfo<double>
            TopMarginProperty = RegisterProperty<double>(c => c.TopMargin);

        public double TopMargin
        {
            get { return GetProperty(TopMarginProperty); }
            set { SetProperty(TopMarginProperty, value); }
        }
        
        #region 功能导出

        /// <summary>
        /// 水平方向是否为左对齐。调试按钮状态用
        /// </summary>
        public bool IsHorizontalLeftChecked
        {
            get { return LeftRightPosition == StaticTextLabelLeftRightPosition.Left; }
            // Only true acts: false leaves LeftRightPosition as it is, yet UpdateIsChecked still
            // runs, so a button that unchecked itself is told to show the real state again.
            // Example: with Center selected, setting this true makes the position Left, after
            // which this getter returns true and IsHorizontalCenterChecked returns false.
            set
            {
                if (value)
                {
                    LeftRightPosition = StaticTextLabelLeftRightPosition.Left;
                }
                UpdateIsChecked();
            }
        }

        /// <summary>
        /// 水平方向是否为居中对齐。调试按钮状态用
        /// </summary>
        public bool IsHorizontalCenterChecked
        {
            get { return LeftRightPosition == StaticTextLabelLeftRightPosition.Center; }
            set
            {
                if (value)
                {
                    LeftRightPosition = StaticTextLabelLeftRightPosition.Center;
                }
                UpdateIsChecked();
            }
        }

        /// <summary>
        /// 水平方向是否为右对齐。调试按钮状态用
        /// </summary>
        public bool IsHorizontalRightChecked
        {
            get { return LeftRightPosition == StaticTextLabelLeftRightPosition.Right; }
            set
            {
                if (value)
                {
                    LeftRightPosition = StaticTextLabelLeftRightPosition.Right;
                }
                UpdateIsChecked();
            }
        }

        /// <summary>
        /// 垂直方向是否为顶部对齐。调试按钮状态用
        /// </summary>
        public bool IsVerticalTopChecked
        {
            get { return TopBottomPosition == StaticTextLabelTopBottomPosition.Top; }
            // Same pattern on TopBottomPosition: true selects Top, false changes nothing, and all
            // six notifications are raised.
            set
            {
                if (value)
                {
                    TopBottomPosition = StaticTextLabelTopBottomPosition.Top;
                }
                UpdateIsChecked();
            }
        }

        /// <summary>
        /// 垂直方向是否为居中对齐。调试按钮状态用
        /// </summary>
        public bool IsVerticalCenterChecked
        {
            get { return TopBottomPosition == StaticTextLabelTopBottomPosition.Center; }
            set
            {
                if (value)
                {
                    TopBottomPosition = StaticTextLabelTopBottomPosition.Center;
                }
                UpdateIsChecked();
            }
        }

        /// <summary>
        /// 垂直方向是否为底部对齐。调试按钮状态用
        /// </summary>
        public bool IsVerticalBottomChecked
        {
            get { return TopBottomPosition == StaticTextLabelTopBottomPosition.Bottom; }
            set
            {
                if (value)
                {
                    TopBottomPosition = StaticTextLabelTopBottomPosition.Bottom;
                }
                UpdateIsChecked();
            }
        }

        /// <summary>
        /// Private, so instances come only from CreateAsChild or FetchAsChild through the data
        /// portal.
        /// </summary>
        private StaticTextTagPositionInfo()
        {
        }

        public static StaticTextTagPositionInfo CreateAsChild()
        {
            return DataPortal.CreateChild<StaticTextTagPositionInfo>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Both positions start at Center; the margins keep their default of 0.
                LeftRightPosition = StaticTextLabelLeftRightPosition.Center;
                TopBottomPosition = StaticTextLabelTopBottomPosition.Center;
            }

            base.Child_Create();
        }

        /// <summary>
        /// Names are passed as strings, so renaming any of the six properties means updating them
        /// here. All six are raised because choosing one option also changes the checked state of
        /// its siblings.
        /// </summary>
        private void UpdateIsChecked()
        {
            OnPropertyChanged("IsHorizontalLeftChecked");
            OnPropertyChanged("IsHorizontalCenterChecked");
            OnPropertyChanged("IsHorizontalRightChecked");

            OnPropertyChanged("IsVerticalTopChecked");
            OnPropertyChanged("IsVerticalCenterChecked");
            OnPropertyChanged("IsVerticalBottomChecked");
        }
        #endregion

        #region Dto

        /// <summary>
        /// The data portal creates the instance and calls Child_Fetch with this DTO, which throws
        /// on null.
        /// </summary>
        public static StaticTextTagPositionInfo FetchAsChild(StaticTextTagPositionInfoDto staticTextTagPositionInfoDto)
        {
            return DataPortal.FetchChild<StaticTextTagPositionInfo>(staticTextTagPositionInfoDto);
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(StaticTextTagPositionInfoDto staticTextTagPositionInfoDto)
        {
            if (staticTextTagPositionInfoDto == null)
            {
                throw new ArgumentNullException("staticTextTagPositionInfoDto");
            }

            // Positions go through FromDto and margins are copied as they are, with checks
            // bypassed.
            using (BypassPropertyChecks)
            {
                TopBottomPosition = staticTextTagPositionInfoDto.TopBottomPosition.FromDto();
                LeftMargin = staticTextTagPositionInfoDto.LeftMargin;
                LeftRightPosition = staticTextTagPositionInfoDto.LeftRightPosition.FromDto();
                TopMargin = staticTextTagPositionInfoDto.TopMargin;
                
            }
        }

        public void Save(StaticTextTagPositionInfoDto staticTextTagPositionInfoDto)
        {
            if (staticTextTagPositionInfoDto == null)
            {
                throw new ArgumentNullException("staticTextTagPositionInfoDto");
            }

            // Every field of the DTO is overwritten, with positions converted back through ToDto.
            staticTextTagPositionInfoDto.TopBottomPosition = TopBottomPosition.ToDto();
            staticTextTagPositionInfoDto.LeftMargin = LeftMargin;
            staticTextTagPositionInfoDto.LeftRightPosition = LeftRightPosition.ToDto();
            staticTextTagPositionInfoDto.TopMargin = TopMargin;
        }

        #endregion
    }
}
