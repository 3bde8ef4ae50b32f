namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    /// <summary>
    /// Used with LogicOperation, together with LogicValueType and LogicValueVariable.
    /// </summary>
    public enum NumericalLogicType {
        AND,
        OR,
        XOR,
        // Written by 017's NumericOperatorSettingInfo as a new logic operator's type.
        Source
    }
}
