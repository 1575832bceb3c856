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
        /// 各功能的使用次数，按功能名称
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, int> ValueTimes = new System.Collections.Generic.Dictionary<string, int>();

        /// <summary>
        /// Counts one more use of OpreateName.
        /// </summary>
        public static void addValueTimes()
        {
            ValueTimes.TryGetValue(OpreateName, out int times);
            ValueTimes[OpreateName] = times + 1;
        }
    }
}
