/*
 * Supplies a read-only list of integer keys paired with digit-order texts, filled according to an
 * AddressWidthType. Fetch passes the width through the data portal to DataPortal_Fetch, which adds
 * the entries for that width only.
 */
using System;
using FenviDor.Models;
using Csla;
using FenviDor.Hmi.Device.Configuration;
using Torvoto.Annotations;

namespace FenviDor.HMIWizard
{
	public class HighBitAndLowBitOrders : NameValueListBase<int, string>
	{
        public static HighBitAndLowBitOrders Fetch(AddressWidthType addressWidthType)
        {
            return DataPortal.Fetch<HighBitAndLowBitOrders>(addressWidthType);
        }

        /// <summary>
        /// The data portal calls this method by reflection, which is why it can stay private.
        /// </summary>
        [UsedImplicitly]
        private void DataPortal_Fetch(AddressWidthType addressWidthType)
        {
            // Keys run from 0 upward in the order added. Word gives two entries of two digits,
            // DWord gives four entries of four digits, and QWord gives eight entries of eight
            // digits, and each group ends with the ascending sequence.
            switch (addressWidthType)
            {
                case AddressWidthType.Word:
                    this.Items.Add(new NameValuePair(0, "21"));
                    this.Items.Add(new NameValuePair(1, "12"));
                    break;

                case AddressWidthType.DWord:
                    this.Items.Add(new NameValuePair(0, "4321"));
                    this.Items.Add(new NameValuePair(1, "3412"));
                    this.Items.Add(new NameValuePair(2, "2143"));
                    this.Items.Add(new NameValuePair(3, "1234"));

                    break;

                case AddressWidthType.QWord:
                    this.Items.Add(new NameValuePair(0, "87654321"));
                    this.Items.Add(new NameValuePair(1, "78563412"));
                    this.Items.Add(new NameValuePair(2, "65872143"));
                    this.Items.Add(new NameValuePair(3, "56781234"));
                    this.Items.Add(new NameValuePair(4, "43218765"));
                    this.Items.Add(new NameValuePair(5, "34127856"));
                    this.Items.Add(new NameValuePair(6, "21436587"));
                    this.Items.Add(new NameValuePair(7, "12345678"));
                    break;

                // Any other width leaves the list empty instead of throwing, so callers get zero
                // items.
                default:
                    break;
            }
        }
	}
}
