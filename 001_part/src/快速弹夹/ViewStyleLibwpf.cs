/*
 * A modeless window that applies a view style to Revit's active view. Clicking a tree item stores
 * its header text in selectStyle. The apply button raises an ExternalEvent, and Revit then runs
 * ApplyStyle through ExecuteEventHandler in a context where the model can be changed. ApplyStyle
 * reads selectStyle at that moment and makes one transaction on the active view.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Windows;
using System.Windows.Interop;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI.Selection;
using QRCoder;
using View = Autodesk.Revit.DB.View;

namespace 快速弹夹
{
    /// <summary>
    /// ViewStyleLibwpf.xaml 的交互逻辑
    /// </summary>
    public partial class ViewStyleLibwpf : Window
    {

        private ExecuteEventHandler _executeEventHandler;//定义protected也可以使用一个处理器，但用父类接收
        private ExternalEvent _externalEvent;
        private string selectStyle;
        public ViewStyleLibwpf()
        {
            InitializeComponent();
            // The handler and event are created in the constructor, which ViewStyleLib.Execute
            // calls while Revit is running that command.
            _executeEventHandler = new ExecuteEventHandler(ApplyStyle);
            _externalEvent = ExternalEvent.Create(_executeEventHandler);
        }
        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            // Any item whose Header is not a string leaves selectStyle null, and the button then
            // refuses to apply a style.
            selectStyle = (e.OriginalSource as System.Windows.Controls.TreeViewItem)?.Header as string;
        }
        #region 外部事件函数
        private void ApplyStyle(UIApplication app)
        {
            Document doc = app.ActiveUIDocument.Document;
            View view = doc.ActiveView;
            using (Transaction t = new Transaction(doc, "应用视图样式"))
            {
                // The exact name "默认样式" is checked first, then the substrings 写实 and 科普. For
                // example, "白底-写实-1" uses Realy. Any other name commits an empty transaction.
                t.Start();
                // 样式名称：默认样式、白底-写实-*、白底-科普-*
                if (selectStyle == "默认样式")
                    ViewStyleLib.SetViewStyle_reset(doc, view);
                else if (selectStyle.Contains("写实"))
                    ViewStyleLib.SetViewStyle_Realy(doc, view);
                else if (selectStyle.Contains("科普"))
                    ViewStyleLib.SetViewStyle_Technology(doc, view);
                t.Commit();
            }
        }
        #endregion

        #region 应用样式
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (selectStyle == null)
            {
                MessageBox.Show("请先在左侧选择样式");
                return;
            }
            // Raise only queues the request. ApplyStyle runs later, when Revit is idle, so a
            // selection made before then is the style that gets applied.
            _externalEvent.Raise();
        }

        #endregion

        #region 编辑样板
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }
        #endregion

    }

}
