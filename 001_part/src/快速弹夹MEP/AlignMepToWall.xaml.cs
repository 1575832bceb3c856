using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Data.SqlTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using Autodesk.Revit.DB.Electrical;
using 快速弹夹;

namespace 快速弹夹MEP
{
    /// <summary>
    /// AlignMepToWallWpf.xaml 的交互逻辑
    /// </summary>
    public partial class AlignMepToWallWpf : Window
    {
        public bool isCenter = false;//false:按边线对齐 true:按中线对齐

        bool isLink = false;//false:本项目  true:链接项目
        IntPtr active = IntPtr.Zero;
        private ExecuteEventHandler _executeEventHandler;
        private ExternalEvent _externalEvent;
        public AlignMepToWallWpf()
        {
            InitializeComponent();
            active = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
        }
        private void AlignMepToWallWpf_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Button_Click depends on this, because the external event must exist before the first
        /// Raise.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _executeEventHandler = new ExecuteEventHandler(OnExecute);
            _externalEvent = ExternalEvent.Create(_executeEventHandler);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            
            // Raise only queues the request. OnExecute runs later in Revit's API context, so
            // isCenter is read at that point, not at click time.
            _externalEvent.Raise();
  
        }



        /// <summary>
        /// rb_center wires both Checked and Unchecked here, so isCenter follows it both ways.
        /// rb_side needs no handler because the two share a group.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (rb_center.IsChecked == true)
            {
                isCenter = true;
            }
            else
            {
                isCenter= false;
            }
        }

        private void RadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (rb_center.IsChecked == true)
            {
                isCenter = true;
            }
            else
            {
                isCenter = false;
            }
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            // 鼠标移出时激活Revit主窗口，便于直接选择
            快速弹夹.Win32Helper.SetActiveWindow(active);
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            Activate();
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void RadioButton_Unchecked_1(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// cb_1 and cb_linkWall share these: the distance box is open only while cb_1 is checked,
        /// and isLink follows cb_linkWall.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            tb_length.IsEnabled = cb_1.IsChecked == true;
            isLink = cb_linkWall.IsChecked == true;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            tb_length.IsEnabled = cb_1.IsChecked == true;
            isLink = cb_linkWall.IsChecked == true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            _externalEvent?.Dispose();
            _externalEvent = null;
            _executeEventHandler = null;
        }

        void OnExecute(UIApplication app)
        {
            // A new Alighn_A1 is made for each run. The distance is typed in mm; without cb_1, or
            // with text that is not a number, it is 0.
            Alighn_A1 alighn_A1 = new Alighn_A1();
            alighn_A1.isCenter = isCenter;
            alighn_A1.isLink = isLink;
            alighn_A1.distance = cb_1.IsChecked == true && double.TryParse(tb_length.Text, out double mm) ? mm / 304.8 : 0;
            alighn_A1.Execute(app.ActiveUIDocument);
        }
    }

    /// <summary>
    /// Opens AlignMepToWallWpf modeless; its external event does the work.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class AlignMepToWall : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Common.showModeless(new AlignMepToWallWpf());
            return Result.Succeeded;
        }
    }
}
