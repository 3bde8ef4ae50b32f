/*
 * Offset table of WordLedItm entries; the overrides supply the displayed type label and a factory
 * for new WordLedItm objects.
 */
namespace FenviDor.Build.Common.Structs
{
	internal class TCmpWordLedItemOffsTab : ObjectOffsetTab<WordLedItm>
	{
		protected override string GetTypeName()
		{
			return "->WordLedItm";
		}

		protected override WordLedItm CreateObject()
		{
			return new WordLedItm();
		}
	}
}
