/*
 * Mutable data holder for one text replacement: a description, a language number and name, and two
 * candidate lists. The constructor creates both lists empty, so they start non-null.
 */
using System.Collections.Generic;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.Operations
{
	public class MultiCloneText
	{
		public MultiCloneText()
		{
            TextContentArray = new List<TextContentInfo>();
            TextStateArray = new List<TextStateInfo>();
		}

        //要替换的组件的批量设置的文本信息；
		public string ComponentDescription;

        //当前为哪一个语言的文本替换；
		public int LanguageNo;
        public string LanguageName;

        //待选择的要替换的文本内容；
        public List<TextContentInfo> TextContentArray;

        //待选择的要替换的文本状态内容；
        public List<TextStateInfo> TextStateArray;
	}
}
