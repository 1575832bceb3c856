/*
 * Runs only when the active view is a plan. It opens a modeless ViewRangeWpf, owned by Revit's
 * main window, and passes it the document and that plan, so any view-range editing happens in that
 * window. getUpperLevel finds the next level above a given one.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;

namespace 快速弹夹
{
    /// <summary>
    /// Callback for creating an automatic viewRange.
    /// </summary>
    [Transaction(TransactionMode.Manual)]//Transaction标注不可少，否则不能改模型
    class ViewRangeCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            // 只能在平面视图中调整视图范围
            if (!(doc.ActiveView is ViewPlan plan))
            {
                TaskDialog.Show("提示", "请在平面视图中使用该功能");
                // Returning Cancelled for a non-plan view means the window is never created.
                return Result.Cancelled;
            }
            快速弹夹MEP.ViewRangeWpf viewRangeWindow = new 快速弹夹MEP.ViewRangeWpf(doc, plan);
            var handle = new System.Windows.Interop.WindowInteropHelper(viewRangeWindow);
            handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            viewRangeWindow.Show();
            return Result.Succeeded;
        }

        /// <summary>
        /// 获取当前标高上一层的标高
        /// </summary>
        /// <param name="doc">当前项目</param>
        /// <param name="activeLevel">当前标高</param>
        public Level getUpperLevel(Document doc, Level activeLevel)
        {
            // Returns the lowest level that is more than 1e-6 above activeLevel. With levels at 0,
            // 3 and 6 and an active level at 3, the result is 6. A level at the same height is
            // excluded, and the topmost level gives null.
            return new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>()
                .Where(l => l.Elevation > activeLevel.Elevation + 1e-6)
                .OrderBy(l => l.Elevation).FirstOrDefault();
        }


       
    }
}
