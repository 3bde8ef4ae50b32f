/*
 * A serializable CSLA child list of TextShiftDescriptor items, built through the data portal's
 * child creation.
 */
using System;
using Csla;
using FenviDor.Model;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
	[Serializable]
	public class TextShiftDescriptorCollection: ModelListBase<TextShiftDescriptorCollection,TextShiftDescriptor>
	{
		private TextShiftDescriptorCollection()
		{
			// Flags the list as a child so CSLA persists it through its parent rather than on its
			// own.
			MarkAsChild();
		}

		public static TextShiftDescriptorCollection CreateAsChild()
		{
			return DataPortal.CreateChild<TextShiftDescriptorCollection>();
		}
	}
}
