/*
 * Screen over an EncodingInfo model that adds one view-only flag, IsShowAscii, which starts true
 * and raises change notification only when its value actually changes.
 */
using System.Linq.Expressions;
using System.Reflection.Emit;
using System.Text;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Encoding;
using FenviDor.Model;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.Encoding
{
    public class EncodingViewModel : ScreenWithModel<EncodingInfo>
    {
        public bool IsShowAscii
        {
            get { return _isShowAscii; }
            set
            {
                if (value == _isShowAscii) return;
                _isShowAscii = value;
                NotifyOfPropertyChange(()=>IsShowAscii);
            }
        }

        /// <summary>
        /// Kept on the view model rather than in EncodingInfo, so Load does not set it.
        /// </summary>
        private bool _isShowAscii = true;
    }
}
