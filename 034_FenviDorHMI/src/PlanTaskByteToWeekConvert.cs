/*
 * Stores the selected weekdays as bits of one byte and tests or changes one day at a time.
 * GetValidateParm gives each day's mask, from Sunday 0x01 up to Saturday 0x40. Both public methods
 * work only through that mask, so bit 7 is never read or changed.
 */
using System;

namespace FenviDor.HMI
{
    /// <summary>
    /// byte值和任务执行周期转换类
    /// </summary>
    public sealed class PlanTaskByteToWeekConvert 
    {
        #region 方法
        /// <summary>
        /// 得到验证参数
        /// </summary>
        /// <param name="day">星期</param>
        /// <returns>验证参数</returns>
        private static byte GetValidateParm(DayOfWeek day)
        {
            // Starts at Sunday's bit, so a DayOfWeek value outside the seven named cases also maps
            // to 0x01.
            byte validateParm = 0x01;
            switch (day)
            {
                case DayOfWeek.Monday:
                    {
                        validateParm = 0x02;
                    }
                    break;
                case DayOfWeek.Tuesday:
                    {
                        validateParm = 0x04;
                    }
                    break;
                case DayOfWeek.Wednesday:
                    {
                        validateParm = 0x08;
                    }
                    break;
                case DayOfWeek.Thursday:
                    {
                        validateParm = 0x10;
                    }
                    break;
                case DayOfWeek.Friday:
                    {
                        validateParm = 0x20;
                    }
                    break;
                case DayOfWeek.Saturday:
                    {
                        validateParm = 0x40;
                    }
                    break;
                case DayOfWeek.Sunday:
                    {
                        validateParm = 0x01;
                    }
                    break;
            }
            return validateParm;
        }
        
        /// <summary>
        /// 是否包含选中的日期
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="day">日期</param>
        /// <returns>论断</returns>
        public static bool ContainSelectedDay(byte value, DayOfWeek day)
        {
            byte validateParm = GetValidateParm(day);
            // True only when the day's bit is set, with other bits ignored. For 0x22 (Monday and
            // Friday), Friday's 0x20 gives 0x20, so true; Tuesday's 0x04 gives 0, so false.
            if ((value & (validateParm)) == validateParm)
                return true;
            else
                return false;
        }

        public static byte SetDay(byte sourcevalue, DayOfWeek day, bool selected)
        {
            byte validateParm = GetValidateParm(day);

            // Sets or clears only the day's bit and returns a new byte, with the other bits of
            // sourcevalue unchanged. 0x22 with Sunday selected gives 0x23, and 0x22 with Friday
            // cleared gives 0x22 & ~0x20 = 0x02. The int result is cast back to byte.
            if (selected)
                return (byte)(sourcevalue | validateParm);
            else
                return (byte)(sourcevalue & (~validateParm));
        }

        #endregion
    }
}
