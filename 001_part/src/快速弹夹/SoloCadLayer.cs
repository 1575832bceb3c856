/*
 * Revit external command with a manual transaction mode whose Execute returns Succeeded without
 * selecting, hiding or altering anything in the model.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;



namespace 快速弹夹
{
    // 单独显示CAD图层
    [Transaction(TransactionMode.Manual)]//Transaction标注不可少，否则不能改模型
    class SoloCadLayer : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {

            return Result.Succeeded;
           
        }

    }

}
