/*
 * Holds the ordered actions a switch performs, as a list of ISwitchActionListItem of several
 * concrete kinds, and converts it to and from SwitchActionListItemBaseDto lists. Loading tests
 * each DTO's runtime type and fetches the matching item kind; saving does the reverse, creating
 * the matching DTO for each item and appending it. The same six kinds are handled on both sides,
 * paired by name. Anything of another type is skipped without error, so it is dropped from the
 * loaded list or from the saved output.
 */
using System;
using System.Collections.Generic;
using Csla;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchPart
{
    [Serializable]
    public class SwitchActionList : XmlModelList<SwitchActionList, ISwitchActionListItem>
    {

        #region Factory Method

        /// <summary>
        /// Private so that instances come only from the DataPortal factory methods.
        /// </summary>
        private SwitchActionList()
        { }

        public static SwitchActionList CreateAsChild()
        {
            // Creates an empty list with no actions.
            return DataPortal.CreateChild<SwitchActionList>();
        }
        #endregion

        #region Fetch Operation

        /// <summary>
        /// 从SwitchActionListItemBaseDtoList来复制SwitchActionList
        /// </summary>
        /// <param name="switchActionListItemBaseDtoList"></param>
        public static SwitchActionList FetchAsChild(IEnumerable<SwitchActionListItemBaseDto> switchActionListItemBaseDtoList)
        {
            // DataPortal passes the DTOs on to Child_Fetch.
            return DataPortal.FetchChild<SwitchActionList>(switchActionListItemBaseDtoList);
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        private void Child_Fetch(IEnumerable<SwitchActionListItemBaseDto> switchActionListItemBaseDtoList)
        {
            // A null sequence throws ArgumentNullException; an empty one leaves the list empty.
            if (switchActionListItemBaseDtoList == null)
                throw new ArgumentNullException("switchActionListItemBaseDtoList");

            // Items are added in the order of the DTOs, so the action order is preserved.
            foreach (var switchActionListItemBaseDto in switchActionListItemBaseDtoList)
            {
                // The first matching type test wins, so if one DTO type derives from another
                // tested later, this earlier branch takes it. A DTO that matches none of the six
                // tests is ignored.
                if (switchActionListItemBaseDto is SwitchFormulaTransferInfoDto)
                {
                    Add(SwitchFormulaTransferInfo.FetchAsChild(switchActionListItemBaseDto as SwitchFormulaTransferInfoDto));
                }
                else if (switchActionListItemBaseDto is SwitchDataTransferInfoDto)
                {
                    Add(SwitchDataTransferInfo.FetchAsChild(switchActionListItemBaseDto as SwitchDataTransferInfoDto));
                }
                else if (switchActionListItemBaseDto is SwitchBitFuncInfoDto)
                {
                    Add(SwitchBitFuncInfo.FetchAsChild(switchActionListItemBaseDto as SwitchBitFuncInfoDto));
                }
                else if (switchActionListItemBaseDto is SwitchFKeyFuncInfoDto)
                {
                    Add(SwitchFKeyFuncInfo.FetchAsChild(switchActionListItemBaseDto as SwitchFKeyFuncInfoDto));
                }
                else if (switchActionListItemBaseDto is SwitchWindowFuncInfoDto)
                {
                    Add(SwitchWindowFuncInfo.FetchAsChild(switchActionListItemBaseDto as SwitchWindowFuncInfoDto));
                }
                else if (switchActionListItemBaseDto is SwitchWordFuncInfoDto)
                {
                    Add(SwitchWordFuncInfo.FetchAsChild(switchActionListItemBaseDto as SwitchWordFuncInfoDto));
                }
            }
        }

        #endregion

        #region Save Operation

        public void Save(ICollection<SwitchActionListItemBaseDto> switchActionListItemBaseDtoList)
        {
            // A null target throws before anything is written.
            if (switchActionListItemBaseDtoList == null)
                throw new ArgumentNullException("switchActionListItemBaseDtoList");

            // Appends to the given collection without clearing it, creating one new DTO per item
            // in list order.
            foreach (var switchActionListItem in this)
            {
                // Each branch creates a fresh DTO of the item's kind, lets the item fill it, then
                // adds it. An item of an unlisted type adds nothing.
                if (switchActionListItem is SwitchFormulaTransferInfo)
                {
                    var switchFormulaTransferInfoDto = new SwitchFormulaTransferInfoDto();
                    (switchActionListItem as SwitchFormulaTransferInfo).Save(switchFormulaTransferInfoDto);
                    switchActionListItemBaseDtoList.Add(switchFormulaTransferInfoDto);
                }
                else if (switchActionListItem is SwitchDataTransferInfo)
                {
                    var switchDataTransferInfoDto = new SwitchDataTransferInfoDto();
                    (switchActionListItem as SwitchDataTransferInfo).Save(switchDataTransferInfoDto);
                    switchActionListItemBaseDtoList.Add(switchDataTransferInfoDto);
                }
                else if (switchActionListItem is SwitchBitFuncInfo)
                {
                    var switchBitFuncInfoDto = new SwitchBitFuncInfoDto();
                    (switchActionListItem as SwitchBitFuncInfo).Save(switchBitFuncInfoDto);
                    switchActionListItemBaseDtoList.Add(switchBitFuncInfoDto);
                }
                else if (switchActionListItem is SwitchFKeyFuncInfo)
                {
                    var switchFKeyFuncInfoDto = new SwitchFKeyFuncInfoDto();
                    (switchActionListItem as SwitchFKeyFuncInfo).Save(switchFKeyFuncInfoDto);
                    switchActionListItemBaseDtoList.Add(switchFKeyFuncInfoDto);
                }
                else if (switchActionListItem is SwitchWindowFuncInfo)
                {
                    var switchWindowFuncInfoDto = new SwitchWindowFuncInfoDto();
                    (switchActionListItem as SwitchWindowFuncInfo).Save(switchWindowFuncInfoDto);
                    switchActionListItemBaseDtoList.Add(switchWindowFuncInfoDto);
                }
                else if (switchActionListItem is SwitchWordFuncInfo)
                {
                    var switchWordFuncInfoDto = new SwitchWordFuncInfoDto();
                    (switchActionListItem as SwitchWordFuncInfo).Save(switchWordFuncInfoDto);
                    switchActionListItemBaseDtoList.Add(switchWordFuncInfoDto);
                }
            }
        }

        #endregion

    }
}
