/*
 * Defines a Revit external command in manual transaction mode. Execute returns Result.Succeeded
 * immediately and never touches the command data or the document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Attributes;
using System.Windows;
using System.Windows.Media.Media3D;
using Autodesk.Revit.UI.Selection;
using System.Windows.Controls;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class CreatSectionViewByFamilyinstanceFace : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
