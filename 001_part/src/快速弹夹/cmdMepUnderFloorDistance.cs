/*
 * Writes a pipe's distance to a floor into one of its text parameters. The command requires a 3D
 * view and re-picks until getSelectedElement yields a curve that passes IsModelAbsent and
 * IsElementFilter. It maps the row chosen in WH_underFloordistance to a distance in millimetres
 * and calls Start in one transaction with dirction -1, so the chosen value is written as it
 * stands. Start can also measure: with dirction 0 or 1, getDistance casts a ray up or down from
 * the curve's top, centre or bottom and takes the nearest floor hit.
 */
using System;
using System.Linq;
using System.Windows;

using Autodesk;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class cmdMepUnderFloorDistance : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            //只能选择线管，具有标高高度，一般快速弹夹标记的高度是标高以上高度
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;

            Document doc = uidoc.Document;

            if (uidoc.ActiveView == null ||
               !(uidoc.ActiveView is View3D))
            {
                TaskDialog.Show("提示", "只能在三维视图下才能使用！");
                return Result.Cancelled;
            }

            View3D view1 = doc.ActiveView as View3D;
            MEPCurve mp;
            // The loop ends only when neither IsModelAbsent nor IsElementFilter holds for the
            // picked element.
            while (true)
            {
                Element ele = doc.GetElement(uidoc.Selection.PickObject(ObjectType.Element, new MepCurveSelectFilter_quick(), "请选择线管"));
                if (ele.IsModelAbsent(doc) == true) { continue; }
                mp = fenroniaUsed.getSelectedElement(ele) as MEPCurve;
                if (fenroniaUsed.IsElementFilter(view1, mp)) { continue; }
                break;
            }
            try
            {
                //选择线管之后弹出对话窗口，选择类型
                WH_underFloordistance useW = new WH_underFloordistance();
                // Only an explicit false cancels; a null dialog result goes on.
                if (useW.ShowDialog() == false) return Result.Cancelled;
                double result = 0;
                // Rows 0 to 22 hold fixed millimetre values and row 23 takes the text box. Any
                // other index leaves 0, which Start then does not write. Example: row 3 gives 300
                // mm.
                switch (useW.gridView1.SelectedIndex)
                {
                    case 0:
                        result = 100;
                        break;
                    case 1:
                        result = 200;
                        break;
                    case 2:
                        result = 250;
                        break;
                    case 3:
                        result = 300;
                        break;
                    case 4:
                        result = 350;
                        break;
                    case 5:
                        result = 400;
                        break;
                    case 6:
                        result = 450;
                        break;
                    case 7:
                        result = 500;
                        break;
                    case 8:
                        result = 550;
                        break;
                    case 9:
                        result = 600;
                        break;
                    case 10:
                        result = 650;
                        break;
                    case 11:
                        result = 700;
                        break;
                    case 12:
                        result = 750;
                        break;
                    case 13:
                        result = 800;
                        break;
                    case 14:
                        result = 850;
                        break;
                    case 15:
                        result = 900;
                        break;
                    case 16:
                        result = 950;
                        break;
                    case 17:
                        result = 1000;
                        break;
                    case 18:
                        result = 1200;
                        break;
                    case 19:
                        result = 1500;
                        break;
                    case 20:
                        result = 2000;
                        break;
                    case 21:
                        result = 2500;
                        break;
                    case 22:
                        result = 3000;
                        break;
                    case 23:
                        // Text that does not parse throws and lands in the catch below.
                        result = double.Parse(useW.textbox1.Text);
                        break;
                    default:
                        break;
                }
                // Converts millimetres to internal units; 300 mm becomes about 0.984 ft.
                double realValue = result * UnitUtils.ConvertToInternalUnits(1.0, UnitTypeId.Millimeters);

                Transaction t1 = new Transaction(doc, "MEP尺寸标记");
                t1.Start();
                Start(doc, mp, view1, "", 0, -1, realValue);
                t1.Commit();
                t1.Dispose();
                return Result.Succeeded;
            }
            catch (Exception)
            {
                // Any error, such as a failed parse above, shows one message and returns Failed.
                MessageBox.Show("有部分标记忽略，请重新选择进行标记");
                return Result.Failed;
            }
        }

        /// <summary>
        /// Writes the distance from the pipe's point (dirH: 0 top, 1 centre, 2 bottom) to the floor
        /// (dirction: 0 the floor above, 1 the floor below, any other value none) into strParamName, or
        /// into "注释" when it is empty, in cm when setting is 1 and otherwise in mm. Without a
        /// floor there, nothing is written. With dirction -1 (the command) setting is the distance
        /// chosen (internal units), written in mm.
        /// </summary>
        public static void Start(Document doc, MEPCurve mep, View3D view, string strParamName, double dirH, double dirction, double setting)
        {
            BackMessage.setThinBaseOption1OK(doc, mep, view);
            //管线中点的顶部、中心或底部
            Curve curve = fenroniaUsed.GetCurve(mep);
            // (1 - dirH) scales the half size: dirH 0 adds it, 1 adds nothing and 2 subtracts it.
            // Example: with a half size of 0.25 ft, dirH 2 lowers the point by 0.25 ft.
            XYZ midpoint = fenroniaUsed.getMid(curve.GetEndPoint(0), curve.GetEndPoint(1)).Add(new XYZ(0, 0, (1 - dirH) * construction.getHalfSize(mep)));
            //0 上层楼板，1 下层楼板，-1 命令所选的距离，其他（不变）不测量
            double distance = dirction == -1 ? setting : dirction == 0 || dirction == 1 ? getDistance(doc, mep, view, midpoint, dirction == 0 ? XYZ.BasisZ : XYZ.BasisZ.Negate()) : 0;
            // Rounding to whole millimetres comes before the division into centimetres. Example: 1
            // ft is 304.8 mm, which rounds to 305 and is written as 30.5 when setting is 1.
            double value = Math.Round(UnitUtils.ConvertFromInternalUnits(distance, UnitTypeId.Millimeters)) / (setting == 1 && dirction != -1 ? 10 : 1);
            Parameter mark = mep.LookupParameter(strParamName == "" ? "注释" : strParamName);
            // Nothing is written when the distance is 0 (no floor found), when the parameter is
            // missing, or when it is read-only.
            if (distance > 0 && mark != null && !mark.IsReadOnly)
            {
                mark.Set(value.ToString());
            }
            // These shared statics are reset on every call, whether or not anything was written.
            DimensionHelper.layerList.Clear();
            construction.closedLogDebuger1 = false;
        }

        /// <summary>
        /// 获取尺寸标记
        /// </summary>
        private static double getDistance(Document doc, MEPCurve mep, View3D view, XYZ midpoint, XYZ dirction)
        {
            //射线沿dirction，取最近的楼板；没有楼板为0
            ReferenceIntersector intersector = new ReferenceIntersector(view);
            // Find returns every hit along the ray, and only hits on a Floor count. Proximity is
            // the distance from midpoint in internal units, so the minimum is the nearest floor,
            // or 0 when there is none.
            return intersector.Find(midpoint, dirction)
                              .Where(x => doc.GetElement(x.GetReference()) is Floor)
                              .Select(x => x.Proximity)
                              .DefaultIfEmpty(0)
                              .Min();
        }
    }
}
