/*
 * Defines an external command that reports success immediately and displays nothing.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;

namespace 快速弹夹
{
    /// <summary>
    /// With Manual mode Revit starts no transaction around Execute, and none is needed since
    /// nothing is changed.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    internal class DisplaySomething : IExternalCommand
    {

        /// <summary>
        /// Returns success without showing any element information.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
