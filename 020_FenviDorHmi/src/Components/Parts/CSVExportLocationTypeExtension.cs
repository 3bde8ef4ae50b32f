namespace FenviDor.Hmi.Components.Parts
{
	using System;
	using FenviDor.Components.Parts;

	/// <summary>
	/// Extension methods to convert from DTO to logic.
	/// </summary>
	public static class CSVExportLocationTypeExtension
	{
		/// <summary>
		/// Convert from CSVExportLocationType to Dto.
		/// </summary>
		/// <param name="cSVExportLocationType">Instance of CSVExportLocationType.</param>
		/// <returns>Instance of CSVExportLocationTypeDto.</returns>
		public static CSVExportLocationTypeDto ToDto(this CSVExportLocationType cSVExportLocationType)
		{
			// There are only two locations, and a new member must be added to both directions or
			// conversion will throw.
			switch (cSVExportLocationType) {
				case CSVExportLocationType.ExportLocation:
					return CSVExportLocationTypeDto.ExportLocation;

				case CSVExportLocationType.RegisterLocation:
					return CSVExportLocationTypeDto.RegisterLocation;

				// An undefined value throws rather than defaulting to one of the two locations.
				default:
					throw new InvalidCastException(
						"unknown type:" + cSVExportLocationType.GetType() + "." + cSVExportLocationType);
			}
		}

		/// <summary>
		/// Convert from dto to CSVExportLocationType.
		/// </summary>
		/// <param name="cSVExportLocationTypeDto">Instance of CSVExportLocationTypeDto.</param>
		/// <returns>Instance of CSVExportLocationType.</returns>
		public static CSVExportLocationType FromDto(this CSVExportLocationTypeDto cSVExportLocationTypeDto)
		{
			// Keep this switch in step with ToDto so a saved location always reads back unchanged.
			switch (cSVExportLocationTypeDto) {
				case CSVExportLocationTypeDto.ExportLocation:
					return CSVExportLocationType.ExportLocation;

				case CSVExportLocationTypeDto.RegisterLocation:
					return CSVExportLocationType.RegisterLocation;

				default:
					throw new InvalidCastException("unknown type:" +
						cSVExportLocationTypeDto.GetType() + "." + cSVExportLocationTypeDto);
			}
		}
	}
}
