/*
 * Extra-size container whose ExtraWidth and ExtraHeight both read zero, for text that needs no
 * extra room.
 */
using Torvoto.Model;

namespace FenviDor.Components.Text
{
    public class NoneExtraSize : PropertyChangedBase, IExtraSizeContainer
    {
        private static NoneExtraSize _singtonNoneExtraWidth;
        private NoneExtraSize()
        {

        }
        /// <summary>
        /// Returns the stored static instance when one has been set, otherwise a new NoneExtraSize;
        /// the private constructor leaves this method as the only way to get one.
        /// </summary>
        public static NoneExtraSize GetInstance()
        {
            if (_singtonNoneExtraWidth != null)
            {
                return _singtonNoneExtraWidth;
            }
            return new NoneExtraSize();
        }
        public double ExtraWidth
        {
            get
            {
                return 0;
            }
        }

        public double ExtraHeight
        {
            get
            {
                return 0;
            }
        }
    }
}
