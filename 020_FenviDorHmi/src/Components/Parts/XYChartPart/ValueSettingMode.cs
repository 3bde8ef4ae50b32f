/*
 * Two scale value modes; ReferenceChannel is the enum's zero value.
 */
namespace FenviDor.Hmi.Components.Parts.XYChartPart {
	public enum ValueSettingMode {
		ReferenceChannel,
		Current
	}
}
