using Autodesk.Revit.Attributes;

using Autodesk.Revit.UI;



namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    internal class AutoShowElementsByLevel : IExternalCommand
    {

        /// <summary>
        /// Returns success without touching the model, so running it changes nothing.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Result.Succeeded;
        }

    }
}
