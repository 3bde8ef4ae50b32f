/*
 * Backs the numeric-character font settings panel. It exposes the horizontal and vertical
 * alignment of the text in Model to the view as checked flags, button image paths, margin labels
 * and margin visibility. The six alignment methods write a new alignment type into the cached
 * position object. BindLeft or BindTop then raise change notifications for every derived property
 * and reset that axis's Margin to 0. The derived getters keep no state of their own, and each read
 * recomputes its value from the current alignment type. Two message handlers adjust the monospaced
 * and graphic-font visibilities and whether the font name can be edited, but only once a
 * NumericCharFontView exists.
 */
using System.Windows;
using Torvoto.Services;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models;
using FenviDor.View;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数字符选择字体视图界面
    /// </summary>
    public class NumericCharFontViewModel : ScreenBase<NumericCharFontPropertyInfo>, IHandle<OPAttribChangedMessage>,IHandle<IsOnlyASCIIChangedMessage>
    {
        /// <summary>
        /// Takes the property info as Model; the title is a resource key resolved through
        /// StringParser rather than a literal string.
        /// </summary>
        public NumericCharFontViewModel(NumericCharFontPropertyInfo info)
        {
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharPart.NumericCharFontViewModel.Title}");
            this.Model = info;
        }


        /// <summary>
        /// Assigned only by Handle(OPAttribChangedMessage); the private setter raises no
        /// notification when the value is unchanged.
        /// </summary>
        private Visibility _isMonospacedVisibility;

        /// <summary>
        /// Gets or sets the is monospaced visibility.
        /// </summary>
        /// <value>The is monospaced visibility.</value>
        public Visibility IsMonospacedVisibility {
            get { return _isMonospacedVisibility; }
            private set
            {
                if (value == _isMonospacedVisibility)
                    return;
                _isMonospacedVisibility = value;
                NotifyOfPropertyChange(() => IsMonospacedVisibility);
            }
        }

        /// <summary>
        /// Like the monospaced visibility, this is set only from the operation-attribute handler
        /// and announced only on an actual change.
        /// </summary>
        private Visibility _graphicFontIsVisibility;

        public Visibility GraphicFontIsVisibility {
            get { return _graphicFontIsVisibility; }
            private set {
                if (value == _graphicFontIsVisibility)
                    return;
                _graphicFontIsVisibility = value;
                NotifyOfPropertyChange(() => GraphicFontIsVisibility);
            }
        }

        /// <summary>
        /// Starts false. Handle(IsOnlyASCIIChangedMessage) turns it on for ASCII-only input, and
        /// turns it off otherwise after resetting the font name.
        /// </summary>
        private bool _fontNameIsEnabled;

        public bool FontNameIsEnabled {
            get { return _fontNameIsEnabled; }
            private set {
                if (value == _fontNameIsEnabled)
                    return;
                _fontNameIsEnabled = value;
                NotifyOfPropertyChange(() => FontNameIsEnabled);
            }
        }

        /// <summary>
        /// Returns a new NumericCharFontView on each call; the Handle methods act only when GetView
        /// yields a view of this type.
        /// </summary>
        protected override object CreateView()
        {
            return new NumericCharFontView();
        }

      

        /// <summary>
        /// Filled from Model on first read and then kept. A later replacement of Model's position
        /// objects is therefore not seen here, and every alignment getter below reads through these
        /// fields.
        /// </summary>
        NumericCharHorizontalPositionInfo _NumericCharHorizontalPosition;
        NumericCharVerticalPositionInfo _NumericCharVerticalPosition;

        public NumericCharHorizontalPositionInfo NumericCharHorizontalPosition
        {
            get
            {
                // Only a null field triggers the copy, so once a non-null object has been cached
                // it is never re-read from Model.
                if (_NumericCharHorizontalPosition == null)
                {
                    _NumericCharHorizontalPosition = Model.NumericCharHorizontalPosition;
                }
                return _NumericCharHorizontalPosition;
            }
            
        }

        public NumericCharVerticalPositionInfo NumericCharVerticalPosition
        {
            get
            {
                if (_NumericCharVerticalPosition==null)
                {
                    _NumericCharVerticalPosition = Model.NumericCharVerticalPosition;
                }
                return _NumericCharVerticalPosition;
            }
        }

        /// <summary>
        /// Hidden rather than Collapsed keeps the margin control's layout space, so the other
        /// controls keep their place when the alignment is Center; Left and Right show the margin
        /// control.
        /// </summary>
        public Visibility NumericCharHorizontalMarginVisibility
        {

            get
            {
                if (NumericCharHorizontalAlignmentType.Center == NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
            
        }

        /// <summary>
        /// Each image-path getter returns the "select" variant only for its own alignment. For
        /// example, with Left active, Left yields selectalign_left.png while Center and Right yield
        /// align_hcenter.png and align_right.png.
        /// </summary>
        public string NumericCharHorizontalCenterColor
        {
            get
            {
                if (NumericCharHorizontalAlignmentType.Center == NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType)
                {
                    return "/FenviDor;component/Images/selectalign_hcenter.png";
                }
                return "/FenviDor;component/Images/align_hcenter.png";
            }
        }

        public string NumericCharHorizontalLeftColor
        {
            get
            {
                if (NumericCharHorizontalAlignmentType.Left ==NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType)
                {
                    return "/FenviDor;component/Images/selectalign_left.png";
                }
                return "/FenviDor;component/Images/align_left.png";
            }
        }

        public string NumericCharHorizontalRightColor
        {
            get
            {
                if (NumericCharHorizontalAlignmentType.Right==NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType)
                {
                    return "/FenviDor;component/Images/selectalign_right.png";
                }
                return "/FenviDor;component/Images/align_right.png";
            }
        }


        /// <summary>
        /// Vertical counterparts of the horizontal image paths, compared against
        /// NumericCharVerticalPosition instead.
        /// </summary>
        public string NumericCharVerticalTopColor
        {
            get
            {
                if (NumericCharVerticalAlignmentType.Top == NumericCharVerticalPosition.NumericCharVerticalAlignmentType)
                {
                    return "/FenviDor;component/Images/selectalign_top.png";
                }
                return "/FenviDor;component/Images/align_top.png";
            }
        }

        public string NumericCharVerticalCenterColor
        {
            get
            {
                if (NumericCharVerticalAlignmentType.Center == NumericCharVerticalPosition.NumericCharVerticalAlignmentType)
                {
                    return "/FenviDor;component/Images/selectalign_vcenter.png";
                }
                return "/FenviDor;component/Images/align_vcenter.png";
            }
            
        }

        public string NumericCharVerticalBottomColor
        {
            get
            {
                if (NumericCharVerticalAlignmentType.Bottom == NumericCharVerticalPosition.NumericCharVerticalAlignmentType)
                {
                    return "/FenviDor;component/Images/selectalign_bottom.png";
                }
                return "/FenviDor;component/Images/align_bottom.png";
            }

        }

        /// <summary>
        /// Same rule as the horizontal margin: only a Center vertical alignment hides the margin
        /// control.
        /// </summary>
        public Visibility NumericCharVerticalMarginVisibility
        {
            get
            {
                if (NumericCharVerticalAlignmentType.Center ==NumericCharVerticalPosition.NumericCharVerticalAlignmentType)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
            
        }

        /// <summary>
        /// Whatever the prior alignment, the second check passes once the first has set Left. The
        /// end state is always Left, with the margin label refreshed and BindLeft run at least
        /// once, so clicking the already selected button still resets the margin to 0.
        /// </summary>
        public void HorizontalLeft()
        {
            if (NumericCharHorizontalAlignmentType.Left != NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType)
            {
                NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType = NumericCharHorizontalAlignmentType.Left;
                NotifyOfPropertyChange(() => NumericCharHorizontalMarginName);
                BindLeft();
            }
            if (IsHorizontalLeftChecked)
            {
                NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType = NumericCharHorizontalAlignmentType.Left;
                NotifyOfPropertyChange(() => NumericCharHorizontalMarginName);
                BindLeft();
            }
        }

        /// <summary>
        /// For Center the margin label resolves to an empty string and BindLeft hides the margin
        /// field; the method ends with alignment Center and Margin 0.
        /// </summary>
        public void HorizontalCenter()
        {


            if (NumericCharHorizontalAlignmentType.Center != NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType)
            {
                NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType = NumericCharHorizontalAlignmentType.Center;

                BindLeft();
            }
            if (IsHorizontalCenterChecked)
            {
                NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType = NumericCharHorizontalAlignmentType.Center;

                BindLeft();
            
            }
            
        }

        /// <summary>
        /// Same two-step flow as HorizontalLeft, ending with alignment Right, the margin label
        /// refreshed and Margin 0.
        /// </summary>
        public void HorizontalRight()
        {

            if (NumericCharHorizontalAlignmentType.Right != NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType)
            {
              NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType = NumericCharHorizontalAlignmentType.Right;
              NotifyOfPropertyChange(() => NumericCharHorizontalMarginName);
              BindLeft();
            }
            if (IsHorizontalRightChecked)
            {
                NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType = NumericCharHorizontalAlignmentType.Right;
                NotifyOfPropertyChange(() => NumericCharHorizontalMarginName);
                BindLeft();
            
            }
        }

        /// <summary>
        /// 初始化位置布局按钮的选中状况
        /// </summary>
        void BindLeft()
        {
            // Raises every horizontal property derived from the alignment, so the bound checks,
            // images and margin visibility refresh together. It then zeroes Margin so the newly
            // chosen side starts from 0.
            NotifyOfPropertyChange(() => NumericCharHorizontalMarginVisibility);
            NotifyOfPropertyChange(() => IsHorizontalLeftChecked);
            NotifyOfPropertyChange(() => IsHorizontalCenterChecked);
            NotifyOfPropertyChange(() => IsHorizontalRightChecked);
            NotifyOfPropertyChange(() => NumericCharHorizontalLeftColor);
            NotifyOfPropertyChange(() => NumericCharHorizontalCenterColor);
            NotifyOfPropertyChange(() => NumericCharHorizontalRightColor);
            // Margin is reset before the position object itself is announced, so bindings that
            // re-read it see 0.
            NumericCharHorizontalPosition.Margin = 0;
            NotifyOfPropertyChange(() => NumericCharHorizontalPosition);
        }

        public void VerticalTop()
        {
            // Mirrors HorizontalLeft on the vertical axis, ending with alignment Top, the margin
            // label refreshed and BindTop run.
            if (NumericCharVerticalAlignmentType.Top != NumericCharVerticalPosition.NumericCharVerticalAlignmentType)
            {
                NumericCharVerticalPosition.NumericCharVerticalAlignmentType = NumericCharVerticalAlignmentType.Top;
                NotifyOfPropertyChange(() => NumericCharVerticalMarginName);
                BindTop();
            }
            if (IsVerticalTopChecked)
            {
                NumericCharVerticalPosition.NumericCharVerticalAlignmentType = NumericCharVerticalAlignmentType.Top;
                NotifyOfPropertyChange(() => NumericCharVerticalMarginName);
                BindTop();
            }
        }

        public void VerticalCenter()
        {

            // As with horizontal centering, no margin label notification is raised; the label for
            // Center is empty.
            if (NumericCharVerticalAlignmentType.Center != NumericCharVerticalPosition.NumericCharVerticalAlignmentType)
            {
                NumericCharVerticalPosition.NumericCharVerticalAlignmentType = NumericCharVerticalAlignmentType.Center;

                BindTop();
              
            }
            if (IsVerticalCenterChecked)
            {
                NumericCharVerticalPosition.NumericCharVerticalAlignmentType = NumericCharVerticalAlignmentType.Center;

                BindTop();

            }
        }

        public void VerticalBottom()
        {

            if (NumericCharVerticalAlignmentType.Bottom != NumericCharVerticalPosition.NumericCharVerticalAlignmentType)
            {
                NumericCharVerticalPosition.NumericCharVerticalAlignmentType = NumericCharVerticalAlignmentType.Bottom;
                NotifyOfPropertyChange(() => NumericCharVerticalMarginName);
                BindTop();
            }
            if (IsVerticalBottomChecked)
            {
                NumericCharVerticalPosition.NumericCharVerticalAlignmentType = NumericCharVerticalAlignmentType.Bottom;
                NotifyOfPropertyChange(() => NumericCharVerticalMarginName);
                BindTop();
            }
        }

        

        /// <summary>
        /// 初始化位置布局按钮的选中状况
        /// </summary>
        void BindTop()
        {
            // Vertical counterpart of BindLeft: refreshes the checks, images and margin
            // visibility, then sets Margin to 0 before announcing NumericCharVerticalPosition.
            NotifyOfPropertyChange(() => NumericCharVerticalMarginVisibility);
            NotifyOfPropertyChange(() => IsVerticalTopChecked);
            NotifyOfPropertyChange(() => IsVerticalCenterChecked);
            NotifyOfPropertyChange(() => IsVerticalBottomChecked);


            NotifyOfPropertyChange(() => NumericCharVerticalTopColor);
            NotifyOfPropertyChange(() => NumericCharVerticalCenterColor);
            NotifyOfPropertyChange(() => NumericCharVerticalBottomColor);

            NumericCharVerticalPosition.Margin = 0;
            NotifyOfPropertyChange(() => NumericCharVerticalPosition);
        }

        /// <summary>
        /// Each vertical check getter recomputes from the alignment and overwrites its backing
        /// field. The empty setter discards writes from the view, so the flag changes only through
        /// the alignment methods.
        /// </summary>
        public bool IsVerticalTopChecked
        {
            get {
                _isVerticalTopChecked = NumericCharVerticalAlignmentType.Top == NumericCharVerticalPosition.NumericCharVerticalAlignmentType;
                return _isVerticalTopChecked;
            }
            set
            {

            }
        
        }
        bool _isVerticalTopChecked;

        public bool IsVerticalCenterChecked
        {
            get {
                _isVerticalCenterChecked = NumericCharVerticalAlignmentType.Center == NumericCharVerticalPosition.NumericCharVerticalAlignmentType;
                return _isVerticalCenterChecked;
            }
            set
            {

            }
        }
        bool _isVerticalCenterChecked;

        public bool IsVerticalBottomChecked
        {
            get {
                _isVerticalBottomChecked = NumericCharVerticalAlignmentType.Bottom == NumericCharVerticalPosition.NumericCharVerticalAlignmentType;
                return _isVerticalBottomChecked;
            }
            set
            {

            }
        
        }
        bool _isVerticalBottomChecked;

        /// <summary>
        /// The horizontal setters store the written value, but the next read overwrites it from the
        /// alignment, so a written value is never returned.
        /// </summary>
        public bool IsHorizontalLeftChecked
        {
            get {
                _isHorizontalLeftChecked = NumericCharHorizontalAlignmentType.Left == NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType;
                return _isHorizontalLeftChecked;
            }
            set{
                _isHorizontalLeftChecked = value;
            }
        }
        bool _isHorizontalLeftChecked;

        public bool IsHorizontalCenterChecked
        {
            get
            {
                _isHorizontalCenterChecked = NumericCharHorizontalAlignmentType.Center == NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType;
                return _isHorizontalCenterChecked;
            }
            set
            {
                _isHorizontalCenterChecked = value;
            }
        }
        bool _isHorizontalCenterChecked;

        public bool IsHorizontalRightChecked
        {
            get {
                _isHorizontalRightChecked = NumericCharHorizontalAlignmentType.Right == NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType;
                return _isHorizontalRightChecked;
            }
            set
            {
                _isHorizontalRightChecked = value;
            }
        }
        bool _isHorizontalRightChecked;

        /// <summary>
        /// Label for the horizontal margin field: Left and Right give the matching resource text,
        /// and Center falls to default and yields an empty string while the margin is hidden.
        /// </summary>
        public string NumericCharHorizontalMarginName
        {

            get
            {
                switch (NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType)
                {

                    case NumericCharHorizontalAlignmentType.Left:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharFontView.LeftMargin}");
                    case NumericCharHorizontalAlignmentType.Right:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharFontView.RightMargin}");
                    default:
                        return string.Empty;
                }
            }

        }

        /// <summary>
        /// Same mapping on the vertical axis: Top and Bottom give resource text, and Center gives
        /// an empty string.
        /// </summary>
        public string NumericCharVerticalMarginName
        {
            get
            {
                switch (NumericCharVerticalPosition.NumericCharVerticalAlignmentType)
                {
                    case NumericCharVerticalAlignmentType.Top:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharFontView.TopMargin}");
                    case NumericCharVerticalAlignmentType.Bottom:
                        return StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharFontView.BottomMargin}");
                    default:
                        return string.Empty;
                }
            }
          
        }

        public void Handle(OPAttribChangedMessage message)
        {


            // A message that arrives before the view exists is ignored, and its effect is not
            // applied later.
            var nonochromeSelection = GetView() as NumericCharFontView;


            if (nonochromeSelection != null)
            {
                // Only these four attributes change anything, and each sets both visibilities to
                // Visible. Other attributes leave the current values, and nothing in this class
                // sets them back.
                switch (message.OPAttrib)
                {
                    case OperationAttrib.NonNumeric:
                    case OperationAttrib.LeftZero:
                    case OperationAttrib.RightZero:
                    case OperationAttrib.ZeroFilled:
                        IsMonospacedVisibility = Visibility.Visible;
                        GraphicFontIsVisibility = Visibility.Visible;
                        break;
                }
            }
        }

        public void Handle(IsOnlyASCIIChangedMessage message)
        {
            // As in the other handler, the message is ignored until a NumericCharFontView exists.
            var view = GetView() as NumericCharFontView;

            if (view != null)
            {
                if (message.IsOnlyASCII)
                {
                    FontNameIsEnabled = true;
                   
                }
                else
                {
                  // For non-ASCII input, the font name is overwritten with FontModel.GetFontName()
                  // before the field is disabled, so it cannot then be edited away from that
                  // value.
                  Model.NumericCharFont.FontName=  FontModel.GetFontName();
                    FontNameIsEnabled = false;

                }

            }
            
        }


        /// <summary>
        /// Constant key that names this panel's help topic.
        /// </summary>
        public string HelpContextKey
        {
            get { return "NumericCharFontSettings"; }
        }
    }
}
