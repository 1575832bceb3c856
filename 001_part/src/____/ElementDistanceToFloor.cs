using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Attributes;
using System.Windows;
using Autodesk.Revit.UI.Selection;
using System.Windows.Media.Media3D;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class ElementDistanceToFloor : IExternalCommand
    {
        /// <summary>
        /// Always succeeds; no distance is measured and nothing is reported.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
