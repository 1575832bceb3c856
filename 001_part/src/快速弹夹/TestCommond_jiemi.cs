/*
 * Defines a Revit external command that does no work and reports success whenever it runs.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Principal;
using Autodesk.Windows;
using Autodesk.Revit.DB.Plumbing;


using Autodesk.Revit.Attributes;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class TestCommond_jiemi : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Returns at once without reading commandData, so the model stays unchanged and no
            // transaction is needed despite Manual mode.
            return Result.Succeeded;
        }
    }
}
