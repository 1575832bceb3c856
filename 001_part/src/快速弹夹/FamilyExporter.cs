/*
 * A Revit external command that opens the FeatureWpf.FamilyExporter window as a modal dialog for
 * the active document, and only when the active view is 3D. In any other view it shows a message
 * and returns Cancelled without opening anything.
 */
namespace 快速弹夹
{
    using System.Windows.Forms;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    /// <summary>
    /// 启动获取选中对象的族信息的窗口的模块。
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    internal class FamilyExporter : IExternalCommand
    {
        /// <summary>
        /// 整个模块的入口点。
        /// </summary>
        /// <param name="commandData">Command 数据: 关联应用程序程序、窗口、文档和联合转换与 Revit 进行沟通的单一数据。</param>
        /// <param name="message">如果要通知任意关于由于某种原因运行不成功而致使命令的执行的消息。</param>
        /// <param name="elements">如果生成故障，就要求应用程序高亮显示元素。</param>
        /// <returns>成功或失败。</returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication revitapp = commandData.Application;
            UIDocument uidoc = revitapp.ActiveUIDocument;
            Document revitdoc = uidoc.Document;

            if (revitdoc.ActiveView is View3D)
            {
                // 启动隐藏构件信息获取窗口
                FeatureWpf.FamilyExporter displayWindow = new FeatureWpf.FamilyExporter(revitdoc);
                var handle = new System.Windows.Interop.WindowInteropHelper(displayWindow);
                // Making Revit's main window the owner keeps the dialog above Revit; ShowDialog
                // blocks until the window closes, and Succeeded is returned afterwards regardless
                // of what the user did.
                handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                displayWindow.ShowDialog();
            }
            else
            {
                MessageBox.Show("为导出模型构件数据，请在三维视图下操作!");
                return Result.Cancelled;
            }

            return Result.Succeeded;
        }
    }
}
