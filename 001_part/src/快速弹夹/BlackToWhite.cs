/*
 * Declares a Revit external command in manual transaction mode. Its Execute returns
 * Result.Succeeded without reading its arguments or changing the document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using WinForms = System.Windows.Forms;
namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class BlackToWhite:IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            
            return Result.Succeeded;
        }
    }
}
