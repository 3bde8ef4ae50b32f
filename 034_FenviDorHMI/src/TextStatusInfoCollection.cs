/*
 * Holds the list of states for one text entry. Fetch adds one child per DTO, in the order the DTOs
 * are enumerated. Save creates one DTO per state, in list order, and appends each one to the
 * caller's collection.
 */
using System;
using System.Reflection;

using Csla;

using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.HMI
{
    // 文本条目特定状态列表类
    [Serializable]
    public class TextStatusInfoCollection : XmlModelList<TextStatusInfoCollection, TextStatusInfo>
    {
        #region Factory Methods
        private TextStatusInfoCollection()
        { 
        }
        public static TextStatusInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<TextStatusInfoCollection>();
        }
        #endregion

        #region Fetchable
        /// <summary>
        /// DataPortal.FetchChild calls Child_Fetch with this sequence. An empty sequence gives an
        /// empty list, and a null one throws.
        /// </summary>
        public static TextStatusInfoCollection FetchAsChild(System.Collections.Generic.IEnumerable<TextStatusInfoDto> textStatusInfoDtoList)
        {
            return DataPortal.FetchChild<TextStatusInfoCollection>(textStatusInfoDtoList);
        }
        [Obfuscation]
        private void Child_Fetch(System.Collections.Generic.IEnumerable<TextStatusInfoDto> textStatusInfoDtoList)
        {
            if (textStatusInfoDtoList == null)
            {
                throw new ArgumentNullException("textStatusInfoDtoList");
            }
            foreach (var textStatusInfoDto in textStatusInfoDtoList)
            {
                this.Add(TextStatusInfo.FetchAsChild(textStatusInfoDto));
            }
        }
        #endregion

        #region Savable
        /// <summary>
        /// Existing items in the caller's collection are kept, and the new DTOs are appended after
        /// them.
        /// </summary>
        public void Save(System.Collections.Generic.ICollection<TextStatusInfoDto> textStatusInfoDtoList)
        {
            if (textStatusInfoDtoList == null)
            {
                throw new ArgumentNullException("textStatusInfoDtoList");
            }

            foreach (var textStatusInfo in this)
            {
                var textStatusInfoDto = new TextStatusInfoDto();
                textStatusInfo.Save(textStatusInfoDto);
                textStatusInfoDtoList.Add(textStatusInfoDto);
            }
        }
        #endregion
    }
}
