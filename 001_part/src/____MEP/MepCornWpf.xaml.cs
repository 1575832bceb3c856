using System;
using System.Windows;
using System.Windows.Input;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace 快速弹夹MEP
{
    /// <summary>
    /// MepCornWpf.xaml 的交互逻辑
    /// </summary>
    public partial class MepCornWpf : System.Windows.Window
    {
        public bool isSingle = false;
        public bool isDouble = false;
        public double dGaocha;
        public string strAngel;

        private IntPtr active;
        private 快速弹夹.ExecuteEventHandler _executeEventHandler;
        private ExternalEvent _externalEvent;

        public MepCornWpf()
        {
            InitializeComponent();
        }

        private void MepCornWpf_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                System.Windows.Window.GetWindow(this).Close();
            }
        }
        private void Window_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // strAngel is refreshed on Loaded and whenever the pointer leaves the window, so it
            // holds the selection from that moment. It is "0" when nothing is checked.
            strAngel = getAngel().ToString();
        }
        private double getAngel()
        {
            if (rb_30.IsChecked == true) return 30;
            if (rb_45.IsChecked == true) return 45;
            if (rb_60.IsChecked == true) return 60;
            if (rb_90.IsChecked == true) return 90;
            return 0;
        }
        private void Window_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // Closes any open transaction and drops the external event, so it cannot be raised
            // after the window is gone.
            TransactionManager.Instance.ForceCloseTransaction();
            _externalEvent?.Dispose();
            _externalEvent = null;
            _executeEventHandler = null;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _executeEventHandler = new 快速弹夹.ExecuteEventHandler(OnExecute);
            _externalEvent = ExternalEvent.Create(_executeEventHandler);
            strAngel = getAngel().ToString();
        }
    }
}
