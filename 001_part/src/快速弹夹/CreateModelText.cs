/*
 * Execute is implemented explicitly, so it can be reached only through IExternalCommand, as Revit
 * calls it. It returns Result.Succeeded and does nothing else.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Attributes;
using System.Windows;
using System.Windows.Controls;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class CreateModelText : IExternalCommand
    {
        Result IExternalCommand.Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
