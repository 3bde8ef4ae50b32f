/*
 * Plain mutable holder pairing a name string with an integer count; it has no logic.
 */
namespace FenviDor.GraphicsDesigner.Operations
{
	public class MultiCloneTag
	{
		public MultiCloneTag()
		{
		}

        //自动克隆的关联名称头；
        public string TagNameR;

        /// <summary>
        /// 自动克隆第几个标记了、m_tag3
        /// </summary>
        public int TagNameCount;
	}
}
