/*
 * Declares a Revit external command in manual transaction mode. Execute returns Result.Succeeded
 * directly, leaving the document unchanged and the message unset.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;

namespace 快速弹夹
{
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    internal class cmdFlipSection : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
           return Result.Succeeded;
        }
    }
}
