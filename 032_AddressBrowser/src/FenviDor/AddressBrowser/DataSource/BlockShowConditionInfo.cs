using Caliburn.Micro;

namespace FenviDor.AddressBrowser.DataSource
{
    /// <summary>
    /// What a clicked block lists (addresses or address labels), shared until the project closes.
    /// </summary>
    public class BlockShowConditionInfo : PropertyChangedBase
    {
        private static BlockShowConditionInfo _blockConditionInfo;

        private AddressShowType _addressShowType;

        public static BlockShowConditionInfo GetBlockConditionInfo()
        {
            return _blockConditionInfo ?? (_blockConditionInfo = new BlockShowConditionInfo());
        }

        public static void ResetAddrConditionInfo()
        {
            _blockConditionInfo = null;
        }

        public AddressShowType AddressShowType
        {
            get { return _addressShowType; }
            set { if (_addressShowType != value) { _addressShowType = value; NotifyOfPropertyChange(() => AddressShowType); } }
        }

        /// <summary>
        /// fromConfig true copies the saved setting into this condition; false writes it back.
        /// </summary>
        public void SyncCondition(CommonConfigInfo config, bool fromConfig)
        {
            if (fromConfig)
            {
                AddressShowType = config.AddressShowType;
            }
            else
            {
                config.AddressShowType = AddressShowType;
            }
        }
    }
}
