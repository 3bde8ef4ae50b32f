/*
 * Holds the audio file entries as a CSLA child list and converts them to and from AudioFileInfoDto
 * objects. FetchAsChild goes through DataPortal to the private Child_Fetch, which builds one
 * AudioFileInfo child per dto in order. Save turns each child into a new dto in the same order.
 * The private constructor leaves creation to the two factory methods.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.HMI
{
    [Serializable]
    public class AudioFileCollection : XmlModelList<AudioFileCollection, AudioFileInfo>
    {
        private AudioFileCollection()
        {

        }

        public static AudioFileCollection CreateAsChild()
        {
            return DataPortal.CreateChild<AudioFileCollection>();
        }

        public static AudioFileCollection FetchAsChild(IEnumerable<AudioFileInfoDto> audioFileInfoDtoList)
        {
            return DataPortal.FetchChild<AudioFileCollection>(audioFileInfoDtoList);
        }
        
        [Obfuscation(Exclude = true)]
        private void Child_Fetch([NotNull]IEnumerable<AudioFileInfoDto> audioFileInfoDtoList)
        {
            if (audioFileInfoDtoList == null)
            {
                throw new ArgumentNullException("audioFileInfoDtoList");
            }

            foreach (var audioFileInfoDto in audioFileInfoDtoList)
            {
                Add(AudioFileInfo.FetchAsChild(audioFileInfoDto));
            }
        }
        
        public void Save([NotNull]ICollection<AudioFileInfoDto> audioFileInfoDtoList)
        {
            if (audioFileInfoDtoList == null)
            {
                throw new ArgumentNullException("audioFileInfoDtoList");
            }
            
            // Dtos are appended, not replaced, so a non-empty collection passed in keeps its
            // earlier entries ahead of the new ones.
            foreach (var audioFileInfo in this)
            {
                var audioFileInfoDto = new AudioFileInfoDto();
                audioFileInfo.Save(audioFileInfoDto);
                audioFileInfoDtoList.Add(audioFileInfoDto);
            }
        }
    }
}
