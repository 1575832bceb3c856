using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Interop;



/// <summary>
///前端控制输入值选取对应楼层
///选择出图标高
///选择重置标高
///选择重置至本楼层标高
/// </summary>
namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class AutoModifyLevel : IExternalCommand
    {
        /// <summary>
        /// Returns success without touching levels.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
