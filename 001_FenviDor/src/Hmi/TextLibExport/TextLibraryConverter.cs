/*
 * Builds a text-library DTO from an HMI transform context. ConvertToDto walks from the context to
 * Hmi, HmiInfo and HmiExtInfo to learn how many languages each text carries, and reads the
 * project's label texts from the same context. Each label becomes a TextItemInfoDto with a fresh
 * Guid, its name, a pinyin form and one status entry per state, which getTextStatusInfoDtos fills
 * with one text per language. GetLibraryFileName derives the output file name from a path held in
 * the context. The small static helpers take object arguments and cast them, so a value of the
 * wrong type throws InvalidCastException. The static constructor calls RunStartup before the type
 * is first used, and each instance constructor runs ConfigureLogSetup before
 * HSTP7JodL0Z4FOd8AFV(this).
 */
using Torvoto.Helper;
using FenviDor.Hmi.Transform.Fd2000.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Hmi.TextLibExport
{
    partial class TextLibraryConverter : QMkpWAS5nGpsE3mtmc.DtoConverterBase<FenviDor.HMI.TextLibConfigInfoDto>
    {
        /// <summary>
        /// Produces the whole DTO in one pass. A missing Info, ExtInfo, TextObjects or label name
        /// throws ArgumentNullException, and that aborts the conversion with no partial result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override FenviDor.HMI.TextLibConfigInfoDto ConvertToDto(V85IlwQNPsyRUshcLx.HmiTransformContext o)
        {
            object hmiInfo = GetHmiInfo(GetHmiData(o));
            if (hmiInfo == null)
            {
                throw new System.ArgumentNullException("hmiInfo");
            }
            // The cast requires ExtInfo to be an HmiExtInfo, because its TextLibraryLanguage count
            // later decides how many texts are read per state.
            FenviDor.Hmi.Transform.Fd2000.Data.HmiExtInfo t = (FenviDor.Hmi.Transform.Fd2000.Data.HmiExtInfo)GetExtInfo(hmiInfo);
            if (t == null)
            {
                throw new System.ArgumentNullException("extInfo");
            }
            // Items come out in TextObjects order. An empty list gives a config whose
            // TextItemInfos is an empty list, not an error.
            System.Collections.Generic.List<FenviDor.Hmi.Transform.Fd2000.Data.LableText> lableTexts = ((FenviDor.Hmi.Transform.Fd2000.Data.EvProject)GetProjectData(o)).TextObjects;
            if (lableTexts == null)
            {
                throw new System.ArgumentNullException("textObejects");
            }
            // Starts from TextLibConfigInfoDto.Default(), so fields other than TextItemInfos keep
            // whatever Default() sets. Only TextItemInfos is replaced below.
            FenviDor.HMI.TextLibConfigInfoDto by = CreateDefaultTextLibConfig();
            System.Collections.Generic.List<FenviDor.HMI.TextItemInfoDto> cn = new System.Collections.Generic.List<FenviDor.HMI.TextItemInfoDto>();
            for (int i = 0; i < GetLableCount(lableTexts); i++)
            {
                // StateCount, not the size of States, drives how many status entries are built, so
                // States must hold at least this many entries.
                int cp = GetStateCount(lableTexts[i]);
                string name = (string)GetLableName(lableTexts[i]);
                if (name == null)
                {
                    throw new System.ArgumentNullException("name");
                }
                FenviDor.HMI.TextItemInfoDto cs = new FenviDor.HMI.TextItemInfoDto();
                // Each item gets a new Guid, so converting the same project twice gives different
                // ids.
                SetTextItemId(cs, CreateNewTextId());
                SetTextItemName(cs, name);
                // The pinyin form is computed from the label name by Chinese2PinyinHelper and
                // stored beside the name.
                SetPinyinName(cs, GetPinyin(name));
                SetStatusCount(cs, cp);
                cs.TextStatusInfos = getTextStatusInfoDtos(cp, lableTexts, i, t);
                cn.Add(cs);
            }
            by.TextItemInfos = cn;
            return by;
        }

        /// <summary>
        ///  获取状态信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<FenviDor.HMI.TextStatusInfoDto> getTextStatusInfoDtos(int statusCount, IList<FenviDor.Hmi.Transform.Fd2000.Data.LableText> lableTexts,
            int i, object extInfo)
        {
            // For label i, builds one TextStatusInfoDto per state, with SN equal to the 0-based
            // state index and TextLibraryLanguage texts in each. Example: statusCount 2 and
            // TextLibraryLanguage 3 give SN 0 and 1, each with LanguageSN 1, 2 and 3 taken from
            // Texts[0], Texts[1] and Texts[2]. A statusCount of 0 or less gives an empty list.
            List<FenviDor.HMI.TextStatusInfoDto> textStatusInfoDtos = new List<FenviDor.HMI.TextStatusInfoDto>();
            for (var j = 0; j < statusCount; j++)
            {
                if(lableTexts != null)
                {
                    // Each state's Texts must hold at least TextLibraryLanguage entries, because
                    // indexing past the end of this array throws IndexOutOfRangeException.
                    string[] texts = lableTexts[i].States[j].Texts.ToArray();
                    List<FenviDor.HMI.LanguageTextInfoDto> languageTextInfoDtos = new List<FenviDor.HMI.LanguageTextInfoDto>();
                    for (int k = 0; k < ((FenviDor.Hmi.Transform.Fd2000.Data.HmiExtInfo)extInfo).TextLibraryLanguage; k++)
                    {
                        // LanguageSN counts from 1, while k indexes the array from 0.
                        languageTextInfoDtos.Add(new FenviDor.HMI.LanguageTextInfoDto { LanguageSN = k + 1, LanguageText = texts[k] });
                    }
                    textStatusInfoDtos.Add(new FenviDor.HMI.TextStatusInfoDto { SN = j, LanguageTextInfos = languageTextInfoDtos });
                }
            }
            return textStatusInfoDtos;
        }

        /// <summary>
        /// The file name comes from the context's THqsCR3pjn value. It is taken as the text-library
        /// path and passed to HmiPathManager.GetTextLibraryFileName.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override string GetLibraryFileName(V85IlwQNPsyRUshcLx.HmiTransformContext o)
        {
            return (string)GetTextLibraryFileName(GetTextLibraryPath(o));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TextLibraryConverter()
        { 
            ConfigureLogSetup();
            HSTP7JodL0Z4FOd8AFV(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static TextLibraryConverter()
        {
            RunStartup();
        }

        /// <summary>
        /// Returns the context's RaMs7kpWA5 member, which GetHmiInfo then casts to Hmi to read
        /// Info.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal object GetHmiData(object o)
        {
            return ((V85IlwQNPsyRUshcLx.HmiTransformContext)o).RaMs7kpWA5;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal object GetHmiInfo(object o)
        {
            return ((FenviDor.Hmi.Transform.Fd2000.Data.Hmi)o).Info;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal object GetExtInfo(object o)
        {
            return ((FenviDor.Hmi.Transform.Fd2000.Data.HmiInfo)o).ExtInfo;
        }

        /// <summary>
        /// Returns the context's c9wsJLAOGE member, which ConvertToDto casts to EvProject to reach
        /// TextObjects.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal object GetProjectData(object o)
        {
            return ((V85IlwQNPsyRUshcLx.HmiTransformContext)o).c9wsJLAOGE;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal FenviDor.HMI.TextLibConfigInfoDto CreateDefaultTextLibConfig()
        {
            return FenviDor.HMI.TextLibConfigInfoDto.Default();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal int GetStateCount(object o)
        {
            return ((FenviDor.Hmi.Transform.Fd2000.Data.LableText)o).StateCount;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal object GetLableName(object o)
        {
            return ((FenviDor.Hmi.Transform.Fd2000.Data.LableText)o).Name;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal System.Guid CreateNewTextId()
        {
            return System.Guid.NewGuid();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetTextItemId(object o, System.Guid t)
        {
            ((FenviDor.HMI.TextItemInfoDto)o).Id = t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetTextItemName(object o, object t)
        {
            ((FenviDor.HMI.TextItemInfoDto)o).Name = (string)t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal object GetPinyin(object o)
        {
            return Torvoto.Helper.Chinese2PinyinHelper.GetPinyin((string)o);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetPinyinName(object o, object t)
        {
            ((FenviDor.HMI.TextItemInfoDto)o).PinyinName = (string)t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetStatusCount(object o, int t)
        {
            ((FenviDor.HMI.TextItemInfoDto)o).StatusCount = t;
        }

        /// <summary>
        /// The argument must be a List&lt;LableText&gt;; any other IList implementation fails the
        /// cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal int GetLableCount(object o)
        {
            return ((System.Collections.Generic.List<FenviDor.Hmi.Transform.Fd2000.Data.LableText>)o).Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal object GetTextLibraryPath(object o)
        {
            return ((V85IlwQNPsyRUshcLx.HmiTransformContext)o).THqsCR3pjn;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal object GetTextLibraryFileName(object o)
        {
            return FenviDor.Hmi.HmiPathManager.GetTextLibraryFileName((string)o);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void ConfigureLogSetup()
        {
            A1ZmJfsJdrbg2hFyd5T.LogConfigurator.leXkaR0zeFvme();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void RunStartup()
        {
            onef2Ts79EyBRIYUubd.AppInitializer.kLjw4iIsCLsZtxc4lksN0j();
        }
    }
}
