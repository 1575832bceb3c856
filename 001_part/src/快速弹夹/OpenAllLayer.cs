using Autodesk;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class OpenAllLayer : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            // Only one model check may run at a time.
            if (OpenTopolyDgAutoCheck.openOneJudge == true)
            {
                MessageBox.Show("同时只能使用一个模型检查");
                return Result.Cancelled;
            }
            if (uidoc.ActiveView == null ||
                    !(uidoc.ActiveView is View3D))
            {
                TaskDialog.Show("提示", "请在三维环境使用本功能！");
                return Result.Cancelled;
            }

            System.Windows.MessageBox.Show(@"是否开启srart结尾标记项?如果是的话，说明模型开头结尾有标记查询参数的直线标记，转换之后会将其删除,最后文件会存储在记事本中");
            // Layers are shown both before and after the file monitoring step.
            OpenTopolyDgAutoCheck.SetAllLayerShow(doc);
            OpenTopolyDgAutoCheck.CreateTextLineFileMonitoring(doc);
            OpenTopolyDgAutoCheck.SetAllLayerShow(doc);
            return Result.Succeeded;
        }
    }
}
