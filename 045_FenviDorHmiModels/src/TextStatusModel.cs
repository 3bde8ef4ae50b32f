/*
 * Models one status of a text item: its status number and its texts per language. Load builds it
 * from a status record, creating one LanguageTextModel per stored language entry. Save writes the
 * number and freshly built language records back and returns the same record, which lets
 * TextItemModel.Save project statuses with one expression.
 */
using System;
using System.Linq;
using System.Globalization;

using Torvoto;
using Torvoto.Annotations;
using Torvoto.Collection;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class TextStatusModel : ModelBaseModel, ITextLibraryStatusItem
    {

        /// <summary>
        /// Keyed by LanguageId. For example, a lookup of language 2 maps to "Can not find the text
        /// of language:2".
        /// </summary>
        private readonly KeyBasedCollection<Int32, LanguageTextModel> _languageTexts;

        public Int32 StatusId { get; private set; }

        public IKeyBasedReadonlyCollection<Int32, ITextLibraryLanguageTextItem> LanguageTexts
        {
            get { return _languageTexts; }
        }

        public TextStatusModel()
        {
            _languageTexts =
                new KeyBasedCollection<Int32, LanguageTextModel>(item => item.LanguageId,
                                                             IdentifierConstraint.Language.CheckIdArgument,
                                                             i =>
                                                             "Can not find the text of language:" + i.ToString(CultureInfo.InvariantCulture));
        }


        [NotNull]
        public static TextStatusModel Load(FenviDor.HMI.TextStatusInfoDto textStatusInfoDto)
        {
            if (textStatusInfoDto == null)
                throw new ArgumentNullException("textStatusInfoDto");

            TextStatusModel textStatusModel = new TextStatusModel();
            textStatusModel.LoadCore(textStatusInfoDto);
            return textStatusModel;
        }

        private void LoadCore(FenviDor.HMI.TextStatusInfoDto textStatusInfoDto)
        {
            // The record's SN becomes StatusId, which is the key TextItemModel's status collection
            // uses for this entry.
            StatusId = textStatusInfoDto.SN;

            if (textStatusInfoDto.LanguageTextInfos != null)
            {
                // A null language list leaves the collection empty instead of throwing.
                _languageTexts.AddRange(textStatusInfoDto.LanguageTextInfos.Select(LanguageTextModel.Load));
            }
        }

        public FenviDor.HMI.TextStatusInfoDto Save(FenviDor.HMI.TextStatusInfoDto textStatusInfoDto)
        {
            if (textStatusInfoDto == null)
                throw new ArgumentNullException("textStatusInfoDto");

            textStatusInfoDto.SN = StatusId;
            // Each language text is saved into a new record, so existing language entries on the
            // target are replaced.
            textStatusInfoDto.LanguageTextInfos =
                _languageTexts.Select(t => t.Save(new FenviDor.HMI.LanguageTextInfoDto())).ToList();
            return textStatusInfoDto;
        }
    }
}
