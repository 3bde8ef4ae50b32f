/*
 * Holds one state of a text entry: the state number SN and that state's text in each language.
 * Through IStatefulTextCollection it exposes SN as StateId and the language texts as Text. It is
 * loaded from and saved to DTOs through DataPortal child fetch and caller-filled DTOs, in the same
 * way as its parent entry. The owning entry can be found by walking up the model.
 */
using System;
using System.ComponentModel;
using System.Reflection;

using Csla;
using Csla.Rules;

using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;

using ICSharpCode.Core;
namespace FenviDor.HMI
{
    // 文本条目特定状态类
    [Serializable]
    public class TextStatusInfo : XmlModelBase<TextStatusInfo>, ILocationDescriptor, INotifyPropertyChanged, IStatefulTextCollection
    {
        #region Factory Methods
        private TextStatusInfo()
        { 
        }
        #endregion

        #region Business Properties
        public static readonly PropertyInfo<int> SNProperty = RegisterProperty<int>(c => c.SN);
        // 文本内容状态编号
        public int SN
        {
            get { return GetProperty(SNProperty); }
            set { SetProperty(SNProperty, value); }
        }

        public static readonly PropertyInfo<LanguageTextInfoCollection> LanguageTextInfosProperty = RegisterProperty<LanguageTextInfoCollection>(c => c.LanguageTextInfos);
        // 一个条目一个状态下所有语言的文本内容
        public LanguageTextInfoCollection LanguageTextInfos
        {
            get { return GetProperty(LanguageTextInfosProperty); }
            set { SetProperty(LanguageTextInfosProperty, value); }
        }

        #endregion
        #region Overrides
        /// <summary>
        /// A new state gets an empty language list. A fetched state keeps it null when the DTO has
        /// none.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                LanguageTextInfos = LanguageTextInfoCollection.CreateAsChild();
            }
            base.Child_Create();
        }
        #endregion

        #region ILocationDescriptor Members

        string ILocationDescriptor.Location { get { return StringParser.Parse("${res:文本库条目}"); } }

        #endregion

        #region IStatefulTextCollection 成员

        /// <summary>
        /// Same value as SN. Changing SN changes the state id that interface users see.
        /// </summary>
        int IStatefulTextCollection.StateId
        {
            get { return SN; }
        }

        System.Collections.Generic.IEnumerable<ILocalizedText> IStatefulTextCollection.Text
        {
            // Returns null when LanguageTextInfos was never set.
            get { return LanguageTextInfos; }
        }

        #endregion
      
        #region Fetching & Saving
        public static TextStatusInfo FetchAsChild(TextStatusInfoDto textStatusInfoDto)
        {
            return DataPortal.FetchChild<TextStatusInfo>(textStatusInfoDto);
        }
        /// <summary>
        /// DataPortal.FetchChild calls this method. The bypass stops loading SN from running rules.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(TextStatusInfoDto textStatusInfoDto)
        {
            if (textStatusInfoDto == null)
            {
                throw new ArgumentNullException("textStatusInfoDto");
            }

            using (BypassPropertyChecks)
            {
                SN = textStatusInfoDto.SN;
                if (textStatusInfoDto.LanguageTextInfos != null)
                {
                    LanguageTextInfos = LanguageTextInfoCollection.FetchAsChild(textStatusInfoDto.LanguageTextInfos);
                }
            }
        }

        /// <summary>
        /// New language DTOs are appended to any list the DTO already holds, and the list is
        /// created only when absent.
        /// </summary>
        public void Save(TextStatusInfoDto textStatusInfoDto)
        {
            if (textStatusInfoDto == null)
            {
                throw new ArgumentNullException("textStatusInfoDto");
            }
            textStatusInfoDto.SN = SN;

            if (LanguageTextInfos != null)
            {
                if (textStatusInfoDto.LanguageTextInfos == null)
                {
                    textStatusInfoDto.LanguageTextInfos = new System.Collections.Generic.List<LanguageTextInfoDto>(LanguageTextInfos.Count);
                }
                LanguageTextInfos.Save(textStatusInfoDto.LanguageTextInfos);
            }
        }
        #endregion

        /// <summary>
        /// Callers must handle a null result, for example when the state is not attached under an
        /// entry.
        /// </summary>
        [CanBeNull]
        public TextItemInfo GetParentTextItem()
        {
            return ModelHelper.FirstSelfOrParent<TextItemInfo>(this);
        }
    }
}
