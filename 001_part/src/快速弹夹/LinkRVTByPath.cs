/*
 * A Revit external command that hands the UIApplication to the FeatureWpf.LinkRVTByPath window and
 * shows it modally; no view or document checks are made first.
 */
namespace 快速弹夹
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    /// <summary>
    /// 启动链接操作模块，通过指定的文件夹位置，批量链接文件夹下所有的rvt文件，已经存在则重载
    /// </summary>

    [Transaction(TransactionMode.Manual)]
    internal class LinkRVTByPath : IExternalCommand
    {
        /// <summary>
        /// 整个模块的入口点。
        /// </summary>
        /// <param name="commandData">命令数据: 关联应用程序程序、窗口、文档和联合转换与 Revit 进行沟通的单一数据。</param>
        /// <param name="message">如果要通知任意关于由于某种原因运行不成功而致使 Revit 命令的执行的消息。</param>
        /// <param name="elements">如果生成 <para>失败，</para>就要求应用程序高亮显示元素。</param>
        /// <returns>成功或失败。</returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            FeatureWpf.LinkRVTByPath linkWindow = new FeatureWpf.LinkRVTByPath(commandData.Application);
            var handle = new System.Windows.Interop.WindowInteropHelper(linkWindow);
            // Process.MainWindowHandle is Revit's main window here, so setting it as the Win32
            // owner keeps the dialog above Revit; Succeeded is returned once ShowDialog ends.
            handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            linkWindow.ShowDialog();

            return Result.Succeeded;
        }
    }
}
