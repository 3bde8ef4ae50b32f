namespace FenviDor.GraphicsDesigner.MultiCopy
{
    #region Type definition

    /// <summary>
    /// Chooses how copy count, spacing and mouse position drive multiple copies.
    /// </summary>
    public enum CopyType
	{
		/// <summary>
		/// 按份数和增量复制
		/// </summary>
		CopyNumAndInner,
		/// <summary>
		/// 按照鼠标位置和份数复制
		/// </summary>
		MouseCopyNum,
		/// <summary>
		/// 按照鼠标位置和增量复制
		/// </summary>
		MouseCopyInner
	}

    #endregion
}
