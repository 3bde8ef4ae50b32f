/*
 * View model for the scale settings of a ScalePropertyInfo. It supplies the font size and font
 * name lists and limits for the integer and decimal digit counts. ValidMaxValue keeps the two
 * counts to a combined total of at most ten digits by setting each limit to ten minus the other
 * count.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using FenviDor.Components.Parts.SlidingPart.DataSource;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;

using FenviDor.View;

namespace FenviDor.Components.Parts
{
    public class ScalePropertyControlViewModel : ScreenBase<ScalePropertyInfo>
    {

        public ScalePropertyControlViewModel(ScalePropertyInfo model)
        {
            FontSizeCollection = new FontSizeCollection();
            FontNameCollection = FontNameCollection.Fetch();
            // The title is a fixed string, not a resource lookup.
            DisplayName = "刻度";


            // Starting limits before ValidMaxValue is first called.
            IntegerMax = 10;
            DecimalMax = 7;
            Model = model;
        }

        public void ValidMaxValue()
        {
            // Example: Model.Decimal = 3 gives IntegerMax = 7, and Model.Interge = 4 gives
            // DecimalMax = 6.
            IntegerMax = 10 - Model.Decimal;
            DecimalMax = 10 - Model.Interge;
        }


        private int _integerMax;
        private int _decimalMax;

        public int IntegerMax
        {
            get { return _integerMax; }
            set
            {
                // Notifies on every assignment, so the bound limit refreshes each time
                // ValidMaxValue runs.
                _integerMax = value;
                NotifyOfPropertyChange(() => IntegerMax);
            }
        }

        public int DecimalMax
        {
            get { return _decimalMax; }
            set
            {
                _decimalMax = value;
                NotifyOfPropertyChange(() => DecimalMax);
            }
        }

        /// <summary>
        /// 刻度字体大小
        /// </summary>
        public FontSizeCollection FontSizeCollection { get; set; }

        /// <summary>
        /// 刻度字体名称
        /// </summary>
        public FontNameCollection FontNameCollection { get; set; }

        /// <summary>
        /// 方向
        /// </summary>
        public SlidingSlidingDirectionNameValueCollection DirectionValueCollection { get; set; }

        /// <summary>
        /// 位置
        /// </summary>
        public Dictionary<ScalePositionType, string> LocationCollction { get; set; }





        protected override object CreateView()
        {
            return new ScalePropertyControl();
        }

        public string HelpContextKey
        {
            get
            {
                return "ScaleStyle";
            }
        }
    }
}
