/*
 * Joins MEP curves with generated fittings. The command Execute checks a licence keyed on the
 * document title, requires a 3D view and picks two curves, then a third. When
 * construction.LinkMepCableBest is false, it adds a tee through createTee in one transaction and
 * records the use. The Execute(UIDocument) overload serves a dialog, with isTee and isPickElem
 * chosen beforehand, and can also add an elbow through createFit. Both fitting paths find a
 * meeting point with getCenterPoint, which probes pairs of centerlines with hasInsertPoint2. They
 * then take from each curve the free end connector nearest that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using System.Windows;
using static 快速弹夹.CreateDimensionWithByFake;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class LinkMepCurve : IExternalCommand
    {
        /// <summary>
        /// Set by LinkMepCurveWpf: true builds a tee from three curves, false an elbow from two.
        /// </summary>
        public bool isTee = false;
        /// <summary>
        /// Set by LinkMepCurveWpf: true picks the curves one by one, false by a rectangle.
        /// </summary>
        public bool isPickElem = true;

        /// <summary>
        /// Every exception, including a cancelled pick, ends in the outer catch. That catch closes
        /// the progress bar and returns Cancelled.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            try
            {
                try
                {
                    string filenames3 = doc.Title;
                    if (filenames3.Contains(".rvt"))
                    {
                        // A title containing .rvt loses its last four characters; for example,
                        // Tower.rvt becomes Tower. Any exception inside this check is swallowed
                        // and the command goes on.
                        filenames3 = filenames3.Substring(0, filenames3.Count() - 4);
                    }
                    // A false from ReturnExec stops the command before anything is picked.
                    if (avoidWrongOperation.ReturnExec(filenames3) == false)
                    {
                        MessageBox.Show("请联系管理员，充值后使用合模方法");
                        return Result.Failed;
                    }
                }
                catch (Exception)
                {

                }
                // freeGoOn is read once here, and it later decides whether the three curves are
                // sorted.
                bool? alter1 = avoidWrongOperation.freeGoOn;
                Element mp1;
                Element mp2;
                // Both picks are repeated until both elements are MEPCurves, and the 3D view check
                // runs again on each round.
                while (true)
                {
                    if (uidoc.ActiveView == null ||
                        !(uidoc.ActiveView is View3D))
                    {
                        TaskDialog.Show("提示", "请在三维环境使用本功能！");
                        return Result.Failed;
                    }

                    Reference targetCable = uidoc.Selection.PickObject(ObjectType.Element, new MepCurveSelectFilter(), "请选择线管1");
                    Reference targetCable1 = uidoc.Selection.PickObject(ObjectType.Element, new MepCurveSelectFilter(), "请选择线管2");

                    mp1 = doc.GetElement(targetCable);

                    mp2 = doc.GetElement(targetCable1);

                    if (!(mp1 is MEPCurve))
                    {
                        continue;
                    }
                    if (!(mp2 is MEPCurve))
                    {
                        continue;
                    }
                    break;
                }

                // The third curve is picked once, without the MEPCurve check. A non-curve pick
                // leaves curve3 null.
                Reference referenceT1 = uidoc.Selection.PickObject(ObjectType.Element, new MepCurveSelectFilter(), "请选择合模线管2");

                try
                {
                    // The same licence check runs again after the picks.
                    string filenames3 = doc.Title;
                    if (filenames3.Contains(".rvt"))
                    {
                        filenames3 = filenames3.Substring(0, filenames3.Count() - 4);
                    }
                    if (avoidWrongOperation.ReturnExec(filenames3) == false)
                    {
                        MessageBox.Show("请联系管理员，充值后使用合模方法");
                        return Result.Failed;
                    }
                }
                catch (Exception)
                {

                }
                // getSelectedElement is applied to each pick before the cast; any result that is
                // not an MEPCurve becomes null.
                MEPCurve curve1 = fenroniaUsed.getSelectedElement(mp1) as MEPCurve;
                MEPCurve curve2 = fenroniaUsed.getSelectedElement(mp2) as MEPCurve;
                MEPCurve curve3 = fenroniaUsed.getSelectedElement(doc.GetElement(referenceT1)) as MEPCurve;
                try
                {

                    // A tee is created only when LinkMepCableBest is false. Otherwise the command
                    // still records the use and returns Succeeded without any change to the model.
                    if (construction.LinkMepCableBest == false)
                    {
                        Transaction t2 = new Transaction(doc, "add tees");
                        t2.Start();
                        createTee(doc, curve1, curve2, curve3, alter1 == true);
                        t2.Commit();

                        defaultSettingForUIApp.CanceProcessBar();
                        try
                        {
                            // The usage count is raised only when CanInput is true. OpreateName is
                            // set for that call and cleared after it.
                            if (NewUIForRecodingAppPerformance.CanInput == true)
                            {
                                NewUIForRecodingAppPerformance.OpreateName = "贯通线管";
                                NewUIForRecodingAppPerformance.addValueTimes();
                                NewUIForRecodingAppPerformance.OpreateName = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString());
                        }


                        return Result.Succeeded;
                    }
                }
                catch (Exception ex)
                {
                    message = ex.ToString();
                    MessageBox.Show(ex.ToString());
                    TaskDialog.Show("Revit", ex.ToString());
                    return Result.Failed;
                }




                defaultSettingForUIApp.CanceProcessBar();
                try
                {
                    if (NewUIForRecodingAppPerformance.CanInput == true)
                    {
                        NewUIForRecodingAppPerformance.OpreateName = "贯通线管";
                        NewUIForRecodingAppPerformance.addValueTimes();
                        NewUIForRecodingAppPerformance.OpreateName = null;
                    }
                }
                catch (Exception)
                {
                }


                return Result.Succeeded;
            }
            catch (Exception)
            {
                defaultSettingForUIApp.CanceProcessBar();
                return Result.Cancelled;
            }
        }
        /// <summary>
        /// For LinkMepCurveWpf, run through its external event: the same licence check as the
        /// command, then two curves joined by an elbow, or with isTee three joined by a tee,
        /// picked one by one or with isPickElem false by a rectangle, in one transaction.
        /// </summary>
        public void Execute(UIDocument uidoc)
        {
            Document doc = uidoc.Document;
            string filenames3 = doc.Title;
            if (filenames3.Contains(".rvt"))
            {
                filenames3 = filenames3.Substring(0, filenames3.Count() - 4);
            }
            if (avoidWrongOperation.ReturnExec(filenames3) == false)
            {
                MessageBox.Show("请联系管理员，充值后使用合模方法");
                return;
            }
            // Three curves are needed for a tee and two for an elbow.
            int count = isTee ? 3 : 2;
            List<MEPCurve> curves = new List<MEPCurve>();
            try
            {
                if (isPickElem)
                {
                    // Picks that getSelectedElement does not turn into an MEPCurve are dropped and
                    // asked for again. The loop therefore ends only with count curves or with a
                    // cancel.
                    while (curves.Count < count)
                    {
                        Reference reference = uidoc.Selection.PickObject(ObjectType.Element, new MepCurveSelectFilter(), "请选择线管" + (curves.Count + 1));
                        MEPCurve curve = fenroniaUsed.getSelectedElement(doc.GetElement(reference)) as MEPCurve;
                        if (curve != null)
                        {
                            curves.Add(curve);
                        }
                    }
                }
                else
                {
                    IList<Element> picked = uidoc.Selection.PickElementsByRectangle(new MepCurveSelectFilter(), "请框选线管");
                    // A rectangle must catch exactly count curves. For example, four curves in a
                    // tee selection bring up the message below, and nothing is made.
                    curves = picked.Select(fenroniaUsed.getSelectedElement).OfType<MEPCurve>().ToList();
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return;
            }
            if (curves.Count != count)
            {
                TaskDialog.Show("提示", "请选择" + count + "根线管");
                return;
            }
            try
            {
                // An exception inside the block leaves the transaction uncommitted, so Dispose
                // rolls it back and the catch shows the error.
                using (Transaction t = new Transaction(doc, isTee ? "add tees" : "add elbow"))
                {
                    t.Start();
                    if (isTee)
                    {
                        // Sorting here follows the value of freeGoOn at this moment.
                        createTee(doc, curves[0], curves[1], curves[2], avoidWrongOperation.freeGoOn == true);
                    }
                    else
                    {
                        createFit(doc, curves[0], curves[1]);
                    }
                    t.Commit();
                }
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Revit", ex.ToString());
            }
        }

        /// <summary>
        /// 创建线管三通
        /// </summary>
        public void createTee(Document doc, MEPCurve curve1, MEPCurve curve2, MEPCurve curve3, bool needToSort = true)
        {
            //排序后前两根为平行的主管，第三根为支管
            List<MEPCurve> curves = needToSort ? sortMepCurve(curve1, curve2, curve3) : new List<MEPCurve> { curve1, curve2, curve3 };
            // The meeting point is computed from the curves in their sorted order. Each curve then
            // gives its free end connector nearest to that point.
            XYZ centerP = getCenterPoint(curves[0], curves[1], curves[2]);
            doc.Create.NewTeeFitting(getConnector(curves[0], centerP), getConnector(curves[1], centerP), getConnector(curves[2], centerP));
        }
        /// <summary>
        /// 对线管进行排序
        /// </summary>
        public List<MEPCurve> sortMepCurve(MEPCurve curve1, MEPCurve curve2, MEPCurve curve3)
        {
            List<MEPCurve> curves = new List<MEPCurve> { curve1, curve2, curve3 };
            for (int i = 0; i < 2; i++)
            {
                for (int j = i + 1; j < 3; j++)
                {
                    // The cross product of two unit directions has a length equal to the sine of
                    // the angle between them, so a length below 1e-6 means parallel or opposite.
                    // The first such pair goes first, and 3 - i - j indexes the remaining curve;
                    // for example, i = 0 and j = 2 leave index 1. With no parallel pair, the input
                    // order is kept.
                    if (getDirection(curves[i]).CrossProduct(getDirection(curves[j])).GetLength() < 1e-6)
                    {
                        return new List<MEPCurve> { curves[i], curves[j], curves[3 - i - j] };
                    }
                }
            }
            return curves;
        }

        /// <summary>
        /// 创建弯头
        /// </summary>
        public void createFit(Document doc, MEPCurve curve1, MEPCurve curve2)
        {
            // When hasInsertPoint2 finds no hit, centerP is XYZ.Zero, and the connectors nearest
            // the origin are taken.
            XYZ centerP = getCenterPoint(curve1, curve2);
            doc.Create.NewElbowFitting(getConnector(curve1, centerP), getConnector(curve2, centerP));
        }

        private XYZ getDirection(MEPCurve curve)
        {
            Curve c = fenroniaUsed.GetCurve(curve);
            // Unit vector from the curve's start to its end.
            return (c.GetEndPoint(1) - c.GetEndPoint(0)).Normalize();
        }
        /// <summary>
        /// 判断两管道是否有交点，内部要求管道平行
        /// 可以保证两管道不在一条直线上
        /// </summary>
        public bool hasInsertPoint(Curve c1, Curve c2, ref XYZ point, bool flattenZ = false)
        {
            // Both probe lines run along c1's direction, 200 and 100 units long. Only an Overlap
            // result from Intersect counts, and point then takes the first intersection. Any other
            // result sets point to XYZ.Zero.
            XYZ normal = (c1 as Line).Direction.CrossProduct(XYZ.BasisZ);
            XYZ newPoint2 = c2.GetEndPoint(0);
            XYZ projectPointOnPipe1 = c1.GetEndPoint(0) + (c1.GetEndPoint(0) - newPoint2).DotProduct(normal) * normal;
            Line newPipe1 = Line.CreateBound(projectPointOnPipe1 - 100 * (c1 as Line).Direction, projectPointOnPipe1 + 100 * (c1 as Line).Direction);
            XYZ projectPointOnPipe11 = c1.GetEndPoint(1) + (c1.GetEndPoint(1) - newPoint2).DotProduct(normal) * normal;
            Line newPipe2 = Line.CreateBound(projectPointOnPipe11 - 50 * (c1 as Line).Direction, projectPointOnPipe11 + 50 * (c1 as Line).Direction);

            SetComparisonResult intersection = newPipe1.Intersect(newPipe2, out IntersectionResultArray array);

            if (intersection == SetComparisonResult.Overlap)
            {
                point = array.get_Item(0).XYZPoint;
                // With flattenZ, Z is replaced by the height of c1's midpoint; the same rule holds
                // in hasInsertPoint2.
                point = flattenZ == true ? new XYZ(point.X, point.Y, (c1.GetEndPoint(0).Z + c1.GetEndPoint(1).Z) / 2) : point;
                return true;
            }
            else
            {
                point = XYZ.Zero;
                return false;
            }
        }

        public bool hasInsertPoint2(Curve c1, Curve c2, ref XYZ point, bool flattenZ = false)
        {
            // Taking getMid as the midpoint, the nested calls give the point halfway between c2's
            // start and c1's midpoint: ((s2 + e1)/2 + (s2 + s1)/2)/2 = (s2 + (s1 + e1)/2)/2.
            XYZ twopoint3 = fenroniaUsed.getMid(fenroniaUsed.getMid(c2.GetEndPoint(0), c1.GetEndPoint(1)), fenroniaUsed.getMid(c2.GetEndPoint(0), c1.GetEndPoint(0)));

            XYZ twopoint3p = fenroniaUsed.ProjectOntoPlane(XYZ.BasisZ, twopoint3, c1.GetEndPoint(1), (c1 as Line).Direction);

            // The probe is 100 units long along c1's direction, centred on the projected point,
            // and it is intersected with c1 itself.
            Line newPipe3 = Line.CreateBound(twopoint3p - 50 * (c1 as Line).Direction, twopoint3p + 50 * (c1 as Line).Direction);

            SetComparisonResult intersection = c1.Intersect(newPipe3, out IntersectionResultArray array);

            if (intersection == SetComparisonResult.Overlap)
            {
                point = array.get_Item(0).XYZPoint;
                point = flattenZ == true ? new XYZ(point.X, point.Y, (c1.GetEndPoint(0).Z + c1.GetEndPoint(1).Z) / 2) : point;
                return true;
            }
            else
            {
                point = XYZ.Zero;
                return false;
            }
        }

        /// <summary>
        /// 计算两个管道进行连接的接头
        /// </summary>
        public Connector getConnector(MEPCurve curve, XYZ centerP)
        {
            // Only End connectors that are not yet connected qualify, nearest to centerP first.
            // The result is null when a curve has none.
            return curve.ConnectorManager.Connectors.Cast<Connector>()
                .Where(c => c.ConnectorType == ConnectorType.End && !c.IsConnected)
                .OrderBy(c => c.Origin.DistanceTo(centerP))
                .FirstOrDefault();
        }

        /// <summary>
        /// 计算两个三个管道的插入点
        /// </summary>
        private XYZ getCenterPoint(MEPCurve curve1, MEPCurve curve2, MEPCurve curve3)
        {
            //初步构想：有三种情况：三个管道中相交情况有三种
            //转角情况，和第一条管道有一条重叠的情况，先判断第一三条管道是否平行
            Curve c1 = fenroniaUsed.GetCurve(curve1);
            Curve c2 = fenroniaUsed.GetCurve(curve2);
            Curve c3 = fenroniaUsed.GetCurve(curve3);
            XYZ point1 = null;
            XYZ point2 = null;
            XYZ point3 = null;
            // Pairs are tried in the order (1,2), (1,3), (2,3), with Z flattened to the first
            // curve's mid height. The first hit wins, and no hit gives XYZ.Zero.
            if (hasInsertPoint2(c1, c2, ref point1, true))
            {
                return point1;
            }
            else if (hasInsertPoint2(c1, c3, ref point2, true))
            {
                return point2;
            }
            else if (hasInsertPoint2(c2, c3, ref point3, true))
            {
                return point3;
            }
            else
            {
                return XYZ.Zero;
            }
        }
        /// <summary>
        /// 计算两个管道的插入点
        /// </summary>
        private XYZ getCenterPoint(MEPCurve curve1, MEPCurve curve2)
        {
            Curve c1 = fenroniaUsed.GetCurve(curve1);
            Curve c2 = fenroniaUsed.GetCurve(curve2);
            XYZ point1 = null;
            // Unlike the three-curve case, Z is not flattened here.
            if (hasInsertPoint2(c1, c2, ref point1))
            {
                return point1;
            }
            else
            {
                return XYZ.Zero;
            }
        }
    }
}
