/*
 * Editable, serializable operand that is either a constant value or a reference to an address,
 * mapped to and from VariableDto. VariableType decides which part the address providers use.
 * Constant, Variable and IsConstant are stored side by side and are all saved whatever the type.
 * The Variable property is registered as a new-address reference relation so that reference
 * tracking covers it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Reference;
using FenviDor.Locating;
using FenviDor.Reference;

namespace FenviDor.Hmi.Models.Components.Common.Variable
{
    [Serializable]
    public class VariableData : ReversableBusinessBase<VariableData>, IVariable
    {
        public static readonly PropertyInfo<VariableType> VariableTypeProperty = RegisterProperty(c => c.VariableType);

        public VariableType VariableType
        {
            get { return GetProperty(VariableTypeProperty); }
            set { SetProperty(VariableTypeProperty, value); }
        }

        /// <summary>
        /// Constant is typed as object, so any boxed value fits; nothing here ties it to
        /// VariableType or to a data type.
        /// </summary>
        public static readonly PropertyInfo<object> ConstantProperty = RegisterProperty(c => c.Constant);

        public object Constant
        {
            get { return GetProperty(ConstantProperty); }
            set { SetProperty(ConstantProperty, value); }
        }

        public static readonly PropertyInfo<AddressData> VariableProperty = RegisterProperty(c => c.Variable);

        [CanBeNull]
        public AddressData Variable
        {
            get { return GetProperty(VariableProperty); }
            set { SetProperty(VariableProperty, value); }
        }

        INewAddress IVariable.Variable
        {
            get { return Variable; }
        }

        public static readonly PropertyInfo<bool> IsConstantProperty = RegisterProperty(c => c.IsConstant);
		
        public bool IsConstant
        {
            get { return GetProperty(IsConstantProperty); }
            set { SetProperty(IsConstantProperty, value); }
        }
        
        /// <summary>
        /// Only Constant is set, to the default that VariableHelper gives for the data type;
        /// VariableType, Variable and IsConstant keep their defaults.
        /// </summary>
        public VariableData(DataType dataType)
        {
            using (BypassPropertyChecks)
            {
                Constant = VariableHelper.GetDefault(dataType);
            }
        }

        /// <summary>
        /// Wraps the given constant, which may be null; the other properties keep their defaults.
        /// </summary>
        public VariableData(object constant)
        {
            using (BypassPropertyChecks)
            {
                Constant = constant;
            }
        }

        public VariableData([NotNull] VariableDto variable)
        {
            if (variable == null) throw new ArgumentNullException("variable");

            using (BypassPropertyChecks)
            {
                VariableType = variable.VariableType.FromDto();
                Constant = variable.Constant;
                // A null DTO address stays null, so a constant-only operand carries no address.
                Variable = variable.Variable == null
                               ? null
                               : new AddressData(variable.Variable);
                IsConstant = variable.IsConstant;
            }
        }

        /// <summary>
        /// SaveTo mirrors the DTO constructor, so an operand that is saved and reloaded keeps a
        /// null Variable as null.
        /// </summary>
        [NotNull]
        public VariableDto SaveTo()
        {
            return new VariableDto
            {
                VariableType = VariableType.ToDto(),
                Constant = Constant,
                Variable = Variable == null
                                ? null
                                : Variable.SaveTo(),
                IsConstant = IsConstant
            };
        }

        /// <summary>
        /// The base relations are added first, then VariableProperty is added as a NewAddress
        /// reference.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(VariableProperty, ReferenceTypes.NewAddress));
        }
    }
}
