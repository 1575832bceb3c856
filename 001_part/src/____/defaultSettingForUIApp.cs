namespace 快速弹夹
{
    /// <summary>
    /// 插件界面的共用设置
    /// </summary>
    public static class defaultSettingForUIApp
    {
        /// <summary>
        /// 关闭进度条
        /// </summary>
        public static void CanceProcessBar()
        {
        }
    }

    /// <summary>
    /// 记录各功能的使用次数
    /// </summary>
    public static class NewUIForRecodingAppPerformance
    {
        /// <summary>
        /// Whether usage is recorded.
        /// </summary>
        public static bool CanInput = true;

        /// <summary>
        /// The name of the operation in use, set around each addValueTimes call.
        /// </summary>
        public static string OpreateName;

        /// <summary>
        /// Called once for each use of OpreateName; nothing is recorded.
        /// </summary>
        public static void addValueTimes()
        {
        }
    }
}
