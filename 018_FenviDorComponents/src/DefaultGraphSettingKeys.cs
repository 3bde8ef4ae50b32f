/*
 * String constants naming component kinds. The value, not the constant's name, is the key text:
 * ElbowPart, for example, holds ElbowComponent.
 */
namespace FenviDor.Components
{
    public static class DefaultGraphSettingKeys
    {
        public const string Switch = "Switch";
        public const string Indicator = "Indicator";
        public const string NumberOrTextDisplay = "NumberOrTextDisplay";
        public const string NumberOrTextEdit = "NumberOrTextEdit";
        public const string SwitchChange = "SwitchChange";
        public const string SlidingBackground = "SlidingBackground";
        public const string SlidingBar = "SlidingBar";
        public const string Move = "Move";
        public const string Locus = "Locus";
        public const string Pipeline = "Pipeline";
        public const string ElbowPart = "ElbowComponent";
    }
}
