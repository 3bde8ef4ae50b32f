namespace FenviDor.Hmi.Data
{
    /// <summary>
    /// 账户信息模型
    /// </summary>
    public interface IAccountAndPasswordModel
    {
        /// <summary>
        /// 使用账户信息
        /// </summary>
        bool UseAccountAndPwd { get; }

        /// <summary>
        /// 用户名
        /// </summary>
        string UserName { get; }
        /// <summary>
        /// 登录密码
        /// </summary>
        string Password { get; }


    }
}
