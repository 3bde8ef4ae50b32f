/*
 * Holds a project's keyboard settings and converts them to and from KeyboardInfoDto. LoadCore
 * either takes every field from the DTO or, for a DTO below version 1 whose keyboard is off, only
 * picks a default keyboard ID. Save writes the same fields back and stamps version 1. Enum-typed
 * settings pass through FromDto and ToDto conversions in both directions.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard;

namespace FenviDor.Hmi.Models.Device
{
    [Serializable]
    public class KeyboardModel:ModelBaseModel
    {
        public bool IsUseKeyBoard { get; set; }

        public KeyboardType KeyboardType { get; set; }

        public int KeyboardID { get; set; }

        public string KeyboardName { get; set; }

        public string DriverName { get; set; }

        public string ComPort { get; set; }

        public CommunicationType WorkMode { get; set; }

        public int Baud { get; set; }

        public int DataBits { get; set; }

        public int StopBits { get; set; }

        public ParityType Parity { get; set; }

        public int FirKeySetting { get; set; }

        public int SecKeySetting { get; set; }

        public int ThirKeySetting { get; set; }

        public int FouKeySetting { get; set; }

        public int FifKeySetting { get; set; }

        public int SixKeySetting { get; set; }

        public bool IsUseMapping { get; set; }

        public KeyboardPortType PortType { get; set; }

        /// <summary>
        /// Throws ArgumentNullException on a null DTO; HMIProjectModel calls this for both freshly
        /// created and stored keyboard DTOs.
        /// </summary>
        [NotNull]
        public static KeyboardModel Load([NotNull]KeyboardInfoDto keyboardInfoDto)
        {
            if(keyboardInfoDto == null)
            {
                throw new ArgumentNullException("keyboardInfoDto");
            }

            KeyboardModel model =new KeyboardModel();
            model.LoadCore(keyboardInfoDto);

            return model;
        }

        private void LoadCore([NotNull]KeyboardInfoDto keyboardInfoDto)
        {
            // Legacy DTOs below version 1 with the keyboard off keep no settings: only KeyboardID
            // is filled, from the open project's default USB keyboard configuration, and every
            // other property keeps its type default. With no project open, -1 is stored instead.
            if (keyboardInfoDto.Version < 1&& !keyboardInfoDto.IsUseKeyBoard)
            {
                if ( HmiServices.ProjectService.CurrentProject != null)
                {
                    KeyboardID = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDefaultUSBKeyboardConfigId();
                }
                else
                {
                    KeyboardID = -1;
                }
            }
            else
            {
                // This field-by-field copy must stay in step with Save: a property added to one
                // list and not the other is lost on the next save-and-load round trip.
                IsUseKeyBoard = keyboardInfoDto.IsUseKeyBoard;
                KeyboardType = keyboardInfoDto.KeyboardType.FromDto();
                KeyboardID = keyboardInfoDto.KeyboardID;
                KeyboardName = keyboardInfoDto.KeyboardName;
                DriverName = keyboardInfoDto.DriverName;
                ComPort = keyboardInfoDto.ComPort;
                WorkMode = keyboardInfoDto.WorkMode.FromDto();
                Baud = keyboardInfoDto.Baud;
                DataBits = keyboardInfoDto.DataBits;
                StopBits = keyboardInfoDto.StopBits;
                Parity = keyboardInfoDto.Parity.FromDto();
                FirKeySetting = keyboardInfoDto.FirKeySetting;
                SecKeySetting = keyboardInfoDto.SecKeySetting;
                ThirKeySetting = keyboardInfoDto.ThirKeySetting;
                FouKeySetting = keyboardInfoDto.FouKeySetting;
                FifKeySetting = keyboardInfoDto.FifKeySetting;
                SixKeySetting = keyboardInfoDto.SixKeySetting;
                PortType = keyboardInfoDto.PortType.FromDto();
                IsUseMapping = keyboardInfoDto.IsUseMapping;
            }
        }

        public void Save([NotNull]KeyboardInfoDto keyboardInfoDto)
        {
            if(keyboardInfoDto == null)
            {
                throw new ArgumentNullException("keyboardInfoDto");
            }

            keyboardInfoDto.IsUseKeyBoard = IsUseKeyBoard;
            keyboardInfoDto.KeyboardType = KeyboardType.ToDto();
            keyboardInfoDto.KeyboardID = KeyboardID;
            keyboardInfoDto.KeyboardName = KeyboardName;
            keyboardInfoDto.DriverName = DriverName;
            keyboardInfoDto.ComPort = ComPort;
            keyboardInfoDto.WorkMode = WorkMode.ToDto();
            keyboardInfoDto.Baud = Baud;
            keyboardInfoDto.DataBits = DataBits;
            keyboardInfoDto.StopBits = StopBits;
            keyboardInfoDto.Parity = Parity.ToDto();
            keyboardInfoDto.FirKeySetting = FirKeySetting;
            keyboardInfoDto.SecKeySetting = SecKeySetting;
            keyboardInfoDto.ThirKeySetting = ThirKeySetting;
            keyboardInfoDto.FouKeySetting = FouKeySetting;
            keyboardInfoDto.FifKeySetting = FifKeySetting;
            keyboardInfoDto.SixKeySetting = SixKeySetting;
            keyboardInfoDto.PortType = PortType.ToDto();
            keyboardInfoDto.IsUseMapping = IsUseMapping;
            // Because of this version stamp, a DTO saved here always takes the full-copy branch of
            // LoadCore when read back, even when IsUseKeyBoard is false.
            keyboardInfoDto.Version = 1;
        }
    }
}
