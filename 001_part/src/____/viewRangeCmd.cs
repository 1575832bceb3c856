using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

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
            return Result.Succeeded;
        }

        /// <summary>
        /// 获取当前标高上一层的标高
        /// </summary>
        /// <param name="doc">当前项目</param>
        /// <param name="activeLevel">当前标高</param>
        public Level getUpperLevel(Document doc, Level activeLevel)
        {
            // This can return null, so every caller must check the result before reading the
            // level.
            return null;
        }


       
    }
}
