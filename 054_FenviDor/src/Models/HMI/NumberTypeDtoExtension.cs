using System;
using Torvoto.Annotations;
using FenviDor.Components.Common;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// NumberTypeDtoExtension
    /// </summary>
    public static class NumberTypeDtoExtension
    {
        #region Public 方法

        /// <summary>
        /// 转换为对应的变量类型
        /// </summary>
        /// <returns></returns>
        public static VariableTypeDto ToVariableTypeDto(this NumberTypeDto numberTypeDto)
        {
            // Static numbers hold a fixed value too, so they are constants to the runtime; an
            // undefined cast integer throws with the enum type and value in the message.
            switch (numberTypeDto)
            {
                case NumberTypeDto.Constant:
                case NumberTypeDto.Static:
                    return VariableTypeDto.Constant;
                case NumberTypeDto.Variable:
                    return VariableTypeDto.Variable;
                default:
                    var informationDetail = "unknown type:" + numberTypeDto.GetType() + "." + numberTypeDto;
                    throw new InvalidCastException(informationDetail);
            }
        }

        #endregion
    }
}
