/*
 * Aligns one picked MEP element according to a dialog choice. Execute requires a 3D view. It
 * re-picks while construction.IsEncode reports the element or the element is neither an MEPCurve
 * nor a FamilyInstance. It then shows MepAlignButtomWpf, whose checkbox selects
 * construction.AlignMep or jdHelperFuncs.AlignMep. Either way,
 * BackMessage.MepCurveAlignChangeMessage runs afterwards on the same reference and element.
 */
using System;
using System.Windows;
using Autodesk;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using static 快速弹夹.CreateDimensionWithByFake;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class MepAlignButtom : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            //满足条件下拉，无材质信息上提 贯通的不能使用对齐线工具 多选多移动
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;

            while (true)
            {
                if (uidoc.ActiveView == null ||
                    !(uidoc.ActiveView is View3D))
                {
                    TaskDialog.Show("提示", "请在三维环境使用本功能！");
                    return Result.Cancelled;
                }

                try
                {
                    Reference reference = uidoc.Selection.PickObject(ObjectType.Element, new MepCurveSelectFilter(), "请选择管道图元");
                    Element mp = doc.GetElement(reference);

                    // A rejected pick restarts the loop, and the view check runs again before the
                    // next pick.
                    if (construction.IsEncode(doc, mp) == true) { continue; }

                    if (!(mp is MEPCurve || mp is FamilyInstance))
                    {
                        continue;
                    }

                    bool? changed = false;
                    MepAlignButtomWpf mWpf = new MepAlignButtomWpf();
                    mWpf.ShowDialog();
                    // Closing the dialog without its button cancels the whole command.
                    if (!mWpf.isContinue)
                    {
                        return Result.Cancelled;
                    }

                    if (mWpf.hasBaoWenCheng == false)
                    {
                        construction.AlignMep(uidoc, doc, reference, mp, out changed);
                        BackMessage msg = new BackMessage();
                        msg.MepCurveAlignChangeMessage(uidoc, doc, reference, mp);
                    }
                    else if (mWpf.hasBaoWenCheng == true)
                    {
                        jdHelperFuncs.AlignMep(uidoc, doc, reference, mp, out changed);
                        BackMessage msg = new BackMessage();
                        msg.MepCurveAlignChangeMessage(uidoc, doc, reference, mp);
                    }
                    // One element per run: the loop repeats only for rejected picks.
                    return Result.Succeeded;
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    return Result.Cancelled;
                }
                catch (Exception ex)
                {
                    TaskDialog.Show("Revit", ex.ToString());
                    return Result.Failed;
                }
            }
        }
    }


}
