/*
 * Converts numeric/char part keyboard settings into build structures. ToInputSeq turns keyboard
 * data into an InputSeq record. CreateKeyBdCtr turns key settings into a KeyBdCtr carrying a flag
 * word, a window build id and an optional position. CreateKeyBdCtr first calls ApplyKeyPopFlags to
 * set the flags, then fills the id and position only when a pop key is used. Both public methods
 * are extension methods on object that cast their arguments, so an argument of another type makes
 * the cast throw.
 */
using System;
using BuildContexts;
using BuildSources;
using WindowLib;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting;

namespace KeyBoardSetMappers
{
    internal static class KeyBoardSetMapper
    {
        /// <summary>
        /// Bit set in InputSeq._flag when the data asks for a not-input order.
        /// </summary>
        private const uint SeqFlagNotInputOrder = 1u;

        /// <summary>
        /// Bits ORed into KeyBdCtr._flag; the column bits (256, 512) and row bits (4096, 8192)
        /// combine to encode the pop position.
        /// </summary>
        private const uint KeyCtrUsePopKey = 1u;
        private const uint KeyCtrInOtherPlace = 2u;
        private const uint KeyCtrInTopRow = 4u;
        private const uint KeyCtrPopColumn1 = 256u;
        private const uint KeyCtrPopColumn2 = 512u;
        private const uint KeyCtrPopRow1 = 4096u;
        private const uint KeyCtrPopRow2 = 8192u;

        #region [====键盘相关====]

        /// <summary>
        /// Returns null unless UseInputOrder is set; UseNotInputOrder and the group are read only
        /// in that case.
        /// </summary>
        public static InputSeq ToInputSeq(this object element)
        {
            NumericCharKeyBoardData data = (NumericCharKeyBoardData)element;
            InputSeq inputSeq = null;
            if (data.UseInputOrder)
            {
                inputSeq = new InputSeq();
                if (data.UseNotInputOrder)
                {
                    inputSeq._flag |= SeqFlagNotInputOrder;
                }

                // A negative or too-large order makes the conversion throw rather than wrap.
                inputSeq._seqNo = System.Convert.ToUInt32( data.InputOrder );

                if (data.UseGroup)
                {
                    // When UseGroup is off, _grpNo keeps whatever value the new InputSeq was
                    // given.
                    inputSeq._grpNo = System.Convert.ToUInt32( data.Group );
                }
            }

            return inputSeq;
        }

        /// <summary>
        /// The context must be a BuildContext whose Services is a StudioServiceContainer; it is
        /// only cast when a pop key is used.
        /// </summary>
        public static KeyBdCtr CreateKeyBdCtr(this object element, object context)
        {
            NumericCharKeySettingPropertyModel setting = (NumericCharKeySettingPropertyModel)element;
            KeyBdCtr keyBdCtr = new KeyBdCtr();
            // Flags come first, so an unknown enum value throws before any window registry lookup.
            ApplyKeyPopFlags(setting, keyBdCtr);

            if (setting.SettingPopKey == SettingPopKey.UsePopKey)
            {
                WindowBuildRegistry windowRegistry = (WindowBuildRegistry)((StudioServiceContainer)((BuildContext)context).Services).GetWindowManager();
                // Maps the configured window id to the id used in the build output.
                keyBdCtr._id = windowRegistry.GetWindowBuildId(setting.KeyWindowId);

                // Only InOtherPlace carries explicit coordinates; values outside the Int16 range
                // make the conversion throw.
                if (setting.SettingKeyPosition == SettingKeyPosition.InOtherPlace)
                {
                    keyBdCtr._pos = new Point()
                    {
                        _x = System.Convert.ToInt16(setting.AssignedXPosition),
                        _y = System.Convert.ToInt16(setting.AssignedYPosition)
                    };
                }
            }

            return keyBdCtr;
        }

        /// <summary>
        /// ORs bits into the existing _flag in three levels, and each level is reached only when
        /// the level above chose one specific value.
        /// </summary>
        private static void ApplyKeyPopFlags(NumericCharKeySettingPropertyModel setting, KeyBdCtr value)
        {
            SettingPopKey settingPopKey = setting.SettingPopKey;
            switch (settingPopKey)
            {
                case SettingPopKey.NoPopKey:
                    break;
                case SettingPopKey.UsePopKey:
                    value._flag = value._flag | KeyCtrUsePopKey;
                    break;
                default:
                    throw new System.InvalidOperationException("SettingPopKey数据异常:" + setting.SettingPopKey.ToString());
            }

            // For NoPopKey no further flags are set, so the position and pop settings are ignored
            // even if they are invalid.
            if (setting.SettingPopKey != SettingPopKey.UsePopKey)
            {
                return;
            }

            SettingKeyPosition settingKeyPosition = setting.SettingKeyPosition;
            switch (settingKeyPosition)
            {
                case SettingKeyPosition.InOtherPlace:
                    value._flag = value._flag | KeyCtrInOtherPlace;
                    break;
                case SettingKeyPosition.InDataBar:
                    break;
                case SettingKeyPosition.InTopRow:
                    value._flag = value._flag | KeyCtrInTopRow;
                    break;
                default:
                    throw new System.InvalidOperationException("SettingKeyPosition数据异常:" + setting.SettingKeyPosition.ToString());
            }

            // The pop corner applies only to InDataBar; InOtherPlace and InTopRow stop after their
            // own bit.
            if (setting.SettingKeyPosition != SettingKeyPosition.InDataBar)
            {
                return;
            }

            KeyPopPosition keyPopPosition = setting.KeyPopPosition;
            switch (keyPopPosition)
            {
                // LeftUp leaves all column and row bits clear. For example, UsePopKey, InDataBar
                // and FixedTopLeftAngle give 1 | 256 | 8192 = 8449.
                case KeyPopPosition.LeftUp:
                    break;
                case KeyPopPosition.RightUp:
                    value._flag = value._flag | KeyCtrPopRow1;
                    break;
                case KeyPopPosition.RightBottom:
                    value._flag = value._flag | KeyCtrPopRow2;
                    break;
                case KeyPopPosition.LeftBottom:
                    value._flag = value._flag | KeyCtrPopColumn1;
                    break;
                case KeyPopPosition.FixedRightSide:
                    value._flag = value._flag | KeyCtrPopColumn1 | KeyCtrPopRow1;
                    break;
                case KeyPopPosition.FixedTopLeftAngle:
                    value._flag = value._flag | KeyCtrPopColumn1 | KeyCtrPopRow2;
                    break;
                case KeyPopPosition.FixedTopRightAngle:
                    value._flag = value._flag | KeyCtrPopColumn2;
                    break;
                case KeyPopPosition.FixedButtomLeftAngle:
                    value._flag = value._flag | KeyCtrPopColumn2 | KeyCtrPopRow1;
                    break;
                case KeyPopPosition.FixedButtomRightAngle:
                    value._flag = value._flag | KeyCtrPopColumn2 | KeyCtrPopRow2;
                    break;
                default:
                    throw new System.InvalidOperationException("KeyPopPosition数据异常:" + setting.KeyPopPosition.ToString());
            }
        }

        #endregion
    }
}
