/*
 * Pairs each edit action, such as cut, multi-copy, paste and select-all, with a Can method that
 * reports whether it is available.
 */
namespace EditCommands {
	internal interface IEditCommands
	{
		void Cut();
		bool CanCut();
		void Copy();
		bool CanCopy();
		void MultiCopy();
		bool CanMultiCopy();
		void Paste();
		bool CanPaste();
		void Delete();
		bool CanDelete();
		void SelectAll();
		bool CanSelectAll();
		void UnSelectAll();
		bool CanUnSelectAll();
		void ControlSetting();
		bool CanControlSetting();
	}
}
