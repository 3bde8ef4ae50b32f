namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum ActionType
    {
		/// <summary>
		/// 插入操作
		/// </summary>
        ADD,
        /// <summary>
        /// 删除操作
        /// </summary>
        DEL,
        /// <summary>
        /// 选择操作
        /// </summary>
        SELECT,
        /// <summary>
		/// 分步骤插入操作
		/// </summary>
        STEP
    }

	/// <summary>
	/// 设备组态配置步骤
	/// </summary>
	public enum ConfigStepEnum
	{
		/// <summary>
		/// 第一步，设备选择
		/// </summary>
		Step1 = 1,
		/// <summary>
		/// 第二步，协议选择
		/// </summary>
		Step2 = 2,
		/// <summary>
		/// 第三步，变量配置
		/// </summary>
		Step3 = 3,
		/// <summary>
		/// 第四步，关联视图
		/// </summary>
		Step4 = 4,
    }
}
