namespace FenviDor.Hmi.Components.Parts.GCodeEditorPart {
    /// <summary>
    /// Extended properties of the G-code editor part (colors, frame, file and progress registers).
    /// </summary>
    public interface IGCodeExtendedPropertiesModel {
    }
}
