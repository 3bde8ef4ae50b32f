/*
 * Converts TouchSimulationModes to TouchSimulationModesDto and back for five members, and
 * ToFlagValue also turns three of the modes into an unsigned number. ToDto and FromDto pair each
 * member with its same-named counterpart, so a round trip returns the starting mode. Unlike the
 * other conversions in this document, the default branch of every method here throws
 * InvalidEnumArgumentException from System.ComponentModel. A catch written only for
 * InvalidCastException does not catch it.
 */
using FenviDor.Components.Parts.TouchSourcePart;
using System.ComponentModel;

namespace FenviDor.Hmi.Components.Parts.TouchSourcePart
{
    /// <summary>
    /// タッチ操作のクリックを模範するパターン拡張クラス
    /// </summary>
    public static class TouchSimulationModesExtension
    {
        /// <summary>
        /// Dtoへ変換
        /// </summary>
        public static TouchSimulationModesDto ToDto( this TouchSimulationModes src )
        {
            switch ( src )
            {
                case TouchSimulationModes.Swipe:
                    return TouchSimulationModesDto.Swipe;
                case TouchSimulationModes.SingleTouch:
                    return TouchSimulationModesDto.SingleTouch;
                case TouchSimulationModes.Zoom:
                    return TouchSimulationModesDto.Zoom;
                case TouchSimulationModes.Bit:
                    return TouchSimulationModesDto.Bit;
                case TouchSimulationModes.Timer:
                    return TouchSimulationModesDto.Timer;

                default:
                    // The exception records the parameter name, the value cast to int and the enum
                    // type, so an unknown mode is reported by its number.
                    throw new InvalidEnumArgumentException( "src", ( int )src, src.GetType() );
            }
        }

        /// <summary>
        /// Dtoから変換
        /// </summary>
        public static TouchSimulationModes FromDto( this TouchSimulationModesDto src )
        {
            switch ( src )
            {
                case TouchSimulationModesDto.Swipe:
                    return TouchSimulationModes.Swipe;
                case TouchSimulationModesDto.SingleTouch:
                    return TouchSimulationModes.SingleTouch;
                case TouchSimulationModesDto.Zoom:
                    return TouchSimulationModes.Zoom;
                case TouchSimulationModesDto.Bit:
                    return TouchSimulationModes.Bit;
                case TouchSimulationModesDto.Timer:
                    return TouchSimulationModes.Timer;
                default:
                    throw new InvalidEnumArgumentException( "src", ( int )src, src.GetType() );
            }
        }

        /// <summary>
        /// 設定値の列挙型を、設定値の列挙型と同じ値を設定するための値に変換します。
        /// </summary>
        public static uint ToFlagValue( this TouchSimulationModes src )
        {
            // ToFlagValue handles only Swipe, SingleTouch and Zoom, giving 1, 0 and 2
            // respectively. Bit and Timer are accepted by ToDto but fall to default here and
            // throw, so callers must keep those two modes away from this method.
            switch ( src )
            {
                case TouchSimulationModes.Swipe:
                    return 1;
                case TouchSimulationModes.SingleTouch:
                    return 0;
                case TouchSimulationModes.Zoom:
                    return 2;
                default:
                    throw new InvalidEnumArgumentException( "src", ( int )src, src.GetType() );
            }
        }
    }
}
