/*
 * A modeless window that gathers options for connecting MEP curves and does the work in Revit's
 * API context through an ExternalEvent. Window_Loaded creates the event, Button_Click raises it,
 * and OnExecute later reads the radio buttons, builds a LinkMepCurve with isTee and isPickElem,
 * and runs its Execute on the active document. The shared list Car.ids decides whether it runs:
 * with one id, the element must be a RevitLinkInstance, and with any other count the run goes
 * ahead. Moving the mouse out of the window activates the main window captured at construction,
 * and moving it back in reactivates this window.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Revit.DB.Electrical;
using 快速弹夹;


namespace 快速弹夹MEP
{
    /// <summary>
    /// LinkMepCurveWpf.xaml 的交互逻辑
    /// </summary>
    public partial class LinkMepCurveWpf : Window
    {
        public bool isTee = false;//选择是两通还是三通
        public bool isPick = false;
        IntPtr active = IntPtr.Zero;
        private ExecuteEventHandler _executeEventHandler;
        private ExternalEvent _externalEvent;
        public LinkMepCurveWpf()
        {
            InitializeComponent();
            // The handle is taken once, here, so Window_MouseLeave can return activation to that
            // window later.
            active = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
        }
        private void LinkMepCurveWpf_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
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

        private void rb_two_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void rb_tee_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void rb_pick_Checked(object sender, RoutedEventArgs e)
        {
            // This handler and rb_rect_Checked both write isPick, so the last of the two to fire
            // decides its value.
            if (rb_pick.IsChecked == true)
            {
                isPick = true;
            }
            else
            {
                isPick = false;
            }
        }

        private void rb_rect_Checked(object sender, RoutedEventArgs e)
        {
            if (rb_rect.IsChecked == true)
            {
                isPick = false;
            }
            else
            {
                isPick = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _executeEventHandler = new ExecuteEventHandler(OnExecute);
            _externalEvent = ExternalEvent.Create(_executeEventHandler);

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Raise only queues the request, so the radio buttons are read when Revit runs
            // OnExecute, not at click time.
            _externalEvent.Raise();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Disposing releases the external event, and clearing the fields drops the handler
            // that holds OnExecute.
            _externalEvent?.Dispose();
            _externalEvent = null;
            _executeEventHandler = null;
        }

        void OnExecute(UIApplication app)
        {
            // The radio buttons are read again here because OnExecute runs later through the
            // external event, and rb_two_Checked and rb_tee_Checked store nothing.
            if (rb_two.IsChecked==true)
            {
                isTee = false;

            }
            else
            {
                isTee = true;
            }
            // This only sets isPick to true; when rb_pick is not checked, isPick keeps whatever
            // rb_pick_Checked or rb_rect_Checked last stored.
            if (rb_pick.IsChecked == true)
            {
                isPick = true;
            }


            // 直接使用全局参数
            List<int> Ids = Car.ids;
            // Example: if Car.ids holds one id and it resolves to a linked model instance,
            // LinkMepCurve runs; if that one id is a wall, nothing happens; with zero or two ids
            // it always runs.
            if (Ids.Count == 1)
            {
                // The stored integer is turned back into an ElementId to look the element up in
                // the active document.
                Element element=app.ActiveUIDocument.Document.GetElement(new ElementId(Ids[0]));
                if (element is RevitLinkInstance)
                {
                    LinkMepCurve linkMepCurve = new LinkMepCurve();
                    // The two-way or three-way choice is passed in as isTee.
                    linkMepCurve.isTee = isTee;
                    linkMepCurve.isPickElem = isPick;
                    linkMepCurve.Execute(app.ActiveUIDocument);
                }     
            }
            else
            {
                LinkMepCurve linkMepCurve = new LinkMepCurve();
                linkMepCurve.isTee = isTee;
                linkMepCurve.isPickElem = isPick;
                linkMepCurve.Execute(app.ActiveUIDocument);
            }
        }
    }

    /// <summary>
    /// Opens LinkMepCurveWpf modeless; its external event does the work.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class LinkMepCurveCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Common.showModeless(new LinkMepCurveWpf());
            return Result.Succeeded;
        }
    }
}
