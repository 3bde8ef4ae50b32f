/*
 * Holds a word-switch constant-set action as a CSLA business object with two child objects: a
 * variable giving the constant, and an encoding that applies to string data. The constructor
 * builds both children from a DTO, using the action's function type to decide whether the encoding
 * exists. SaveTo maps them back into a new DTO. The explicit interface properties hand the same
 * children to readers of IConstSetOperationData as IVariable and IEncoding.
 */
using System;

using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Components.Common.Encoding;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    [Serializable]
    public class ConstSetOperationData :
        ReversableBusinessBase<ConstSetOperationData>, IConstSetOperationData
    {
        /// <summary>
        /// 指定常量值。
        /// </summary>
        [NotNull]
        public VariableData ConstSet
        {
            get { return GetProperty(ConstSetProperty); }
            set { SetProperty(ConstSetProperty, value); }
        }

        /// <summary>
        /// 对象注册属性<see cref="ConstSet"/>。
        /// </summary>
        public static readonly PropertyInfo<VariableData> ConstSetProperty =
            RegisterProperty<VariableData>(c => c.ConstSet, RelationshipTypes.Child);

        /// <summary>
        /// 对于数据类型为字符串类型而言的编码描述。
        /// </summary>
        [CanBeNull]
        public EncodingData Encoding
        {
            get { return GetProperty(EncodingProperty); }
            set { SetProperty(EncodingProperty, value); }
        }

        /// <summary>
        /// 对象注册属性<see cref="Encoding"/>。
        /// </summary>
        public static readonly PropertyInfo<EncodingData> EncodingProperty =
            RegisterProperty<EncodingData>(c => c.Encoding, RelationshipTypes.Child);

        /// <summary>
        /// Returns the object held by ConstSetProperty itself, so interface readers see the live
        /// child rather than a snapshot.
        /// </summary>
        IVariable IConstSetOperationData.ConstSet { get { return ConstSet; } }

        IEncoding IConstSetOperationData.Encoding { get { return Encoding; } }

        /// <summary>
        /// Encoding is created only when the action type is ASCII; for every other type it
        /// stays null, so readers of Encoding must expect null.
        /// </summary>
        public ConstSetOperationData(ConstSetOperationDto dto, SwitchWordFuncTypeDto type)
        {
            // ConstSet is built from the DTO for every function type; only the encoding depends on
            // the type.
            ConstSet = new VariableData(dto.ConstSet);
            if (type == SwitchWordFuncTypeDto.ASCII)
            {
                Encoding = new EncodingData(dto.Encoding);
            }
        }

        public ConstSetOperationDto SaveTo()
        {
            // Encoding is saved through a null-conditional call, so an action whose Encoding was
            // never set (any non-ASCII type) saves a null Encoding instead of throwing. ConstSet
            // has no such guard and must be non-null here.
            return new ConstSetOperationDto
            {
                ConstSet = ConstSet.SaveTo(),
                Encoding = Encoding?.SaveTo()
            };
        }
    }
}
