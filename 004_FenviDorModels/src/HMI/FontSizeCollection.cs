/*
 * Provides the fixed, ordered font sizes the HMI offers: every whole size from 5 to 36, even sizes
 * from 38 to 200, then seven larger steps up to 264, for 121 values in all. Instance builds one
 * shared copy lazily.
 */
using System.Collections.ObjectModel;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 字号集合
    /// </summary>
    public class FontSizeCollection : ObservableCollection<double>
    {


        private static FontSizeCollection _instance;

        public static FontSizeCollection Instance
        {
            // Calling new FontSizeCollection() builds an independent list each time; only Instance
            // is shared.
            get { return _instance ?? (_instance = new FontSizeCollection()); }
        }

        /// <summary>
        /// 常用字号：5-36, 38-200（2为间隔）, 200以上初步暂定到264
        /// </summary>
        public FontSizeCollection()
        {
            for (int i = 5; i <= 36; i++)
            {
                Add(i);
            }
            for (int i = 38; i <= 200; i += 2)
            {
                Add(i);
            }
            Add(210);
            Add(220);
            Add(232);
            Add(240);
            Add(250);
            Add(260);
            Add(264);
        }

    }
}
