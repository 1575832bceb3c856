using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 快速弹夹;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBox = System.Windows.MessageBox;
using Window = System.Windows.Window;

namespace 快速弹夹MEP
{
    /// <summary>
    /// ViewRangeWpf.xaml 的交互逻辑
    /// </summary>
    public partial class ViewRangeWpf : Window
    {

        private IntPtr active;

        /// <summary>
        /// The handler has to exist before ExternalEvent.Create is called, which is why it is built
        /// first in the constructor.
        /// </summary>
        private ExecuteEventHandler _executeEventHandler;
        private ExternalEvent _externalEvent;
        /// <summary>
        /// The view range is copied when the dialog opens. Edits go into this object and are
        /// applied to the view by OnExecute through the external event.
        /// </summary>
        private PlanViewRange _pvr;
        public Boolean isLoad;
        private Document _doc;
        /// <summary>
        /// The plan's generating level. It is the reference for the offsets shown in the text
        /// boxes.
        /// </summary>
        private Level _activeLevel = null;
        private ViewPlan _view;
        public ViewRangeWpf(Document doc, ViewPlan view)
        {
            InitializeComponent();
            _doc = doc;
            _view = view;
            _activeLevel = view.GenLevel;
            _pvr = view.GetViewRange();
            // OnExecute runs inside the external event on Revit's API thread, so it is the only
            // place the view range may be written.
            _executeEventHandler = new ExecuteEventHandler(OnExecute);
            _externalEvent = ExternalEvent.Create(_executeEventHandler);
        }
        /// <summary>
        /// 设置视图显示范围，上范围界面，下范围界面
        /// </summary>
        #region
        private void mySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // 界面刷新时移动滑块不算编辑
            if (!isLoad)
                return;
            if (sender == myUpSlider)
                tb_top.Text = Math.Round(e.NewValue).ToString();
            else
                tb_buttom.Text = Math.Round(e.NewValue).ToString();
            tb_cut_LostFocus(sender, e);
        }

