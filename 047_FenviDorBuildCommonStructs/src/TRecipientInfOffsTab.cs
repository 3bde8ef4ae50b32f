/*
 * Offset table of TRecipientInf entries; the overrides give the type label and a factory for new
 * entries.
 */
namespace FenviDor.Build.Common.Structs
{
	internal class TRecipientInfOffsTab : ObjectOffsetTab<TRecipientInf>
	{
		protected override string GetTypeName()
		{
			return "->TRecipientInf";
		}

		protected override TRecipientInf CreateObject()
		{
			return new TRecipientInf();
		}
	}
}
