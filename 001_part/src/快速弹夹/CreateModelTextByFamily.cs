/*
 * External command that ends at once with success, touching neither the document nor the
 * selection.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Attributes;
using System.Windows;
using Autodesk.Revit.UI.Selection;

namespace 快速弹夹
{
    /// <summary>
    /// Manual mode means Revit wraps Execute in no transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class CreateModelTextByFamily : IExternalCommand
    {
        /// <summary>
        /// Succeeds immediately, with no selection prompt.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