        private void tb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                tb_cut_LostFocus(sender, e);
            else if (e.Key == Key.Escape)
                Close();
        }
        #endregion
        #region 页面重载
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Level upperLevel = new ViewRangeCmd().getUpperLevel(_doc, _activeLevel);
            Level lowerLevel = new FilteredElementCollector(_doc).OfClass(typeof(Level)).Cast<Level>()
                .Where(l => l.Elevation < _activeLevel.Elevation - 1e-6)
                .OrderByDescending(l => l.Elevation).FirstOrDefault();
            // 各平面相对当前标高的高度（毫米），“上层标高”取上层标高，“下层标高”取下层标高
            double height(PlanViewPlane plane)
            {
                ElementId levelId = _pvr.GetLevelId(plane);
                Level level = (levelId == PlanViewRange.LevelAbove ? upperLevel : levelId == PlanViewRange.LevelBelow ? lowerLevel : _doc.GetElement(levelId) as Level) ?? _activeLevel;
                return Math.Round((level.Elevation + _pvr.GetOffset(plane) - _activeLevel.Elevation) * 304.8);
            }
            tb_top.Text = height(PlanViewPlane.TopClipPlane).ToString();
            tb_cut.Text = height(PlanViewPlane.CutPlane).ToString();
            tb_buttom.Text = height(PlanViewPlane.BottomClipPlane).ToString();
            tb_buttonRange.Text = height(PlanViewPlane.ViewDepthPlane).ToString();
            // 上层标高只作参照，显示层高
            tb_topRange.IsReadOnly = true;
            tb_topRange.Text = upperLevel == null ? "" : Math.Round((upperLevel.Elevation - _activeLevel.Elevation) * 304.8).ToString();
            tb_UplevelName.Text = upperLevel == null ? "无上层标高" : upperLevel.Name;
            tb_levelName.Text = _activeLevel.Name;
            resetLocation();
        }
        #endregion
        #region 自动调整层名称位置
        private void resetLevelLocation()
        {
            Canvas.SetTop(tb_levelName, Canvas.GetTop(rec_level1) + 5);
            Canvas.SetTop(tb_UplevelName, Canvas.GetTop(rec_Uplevel1) - 20);
            Canvas.SetTop(rec_Uplevel2, Canvas.GetTop(rec_Uplevel1) - 4);
            Canvas.SetTop(tb_topRange, Canvas.GetTop(rec_Uplevel1) - 10);
        }
        #endregion 

        #region 自动生成调整界面
        private void resetLocation()
        {
            double top, cut, buttom, depth, upper;
            if (!double.TryParse(tb_top.Text, out top) || !double.TryParse(tb_cut.Text, out cut)
                || !double.TryParse(tb_buttom.Text, out buttom) || !double.TryParse(tb_buttonRange.Text, out depth))
                return;
            if (!double.TryParse(tb_topRange.Text, out upper))
                upper = top;
            // 标高线在 240 处，上层标高或顶部在 20 处
            double scale = 220 / Math.Max(Math.Max(top, upper), 1);
            double y(double h) => Math.Max(0, Math.Min(340, 240 - h * scale));
            isLoad = false;
            myUpSlider.Minimum = cut;
            myUpSlider.Maximum = Math.Max(top, upper);
            myUpSlider.Value = top;
            myDownSlider.Minimum = depth;
            myDownSlider.Maximum = cut;
            myDownSlider.Value = buttom;
            isLoad = true;
            Canvas.SetTop(rec_blue, y(top));
            rec_blue.Height = Math.Max(0, y(buttom) - y(top));
            Canvas.SetTop(rec_cut, y(cut));
            Canvas.SetTop(tb_top, y(top));
            Canvas.SetTop(tblock_top, y(top));
            Canvas.SetTop(tb_cut, y(cut));
            Canvas.SetTop(tb_focus, y(cut));
            Canvas.SetTop(tb_buttom, y(buttom));
            Canvas.SetTop(tblock_buttom, y(buttom));
            Canvas.SetTop(tb_buttonRange, y(depth));
            Canvas.SetTop(rec_Uplevel1, y(upper));
            resetLevelLocation();
        }
        #endregion
        #region

        /// <summary>
        /// The slider, Enter in any box and leaving the cut box all come here: the boxes are
        /// written into _pvr against the active level (an unlimited plane stays) and OnExecute
        /// applies them.
        /// </summary>
        private void tb_cut_LostFocus(object sender, RoutedEventArgs e)
        {
            double top, cut, buttom, depth;
            if (!double.TryParse(tb_top.Text, out top) || !double.TryParse(tb_cut.Text, out cut)
                || !double.TryParse(tb_buttom.Text, out buttom) || !double.TryParse(tb_buttonRange.Text, out depth))
            {
                MessageBox.Show("请输入数字（毫米）");
                return;
            }
            // “无限制”的平面保持原样
            void setPlane(PlanViewPlane plane, double mm)
            {
                if (_pvr.GetLevelId(plane) == PlanViewRange.Unlimited)
                    return;
                _pvr.SetLevelId(plane, _activeLevel.Id);
                _pvr.SetOffset(plane, mm / 304.8);
            }
            setPlane(PlanViewPlane.TopClipPlane, top);
            setPlane(PlanViewPlane.CutPlane, cut);
            setPlane(PlanViewPlane.BottomClipPlane, buttom);
            setPlane(PlanViewPlane.ViewDepthPlane, depth);
            resetLocation();
            _externalEvent.Raise();
        }
        #endregion
        #region 外部事件指令：设置视图范围
        /// <summary>
        /// This runs only when the external event is raised, so changing the view inside it needs
        /// its own transaction.
        /// </summary>
        private void OnExecute(UIApplication app)
        {
            using (Transaction t = new Transaction(_doc, "设置视图范围"))
            {
                t.Start();
                try
                {
                    _view.SetViewRange(_pvr);
                    t.Commit();
                }
                catch (Exception ex)
                {
                    // 顶部须高于剖切面，剖切面高于底部，底部不低于视图深度
                    t.RollBack();
                    MessageBox.Show(ex.Message);
                }
            }
        }

        #endregion
    }
}
