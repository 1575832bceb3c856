using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.MessageBox;
using Window = System.Windows.Window;

using Excep = Autodesk.Revit.Exceptions;

namespace 快速弹夹MEP
{
    /// <summary>
    /// ColorWpf.xaml 的交互逻辑
    /// </summary>
    public partial class ColorWpf : Window
    {
        /// <summary>
        /// A modeless WPF window cannot call the Revit API directly; changes to the model have to
        /// be raised through this external event so they run on Revit's API thread.
        /// </summary>
        private ExternalEvent exevent;
        private IExternalEventHandler handler;
        /// <summary>
        /// Window handle that the mouse enter and leave handlers can use to pass focus between this
        /// dialog and the Revit main window.
        /// </summary>
        private IntPtr active;
        public ColorWpf()
        {
            InitializeComponent();
        }
        #region
        /// <summary>
        /// Handler raised by the external event. Revit calls Execute on its own thread, where API
        /// calls are allowed.
        /// </summary>
        public class EventHandler : IExternalEventHandler
        {
            public void Execute(UIApplication app)
            {
            }

            public string GetName()
            {
                // GetName supplies the label Revit uses for this handler in its transaction and
                // event records.
                return null;
            }
        }

        #endregion
        /// <summary>
        /// 按钮组件
        /// </summary>
        #region
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// 颜色设置项
        /// </summary>
        static byte r;
        static byte g, b;

        /// <summary>
        /// These option flags are static and so are shared by every ColorWpf instance; each starts
        /// true until a handler changes it.
        /// </summary>
        static bool IsSetColor = true;
        static bool IsPick = true;
        static bool IsCleanColor = true;
        static bool IsReac = true;
        private void SetColor_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void SetColor_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void Pick_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void Pick_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The static counter keeps its value between openings of the dialog.
        /// </summary>
        static int Trans = 0;
        private void Color1_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
