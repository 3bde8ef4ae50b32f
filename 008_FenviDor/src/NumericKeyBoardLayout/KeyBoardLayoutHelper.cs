using System;
using BuildContexts;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting;

namespace NumericKeyBoardLayout
{
    /// <summary>
    /// HMI窗体设计器扩展功能
    /// </summary>
    static class KeyBoardLayoutHelper
    {
        /// <summary>
        /// 将数值键盘设置的设置项转换为结构体近似格式
        /// </summary>
        /// <param name="inputSeq"></param>
        /// <returns></returns>
        public static InputSeq ToInputSeq(this NumericCharKeyBoardData inputSeq)
        {
            // Stays null when input order is off, so callers must handle a null result.
            InputSeq keyDevice = null;
            if (inputSeq.UseInputOrder)
            {
                keyDevice = new InputSeq();
                // The unordered bit is only meaningful inside an input sequence, so it is set only
                // when ordering is on.
                if (inputSeq.UseNotInputOrder)
                    keyDevice._flag |= 1;//无序输入
                // Convert.ToUInt32 throws OverflowException for a negative order or one above
                // uint.MaxValue.
                keyDevice._seqNo = Convert.ToUInt32(inputSeq.InputOrder);
                if (inputSeq.UseGroup)
                {
                    // Without a group, _grpNo keeps its default value.
                    keyDevice._grpNo = Convert.ToUInt32(inputSeq.Group);
                }
            }
            return keyDevice;
        }

        /// <summary>
        /// 设置键盘控件通用数据项
        /// </summary>
        /// <param name="model"></param>
        /// <param name="buildContext"></param>
        /// <returns></returns>
        public static KeyBdCtr BuildKeyControl(this NumericCharKeySettingPropertyModel model, IBuildContext buildContext)
        {
            KeyBdCtr keyBoardCtr = new KeyBdCtr();
            // Format runs before the window lookup, so an unknown enum value throws before any
            // build id is requested.
            Format(model, keyBoardCtr);

            //数字键赋值到键盘控件
            if (model.SettingPopKey == SettingPopKey.Yes)
            {
                // Only a popping keyboard needs a window build id; with No, _id is left unset.
                keyBoardCtr._id = buildContext.Services.WindowManager().GetWindowBuildId(model.KeyWindowId);
                if (model.SettingKeyPosition == SettingKeyPosition.Assigned)
                {
                    // Convert.ToInt16 throws OverflowException for coordinates outside
                    // -32768..32767.
                    keyBoardCtr._pos = new Point { _x = Convert.ToInt16(model.AssignedXPosition), _y = Convert.ToInt16(model.AssignedYPosition) };
                }
            }
            return keyBoardCtr;
        }

        /// <summary>
        /// 数值键盘图标快捷设置数据项格式化
        /// </summary>
        /// <param name="model"></param>
        /// <param name="keyBoardCtr"></param>
        private static void Format(NumericCharKeySettingPropertyModel model, KeyBdCtr keyBoardCtr)
        {
            #region 设置键盘弹窗相应
            switch (model.SettingPopKey)
            {
                case SettingPopKey.No:
                    break;
                case SettingPopKey.Yes:
                    keyBoardCtr._flag |= 1;
                    break;
                default:
                    throw new InvalidOperationException("SettingPopKey数据异常:" + model.SettingPopKey);
            }
            #endregion
            #region 设置键盘弹窗位置
            // Placement bits are only written when the keyboard pops up; with No the position
            // settings are ignored.
            if (model.SettingPopKey == SettingPopKey.Yes)
            {
                SettingKeyPosition settingKeyPosition = model.SettingKeyPosition;
                switch (settingKeyPosition)
                {
                    case SettingKeyPosition.Auto:
                        // Bit 4 marks default placement and is never combined with the alignment
                        // bits.
                        keyBoardCtr._flag |= 4;
                        break;
                    case SettingKeyPosition.General:
                        {
                            KeyPopPosition popKey = model.KeyPopPosition;
                            switch (popKey)
                            {
                                // Center_Up adds no bit, so it is the case with no
                                // placement bits set.
                                case KeyPopPosition.Center_Up:
                                    break;
                                case KeyPopPosition.Center_Down:
                                    keyBoardCtr._flag |= 256;
                                    break;
                                case KeyPopPosition.Right_Center:
                                    // Placement is two bit sets combined. 256 or 512 choose the
                                    // vertical band, 4096 or 8192 choose the side, and Center_Up adds no
                                    // bit. For example, Right_Down gives 256|8192 = 8448.
                                    keyBoardCtr._flag |= 512 | 8192;
                                    break;
                                case KeyPopPosition.Left_Up:
                                    keyBoardCtr._flag |= 4096;
                                    break;
                                case KeyPopPosition.Right_Up:
                                    keyBoardCtr._flag |= 8192;
                                    break;
                                case KeyPopPosition.Left_Down:
                                    keyBoardCtr._flag |= 256 | 4096;
                                    break;
                                case KeyPopPosition.Right_Down:
                                    keyBoardCtr._flag |= 256 | 8192;
                                    break;
                                case KeyPopPosition.Left_Center:
                                    keyBoardCtr._flag |= 512 | 4096;
                                    break;
                                case KeyPopPosition.Center_Center:
                                    keyBoardCtr._flag |= 512;
                                    break;
                                default:
                                    throw new InvalidOperationException("KeyPopPosition数据异常:" + model.KeyPopPosition.ToString());
                            }
                        }
                        break;
                    case SettingKeyPosition.Assigned:
                        // Bit 2 goes with the _pos coordinates that BuildKeyControl fills in for
                        // Assigned; the two must stay in step.
                        keyBoardCtr._flag |= 2;
                        break;
                    default:
                        throw new InvalidOperationException("SettingKeyPosition数据异常:" + model.SettingKeyPosition.ToString());
                }
            }
            #endregion
        }
    }
}
