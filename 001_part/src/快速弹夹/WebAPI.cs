using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows.Forms;

using 快速弹夹;

namespace 快速弹夹
{
    public static class WebAPI
    {
        public static string ip = "203.0.113.10";
        public static int port = 1433;
        private static Socket socketSend;
        public static bool bhasInterNet = true;

        private static readonly Dictionary<string, string> _UserLisenceData = new Dictionary<string, string>()
        {
            {"天牛_公司","示例公司" },
            {"天牛_联网认证码","<AUTH_CODE>" },
            {"天牛_用户账号","<USER_ACCOUNT>" },
            {"天牛_序列号","<SERIAL_NUMBER>" },
            {"天牛_产品名称","插件快捷操作助手2022T" },
            {"天牛_授权方式","序列号授权" },
            {"天牛_开始日期","中国标准时间 2024/7/15 18:39:28" },
            {"天牛_结束日期","中国标准时间 2025/7/15 0:00:00" },
            {"天牛_联网次数","0" },
            {"天牛_联网次数限制","9999" },
            {"天牛_电脑码","<MACHINE_CODE>" },
            {"天牛_MAC","<MAC_ADDRESS>" },
            {"天牛_激活日期","2024/7/15" },
            {"天牛_授权版本","2022" },
            {"天牛_授权数量","单机限制" },
            {"天牛_延期码","<EXTENSION_CODE>"}
        };

        public static void SendMessage(string methordName)
        {
           
        }

        private static void Send(string str, int count)
        {
        }

        private static void Received()
        {
        }

        public static bool hasLicense(string MethordName = "通用")
        {
            bool result = true;

            return result;
        }

        public static bool hasInterNet()
        {
            return true;
        }



        public static void SendCheckLisence(string str)
        {

        }

        public static byte[] GetFileStream(string str)
        {
            return null;

        }


        public static void applyLisence(string str)
        {

        }



        public static string getVersionNo()
        {
            return null;
        }

        public static bool getPostMsg()
        {
            return true;
        }

        /// <summary>
        /// The licence's end date, for example "中国标准时间 2025/7/15 0:00:00".
        /// </summary>
        public static string getEndDate()
        {
            return GetValue("天牛_结束日期");
        }
        /// <summary>
        /// One item of the licence data; null when it has no such item.
        /// </summary>
        public static string GetValue(string key)
        {
            string value;
            return _UserLisenceData.TryGetValue(key, out value) ? value : null;
        }

    }


}
