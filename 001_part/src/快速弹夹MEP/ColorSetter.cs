using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;

namespace 快速弹夹MEP
{
    /// <summary>
    /// Manual mode means Revit opens no transaction for this command, so any model change made
    /// through it has to start and commit its own Transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class ColorSetter : IExternalCommand
    {
        /// <summary>
        /// Opens the colour window modeless: its picks and overrides run through its external event.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Common.showModeless(new ColorWpf());
            // Every run reports success to Revit, so the command never rolls anything back.
            return Result.Succeeded;
        }
    }
}
