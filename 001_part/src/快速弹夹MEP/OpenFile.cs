using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;


namespace 快速弹夹MEP
{
    /// <summary>
    /// Manual transaction mode: the command itself has to wrap any document change in a
    /// Transaction. Opens OpenFileWPF modeless; its external event opens the linked models.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class OpenFile : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Common.showModeless(new OpenFileWPF(commandData));
            return Result.Succeeded;
        }
    }
}
