/*
 * MediaPlayerDto is the serializable record of a media player part. It adds a normal-settings
 * object and a display-settings object to the members inherited from ComponentBaseDto, and the
 * data contract serializer writes those inherited members ahead of its own. MediaPlayerNoramlDto
 * carries a colour string, three AddressDto references and a status flag. Null references and a
 * false UseStatus are omitted from the output.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.GraphicsDesigner;
using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.MediaPlayerPart
{
    #region MediaPlayer
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "MediaPlayer")]
    public class MediaPlayerDto : ComponentBaseDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public MediaPlayerNoramlDto NormalSettings
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings
        {
            get;
            set;
        }
    }
    #endregion

    #region MediaPlayerNoramlData
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "MediaPlayerNoramlData")]
    public class MediaPlayerNoramlDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public String BackgroundColor
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public AddressDto PathAddress
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public AddressDto ControlAddress
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean UseStatus
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing in this class ties StatusAddress to UseStatus: an address can be stored and
        /// written while the flag is false.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public AddressDto StatusAddress
        {
            get;
            set;
        }
    }
    #endregion
}
