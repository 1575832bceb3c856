using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace 快速弹夹
{
    /// <summary>
    /// 插件界面的共用设置
    /// </summary>
    public static class defaultSettingForUIApp
    {
        /// <summary>
        /// The progress window that a long operation shows, or null when none is open.
        /// </summary>
        public static ProgressBarWPF processBar;

        /// <summary>
        /// 关闭进度条：closes the progress window if one is open and forgets it.
        /// </summary>
        public static void CanceProcessBar()
        {
            if (processBar != null)
            {
                processBar.Close();
                processBar = null;
            }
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
        /// The name of the operation that addValueTimes counts.
        /// </summary>
        public static string OpreateName;

        /// <summary>
        /// The file the counts are written to, one "name=count" line per operation.
        /// </summary>
        private static string timesFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "快速弹夹", "使用次数.txt");

        /// <summary>
        /// Adds one use of OpreateName to the counts kept in the file. Without a name nothing
        /// is counted. A failure to write carries up to the caller.
        /// </summary>
        public static void addValueTimes()
        {
            if (string.IsNullOrEmpty(OpreateName))
            {
                return;
            }
            Dictionary<string, int> times = new Dictionary<string, int>();
            if (File.Exists(timesFile))
            {
                foreach (string line in File.ReadAllLines(timesFile))
                {
                    int split = line.LastIndexOf('=');
                    int saved;
                    if (split > 0 && int.TryParse(line.Substring(split + 1), out saved))
                    {
                        times[line.Substring(0, split)] = saved;
                    }
                }
            }
            int count;
            times.TryGetValue(OpreateName, out count);
            times[OpreateName] = count + 1;

            Directory.CreateDirectory(Path.GetDirectoryName(timesFile));
            File.WriteAllLines(timesFile, times.Select(x => x.Key + "=" + x.Value));
        }
    }
}
