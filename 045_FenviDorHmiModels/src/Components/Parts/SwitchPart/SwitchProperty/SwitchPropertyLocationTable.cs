/*
 * Provides the location frames that make up paths into a switch property: named identity frames
 * for the checkbox, the action list and each action kind, plus index frames for list positions.
 * Every property builds a new frame on each read.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty
{
	public class SwitchPropertyLocationTable
	{
		[NotNull]
		public static IdentityLocationFrame SwitchCheckBox { get { return new IdentityLocationFrame("SwitchCheckBox"); } }
		[NotNull]
		public static IndexLocationFrame GetIndexLocationFrame(int index)
		{
			return new IndexLocationFrame(index);
		}
		[NotNull]
		public static IdentityLocationFrame ActionList { get { return new IdentityLocationFrame("ActionList"); } }

		/// <summary>
		/// These names are the action kinds that SwitchPropertyLocationManager compares against the
		/// third frame it reads from a path.
		/// </summary>
		public static class ActionListLocationTable
		{
			[NotNull]
			public static IdentityLocationFrame Bit { get { return new IdentityLocationFrame("Bit"); } }
			[NotNull]
			public static IdentityLocationFrame Word { get { return new IdentityLocationFrame("Word"); } }
			[NotNull]
			public static IdentityLocationFrame Window { get { return new IdentityLocationFrame("Window"); } }
			[NotNull]
			public static IdentityLocationFrame Key { get { return new IdentityLocationFrame("Key"); } }
			[NotNull]
			public static IdentityLocationFrame DataTransfer { get { return new IdentityLocationFrame("DataTransfer"); } }
			[NotNull]
			public static IdentityLocationFrame FormulaTransfer { get { return new IdentityLocationFrame("FormulaTransfer"); } }
		}



	}
}
