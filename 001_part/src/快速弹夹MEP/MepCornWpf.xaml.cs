/*
 * Shows a modeless window that collects an angle, a height difference and a single or multiple
 * pick mode, then adjusts elbows through a Revit external event. Loaded creates the event, OK
 * raises it, and OnExecute runs later in Revit's API context, where it reads the controls again.
 * OnExecute fills the shared static ModelessForm_Main.passList with picked ids, sets
 * ModelessForm_Main.angle, and hands both to MepCurveCorn_Single.getStart. Closed disposes the
 * event, and mouse enter or leave moves activation between this window and the process main
 * window.
 */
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
            // The handle is captured once, at construction, so MouseLeave always hands activation
            // back to that same window.
            active = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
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
            // 鼠标移出时激活Revit主窗口，便于直接选择
            快速弹夹.Win32Helper.SetActiveWindow(active);
        }
        /// <summary>
        /// The first checked button wins, tested in the order 30, 45, 60, 90; with none checked the
        /// result is 0.
        /// </summary>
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
            Activate();
        }
        //确定：交给外部事件
        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            _externalEvent?.Raise();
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

        /// <summary>
        /// 外部事件：选择弯头，按所选角度调整（单个时选一个弯头，否则选多个成对调整）
        /// </summary>
        private void OnExecute(UIApplication app)
        {
            UIDocument uidoc = app.ActiveUIDocument;
            Document doc = uidoc.Document;
            isSingle = rb_single.IsChecked == true;
            // isDouble is never set on its own: it is always the opposite of isSingle from this
            // run.
            isDouble = !isSingle;
            strAngel = getAngel().ToString();
            // Empty or non-numeric text gives a height difference of 0.
            double.TryParse(TextboxHight.Text, out dGaocha);
            // The angle is read from the buttons at run time, not from strAngel, so a 0 from an
            // unchecked group is passed on as is.
            ModelessForm_Main.angle = getAngel();
            try
            {
                // Cleared before picking so ids from an earlier run are not adjusted twice.
                ModelessForm_Main.passList.Clear();
                if (isSingle)
                {
                    ModelessForm_Main.passList.Add(uidoc.Selection.PickObject(ObjectType.Element, "请选择弯头").ElementId);
                }
                else
                {
                    // In multiple mode getStart pairs the ids by position, so pick order decides
                    // which elbow of each pair goes through which branch.
                    foreach (Reference r in uidoc.Selection.PickObjects(ObjectType.Element, "请选择弯头"))
                    {
                        ModelessForm_Main.passList.Add(r.ElementId);
                    }
                }
                // As in MepCurveCorn_Single.Execute, all inner transactions become one undo step,
                // and an exception rolls them all back.
                using (TransactionGroup tg = new TransactionGroup(doc, "调整单个弯头"))
                {
                    tg.Start();
                    // dGaocha goes into getStart's angleH parameter.
                    new MepCurveCorn_Single().getStart(doc, uidoc, ModelessForm_Main.angle, dGaocha);
                    tg.Assimilate();
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Common.alert("失败：" + ex.Message);
            }
            finally
            {
                // Runs on success, cancel and error alike, so the next run starts with an empty
                // list.
                ModelessForm_Main.passList.Clear();
            }
        }
    }

    /// <summary>
    /// Opens MepCornWpf modeless; its external event does the work.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class MepCorn : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Succeeded is returned as soon as the window is shown; the model only changes later,
            // when OK raises the event.
            Common.showModeless(new MepCornWpf());
            return Result.Succeeded;
        }
    }
}
