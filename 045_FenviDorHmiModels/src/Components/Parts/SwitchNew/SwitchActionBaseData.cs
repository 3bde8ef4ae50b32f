/*
 * Declares a serializable abstract base for switch action data that is generic over its own
 * derived type T. Subclasses must implement the execution condition, action and function
 * properties.
 */
using System;
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew
{
	[Serializable]
    public abstract class SwitchActionBaseData<T> : ReversableBusinessBase<T>, ISwitchActionBase 
        where T : SwitchActionBaseData<T>
    {
        public abstract SwitchExecutionConditionType ExecutionCondition { get; set; }

        public abstract SwitchActionType Action { get; set; }

        public abstract SwitchFunctionType Function { get; set; }
    }
}
