namespace FenviDor.Components.Parts.SwitchChangePart
{
	using System.ComponentModel;
	using FenviDor.Hmi.Components.Parts.SwitchChangePart;

	/// <summary>
	/// Extensions of <see cref="SwitchChangeInfo"/>.
	/// </summary>
	public static class SwitchChangeInfoExtension
	{
		/// <summary>
		/// Gets the text model.
		/// </summary>
		/// <param name="switchChangeInfo">SwitchChangeInfo data model.</param>
		/// <returns></returns>
		public static IObservableSwitchChangeTextModel GetTextModel(
			this SwitchChangeInfo switchChangeInfo)
		{
			// The text model follows the switch type: Bit uses the bit settings and Word uses the
			// word settings. Any other value throws.
			switch (switchChangeInfo.SwitchChangeNormalInfo.SwitchChangeType)
			{
				case SwitchChangeType.Bit:
					return switchChangeInfo.SwitchChangeBitInfo;
				case SwitchChangeType.Word:
					return switchChangeInfo.SwitchChangeWordInfo;
				default:
					throw new InvalidEnumArgumentException(
						"switchChangeType", (int)switchChangeInfo.SwitchChangeNormalInfo.SwitchChangeType, typeof(SwitchChangeType));
			}
		}

		/// <summary>
		/// Determines whether is allow truncate.
		/// </summary>
		/// <param name="switchChangeInfo">SwitchChangeInfo data model.</param>
		/// <returns>
		/// 	<c>true</c> if [is allow truncate] [the specified switch change info]; otherwise, <c>false</c>.
		/// </returns>
		public static bool GetIsAllowTruncate(
			this SwitchChangeInfo switchChangeInfo)
		{
			// Follows the same Bit/Word split as GetTextModel, so the truncation flag always comes
			// from the active settings.
			switch (switchChangeInfo.SwitchChangeNormalInfo.SwitchChangeType)
			{
				case SwitchChangeType.Bit:
					return switchChangeInfo.SwitchChangeBitInfo.IsLableOverRun;
				case SwitchChangeType.Word:
					return switchChangeInfo.SwitchChangeWordInfo.IsLableOverRun;
				default:
					throw new InvalidEnumArgumentException(
						"switchChangeType", (int)switchChangeInfo.SwitchChangeNormalInfo.SwitchChangeType, typeof(SwitchChangeType));
			}
		}
	}
}
