using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace 快速弹夹
{
    /// <summary>
    /// Manual mode means any model change must open its own transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class About : IExternalCommand
    {
        /// <summary>
        /// Returns success without changing the model.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
