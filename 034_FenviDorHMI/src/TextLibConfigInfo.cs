/*
 * Holds the text library configuration, which is stored as a file at a fixed relative path. It
 * keeps the expand and display flags, the list of text entries and the selected languages. Loading
 * runs the base fetch with the file name, deserializes a DTO from that file and copies it in under
 * BypassPropertyChecks. Saving builds a fresh DTO from the current state, writes it, logs a
 * performance entry and then queues a text library build item. Each nested list is saved by its
 * own Save method, and the entry list shows a wait dialog while it saves.
 */
using System;
using System.ComponentModel;

using Csla;

using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    // 文本库配置信息类
    [Serializable]
    public class TextLibConfigInfo : XmlFileModelBase<TextLibConfigInfo>, ILocationDescriptor, INotifyPropertyChanged
    {
        /// <summary>
        /// Relative to a location chosen by the caller, with a Windows backslash separator.
        /// </summary>
        public const string RelativeFileName = @"Global\TextLibConfigInfo.cfg";

        #region Factory Methods
        private TextLibConfigInfo()
        { 
        }
        #endregion

        #region Business Properties
        public static readonly PropertyInfo<bool> IsExpandAllProperty = RegisterProperty<bool>(c => c.IsExpandAll);
        public bool IsExpandAll
        {
            get { return GetProperty(IsExpandAllProperty); }
            set { SetProperty(IsExpandAllProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsDisplayAllProperty = RegisterProperty<bool>(c => c.IsDisplayAll);
        public bool IsDisplayAll
        {
            get { return GetProperty(IsDisplayAllProperty); }
            set { SetProperty(IsDisplayAllProperty, value); }
        }

        public static readonly PropertyInfo<TextItemInfoCollection> TextItemInfosProperty = RegisterProperty<TextItemInfoCollection>(c => c.TextItemInfos);
        public TextItemInfoCollection TextItemInfos
        {
            get { return GetProperty(TextItemInfosProperty); }
            set { SetProperty(TextItemInfosProperty, value); }
        }

        public static readonly PropertyInfo<SelectedLanguageInfoCollection> SelectedLanguageInfosProperty = RegisterProperty<SelectedLanguageInfoCollection>(c => c.SelectedLanguageInfos);
        public SelectedLanguageInfoCollection SelectedLanguageInfos
        {
            get { return GetProperty(SelectedLanguageInfosProperty); }
            set { SetProperty(SelectedLanguageInfosProperty, value); }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// A newly created configuration starts with two empty lists rather than nulls.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                TextItemInfos = TextItemInfoCollection.CreateAsChild();
                SelectedLanguageInfos = SelectedLanguageInfoCollection.CreateAsChild();
            }
            base.Child_Create();
        }
        #endregion

        #region ILocationDescriptor Members

        string ILocationDescriptor.Location { get { return StringParser.Parse("${res:文本库}"); } }

        #endregion
    
        #region Fetching & Saving

        /// <summary>
        /// A list missing from the DTO leaves the matching property at its existing value rather
        /// than clearing it.
        /// </summary>
        private void LoadFromDto(TextLibConfigInfoDto textLibConfigInfoDto)
        {
            if (textLibConfigInfoDto == null)
            {
                throw new ArgumentNullException("textLibConfigInfoDto");
            }

            using (BypassPropertyChecks)
            {
                IsExpandAll = textLibConfigInfoDto.IsExpandAll;
                IsDisplayAll = textLibConfigInfoDto.IsDisplayAll;
                if (textLibConfigInfoDto.TextItemInfos != null)
                {
                    TextItemInfos = TextItemInfoCollection.FetchAsChild(textLibConfigInfoDto.TextItemInfos);
                }
                if (textLibConfigInfoDto.SelectedLanguageInfos != null)
                {
                    SelectedLanguageInfos = SelectedLanguageInfoCollection.FetchAsChild(textLibConfigInfoDto.SelectedLanguageInfos);
                }
            }
        }
       
        /// <summary>
        /// The base fetch runs before the DTO is read from the same file.
        /// </summary>
        protected override void Child_Fetch(string fileName)
        {
            base.Child_Fetch(fileName);
            LoadFromDto(DataContractSerializerHelper.LoadDto<TextLibConfigInfoDto>(fileName));
        }

        /// <summary>
        /// The file is written before the build item is queued, so the build starts only after the
        /// write has succeeded.
        /// </summary>
        protected override void  Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
            PerfLog.AddPerfLog("Save TextLibConfigInfo", LogType.PerfLog);

            BuildQueueService.AddBuildItem(BuildItemType.TextLibConfig, null, 0);
        }

        /// <summary>
        /// The DTO is created here, so its lists always start null and get pre-sized to the current
        /// counts. A null collection on the model leaves the matching DTO list null.
        /// </summary>
        private TextLibConfigInfoDto SaveTo()
        {
            var textLibConfigInfoDto = new TextLibConfigInfoDto
                                           {
                                               IsExpandAll = IsExpandAll,
                                               IsDisplayAll = IsDisplayAll
                                           };
            if (TextItemInfos != null)
            {
                if (textLibConfigInfoDto.TextItemInfos == null)
                {
                    textLibConfigInfoDto.TextItemInfos = new System.Collections.Generic.List<TextItemInfoDto>(TextItemInfos.Count);
                }
                TextItemInfos.Save(textLibConfigInfoDto.TextItemInfos);
            }
            if (SelectedLanguageInfos != null)
            {
                if (textLibConfigInfoDto.SelectedLanguageInfos == null)
                {
                    textLibConfigInfoDto.SelectedLanguageInfos = new System.Collections.Generic.List<SelectedLanguageInfoDto>(SelectedLanguageInfos.Count);
                }
                SelectedLanguageInfos.Save(textLibConfigInfoDto.SelectedLanguageInfos);
            }
            return textLibConfigInfoDto;
        }
        #endregion

    }
}
