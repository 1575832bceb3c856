/*
 * Modeless window that marks pipes and conduits with their distance to a floor. Radio buttons set
 * intDir (0 top, 1 center, 2 bottom), intDirction (0 upper floor, 1 lower floor, 2 otherwise) and
 * intSetting (0 mm, 1 cm). Window_Loaded shows the stored values and creates the external event.
 * The pick button or Enter raises the event, and OnExecute then runs in Revit, selects curves in a
 * 3D view, and passes each one with tb_paramName.Text to cmdMepUnderFloorDistance.Start inside one
 * transaction. The MepUnderFloorDistance command only opens the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace 快速弹夹MEP
{
    /// <summary>
    /// MepUnderFloorDistanceWPF.xaml 的交互逻辑
    /// </summary>
    public partial class MepUnderFloorDistanceWPF : System.Windows.Window
    {
        public bool IsPick = false;
        private IntPtr active;
        private 快速弹夹.ExecuteEventHandler _executeEventHandler;
        private ExternalEvent _externalEvent;
        public double intDir = 0;
        public double intDirction = 1;
        public double intSetting = 0;

        public MepUnderFloorDistanceWPF()
        {
            InitializeComponent();
            // Revit's main window handle is kept so MouseLeave can activate it again.
            active = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
        }

        private void MepUnderFloorDistanceWPF_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Enter and Escape call the click handlers directly, with null arguments.
                rb_pick_Click(null, null);
            }
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                rb_close_Click(null, null);
            }
        }
        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            // Entering activates this window so it takes keyboard input.
            Activate();
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            // 鼠标移出时激活Revit主窗口，便于直接选择
            快速弹夹.Win32Helper.SetActiveWindow(active);
        }

        /// <summary>
        /// RadioButton 点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rb_Click(object sender, RoutedEventArgs e)
        {
            // All three values are rebuilt from every group on any radio click. With neither floor
            // button checked, for example with rb_notChange, intDirction becomes 2.
            if (rb_top.IsChecked.Value)
            {
                intDir = 0;
            }
            else if (rb_center.IsChecked.Value)
            {
                intDir = 1;
            }
            else if (rb_buttom.IsChecked.Value)
            {
                intDir = 2;
            }
            if (rb_UpperFloor.IsChecked.Value)
            {
                intDirction = 0;
            }
            else if (rb_LowerFloor.IsChecked.Value)
            {
                intDirction = 1;
            }
            else
            {
                intDirction = 2;
            }
            if (rb_mm.IsChecked.Value)
            {
                intSetting = 0;
            }
            else
            {
                intSetting = 1;
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Each stored value checks its button; a value outside the listed ones leaves the XAML
            // default.
            if (intDir == 0) rb_top.IsChecked = true;
            if (intDir == 1) rb_center.IsChecked = true;
            if (intDir == 2) rb_buttom.IsChecked = true;
            if (intDirction == 0) rb_UpperFloor.IsChecked = true;
            if (intDirction == 1) rb_LowerFloor.IsChecked = true;
            if (intDirction == 2) rb_notChange.IsChecked = true;
            if (intSetting == 0) rb_mm.IsChecked = true;
            if (intSetting == 1) rb_cm.IsChecked = true;

            _executeEventHandler = new 快速弹夹.ExecuteEventHandler(OnExecute);
            _externalEvent = ExternalEvent.Create(_executeEventHandler);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            TransactionManager.Instance.ForceCloseTransaction();
            _externalEvent?.Dispose();
            _externalEvent = null;
            _executeEventHandler = null;
        }

        /// <summary>
        /// 选择线管：交给外部事件
        /// </summary>
        private void rb_pick_Click(object sender, RoutedEventArgs e)
        {
            _externalEvent?.Raise();
        }

        private void rb_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 外部事件：在三维视图中点选（IsPick）或框选线管，按顶部/中心/底部、上层/下层楼板、mm/cm 标注
        /// 到楼板的距离
        /// </summary>
        private void OnExecute(UIApplication app)
        {
            UIDocument uidoc = app.ActiveUIDocument;
            Document doc = uidoc.Document;
            // Only a View3D active view is accepted, and it is passed on as view.
            if (!(doc.ActiveView is View3D view))
            {
                TaskDialog.Show("提示", "只能在三维视图下才能使用！");
                return;
            }
            try
            {
                var meps = new System.Collections.Generic.List<MEPCurve>();
                if (IsPick)
                {
                    meps.Add(doc.GetElement(uidoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new 快速弹夹.MepCurveSelectFilter_quick(), "请选择线管")) as MEPCurve);
                }
                else
                {
                    foreach (Element elem in uidoc.Selection.PickElementsByRectangle(new 快速弹夹.MepCurveSelectFilter_quick(), "请框选线管"))
                    {
                        // as MEPCurve may yield null; the loop below skips those entries.
                        meps.Add(elem as MEPCurve);
                    }
                }
                // The transaction is held by TransactionManager: committed when all are marked, and
                // rolled back in finally when an error stopped the run.
                TransactionManager.Instance.EnsureInTransaction(doc, "MEP尺寸标记");
                foreach (MEPCurve mep in meps)
                {
                    if (mep == null) continue;
                    快速弹夹.cmdMepUnderFloorDistance.Start(doc, mep, view, tb_paramName.Text, intDir, intDirction, intSetting);
                }
                TransactionManager.Instance.TransactionTaskDone();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            finally
            {
                TransactionManager.Instance.ForceCloseTransaction();
            }
        }
    }

    /// <summary>
    /// Opens MepUnderFloorDistanceWPF modeless; its external event does the work.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class MepUnderFloorDistance : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Common.showModeless(new MepUnderFloorDistanceWPF());
            return Result.Succeeded;
        }
    }
}
