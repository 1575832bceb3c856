/*
 * Holds a selection filter and a Revit external command. Neither one narrows or changes anything:
 * the filter admits all input, and Execute returns Result.Succeeded at once.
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
    /// <summary>
    /// Both checks return true, so a pick that uses this filter accepts any element and any
    /// reference.
    /// </summary>
    internal class MepCurveAndWallSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            return true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
    [Transaction(TransactionMode.Manual)]
    class CreatSectionViewByMepCurve : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }

    }


}
