using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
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
        /// applied to the view by bo through the external event.
        /// </summary>
        private PlanViewRange _pvr;
        public Boolean isLoad;
        private Document _doc;
        /// <summary>
        /// The plan's generating level. It is the reference for the offsets shown in the text
        /// boxes.
        /// </summary>
        private Level _activeLevel = null;
        public ViewRangeWpf(Document doc, ViewPlan view)
        {
            InitializeComponent();
            _doc = doc;
            _activeLevel = view.GenLevel;
            _pvr = view.GetViewRange();
            // bo runs inside the external event on Revit's API thread, so it is the only place the
            // view range may be written.
            _executeEventHandler = new ExecuteEventHandler(bo);
            _externalEvent = ExternalEvent.Create(_executeEventHandler);
        }
        /// <summary>
        /// 设置视图显示范围，上范围界面，下范围界面
        /// </summary>
        #region
        private void mySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void tb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        #endregion
        #region 页面重载
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        #region 自动调整层名称位置
        private void resetLevelLocation()
        {
        }
        #endregion 

        #region 自动生成调整界面
        private void resetLocation()
        {
        }
        #endregion
        #region

        private void tb_cut_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        #region 外部事件指令：设置视图范围
        /// <summary>
        /// This runs only when the external event is raised, so changing the view inside it needs
        /// its own transaction.
        /// </summary>
        private void bo(UIApplication app)
        {
        }

        #endregion
    }
}
