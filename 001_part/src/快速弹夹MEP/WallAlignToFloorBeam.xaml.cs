/*
 * A modeless window whose button queues an ExternalEvent. When Revit handles that event, OnExecute
 * builds a WallAlignToFloorOrBeam, passes it the pick mode from the radio buttons, and calls
 * Execute on the active document. The run happens only while the shared list Car.ids is empty.
 * Moving the mouse out of the window activates the main window captured at construction, and
 * moving it back in reactivates this window.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 快速弹夹;

namespace 快速弹夹MEP
{
    /// <summary>
    /// WallAlignToFloorOrBeamWPF.xaml 的交互逻辑
    /// </summary>
    public partial class WallAlignToFloorOrBeamWPF : Window
    {
        public bool IsPick = false;
        IntPtr active = IntPtr.Zero;
        private ExecuteEventHandler _executeEventHandler;
        private ExternalEvent _externalEvent;
        public WallAlignToFloorOrBeamWPF()
        {
            InitializeComponent();
            active = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
        }

        private void WallAlignToFloorOrBeamWPF_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // IsPick starts false and is only updated when this handler fires, to match rb_pick at
            // that moment.
            if (rb_pick.IsChecked == true)
            {
                IsPick = true;
            }
            else
            {
                IsPick = false;
            }
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            Activate();
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            // 鼠标移出时激活Revit主窗口，便于直接选择
            快速弹夹.Win32Helper.SetActiveWindow(active);
        }

        /// <summary>
        /// The external event must exist before Button_Click raises it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _executeEventHandler = new ExecuteEventHandler(OnExecute);
            _externalEvent = ExternalEvent.Create(_executeEventHandler);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Raise only queues the request, so IsPick is read when Revit runs OnExecute, not at
            // click time.
            _externalEvent.Raise();
        }

        void OnExecute(UIApplication app)
        {

            // 直接使用全局参数
            List<int> Ids = Car.ids;

            // Example: if Car.ids holds any id, even just one, OnExecute returns without creating
            // or running anything.
            if (Ids.Count == 0)
            {
                WallAlignToFloorOrBeam wallalign = new WallAlignToFloorOrBeam();
                wallalign.isPick = IsPick;
                wallalign.Execute(app.ActiveUIDocument);
            }

        }
    }

    /// <summary>
    /// Opens WallAlignToFloorOrBeamWPF modeless; its external event does the work.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class WallAlignToFloorOrBeamCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Common.showModeless(new WallAlignToFloorOrBeamWPF());
            return Result.Succeeded;
        }
    }
}
