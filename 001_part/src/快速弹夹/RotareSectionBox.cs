/*
 * Revit external command declared with a manual transaction mode; its Execute returns Succeeded
 * without reading the document, prompting the user or changing any element.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Architecture;





// 快速弹夹2022
namespace 快速弹夹
{
    //3D剖面框旋转：[3维视图]将3维剖面盒按选定轴线动态旋转（可在族或项目文件中使用）
    [Transaction(TransactionMode.Manual)]//Transaction标注不可少，否则不能改模型
    class RotareSectionBox : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Result.Succeeded;
        }
    }

}
