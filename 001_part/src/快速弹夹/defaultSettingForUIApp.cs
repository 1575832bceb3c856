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

        public static void addValueTimes()
        {
            // 使用次数没有读取者，这里不记录
        }
    }
}
