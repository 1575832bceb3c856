using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Framing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;

namespace 快速弹夹
{
    internal class Win32Helper
    {
        private nint active;

        #region 外部函数
        public delegate bool CallBack(nint hwnd, int l);

        [DllImport("user32.dll", EntryPoint = "EnumChildWindows")]
        public static extern bool EnumChildWindows(
            nint hwndParent, CallBack lpEnumFunc, nint lParam);

        [DllImport("user32.dll", EntryPoint = "GetWindowText", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(
           nint hWnd, StringBuilder lpText, int nCount);

        [DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetClassName(
            nint hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(
            nint hwnd, uint wMsg, int wParam, int lParam);

        [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
        public static extern nint GetActiveWindow();
        [DllImport("user32.dll", EntryPoint = "SetActiveWindow")]
        public static extern nint SetActiveWindow(nint hwnd);
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        #endregion

        // 模拟按下ESC  无参数
        public static void PressEsc()
        {
            keybd_event((byte)Keys.Escape, 0, 0, 0);
            keybd_event((byte)Keys.Escape, 0, 2, 0);
        }

        // 模拟按下回车  无参数
        public static void PressHKBG()
        {
            keybd_event((byte)Keys.Return, 0, 0, 0);
            keybd_event((byte)Keys.Return, 0, 2, 0);
        }

        // 模拟按下空格  无参数
        public static void PressTCBJ()
        {
            keybd_event((byte)Keys.Space, 0, 0, 0);
            keybd_event((byte)Keys.Space, 0, 2, 0);
        }

        //这个函数，用来在多项选择中，结束选择状态
        public static void CompleteMultiSelection()
        {
            CallBack callback = (hwnd, l) => true;
            EnumChildWindows(Process.GetCurrentProcess().MainWindowHandle,
                        callback, (nint)0);
            PressTCBJ();
            PressHKBG();
        }
    }

  
}
