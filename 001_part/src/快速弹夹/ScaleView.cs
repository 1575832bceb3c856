/*
 * Revit external command marked for manual transactions whose Execute ignores its arguments and
 * returns Succeeded at once, touching no view or element.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Architecture;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Controls;

namespace 快速弹夹
{
    // 视图缩放
    [Transaction(TransactionMode.Manual)]
    class ScaleView : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Result.Succeeded;
        }
    }

}
