namespace PasteOperations
{
    /// <summary>
    /// 粘贴处理操作基类
    /// </summary>
    abstract class OperationBase
    {
        /// <summary>
        /// 执行粘贴方法
        /// </summary>
        protected abstract void Execute();

        /// <summary>
        /// 开始粘贴图形元素属性
        /// </summary>
        public void Run()
        {
            // Run is the single public entry point, so every paste step is started the same way
            // through Execute.
            this.Execute();
        }
    }
}
