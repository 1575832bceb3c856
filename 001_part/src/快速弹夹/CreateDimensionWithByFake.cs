/*
 * Dimensions the distance from a pipe or duct fitting to a wall or column of a linked model, in
 * plan views. Execute runs a chain of picks, reselecting after each failed check, until the same
 * fitting has been picked twice and its family name passes the type checks. It then picks a linked
 * host through LinkWallColumnSelectFilter and stores the link's total transform in linkTransform
 * for GetPointOnColumn. Finally it draws two short detail lines, at the fitting and at the host,
 * to serve as the dimension's references. The nested selection filters are also used by other
 * commands of this namespace.
 */
using System;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using System.Windows;
using Autodesk.Revit.DB.IFC;

namespace 快速弹夹
{
    /// <summary>
    /// Runs only in plan views. Picks a fitting twice and stops at the first check that fails,
    /// then picks a wall or column of a linked model and dimensions the fitting's distance to it
    /// between two short detail lines (the fake references).
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    class CreateDimensionWithByFake : IExternalCommand
    {
        bool Islink = false;
        //所选链接模型的总变换（柱的包围盒在链接的坐标中）
        Transform linkTransform = Transform.Identity;
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            // Outside a plan view the command returns Succeeded without picking anything.
            if (!(doc.ActiveView is ViewPlan)) { MessageBox.Show("只能在平面视图使用该功能"); return Result.Succeeded; }

            //选择管件
            try
            {
                bool reselect = true;
                // This first loop repeats only while IsModelAbsent reports the picked element,
                // after LoadModels has run. Picking a link instance ends the command at once.
                while (reselect)
                {
                    try
                    {
                        Islink = false;
                        Reference ref1 = uidoc.Selection.PickObject(ObjectType.Element, new MepCurveSelectFilter(), "请选择管件");
                        Element fitting1temp = doc.GetElement(ref1);
                        if (fitting1temp is RevitLinkInstance) { Islink = true; return Result.Succeeded; }
                        else
                        {
                            Islink = false;
                        }
                        reselect = false;
                        if (fitting1temp.IsModelAbsent(doc))
                        {
                            Islink = true;
                            LinkHelper.LoadModels(doc);
                            reselect = true;
                        }
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        return Result.Failed;
                    }
                    catch (Exception ex)
                    {
                        message = ex.ToString();
                        return Result.Failed;
                    }
                }

                // These values are shared across rounds of the loop below. fitting1 and
                // typeNameTemp1 survive every repeat of the second pick for as long as pickFirst
                // stays false.
                Element fitting1 = null;
                string typeNameTemp1 = null;
                Element fitting2 = null;
                FamilyInstance fiTemp = null;
                string typeNameTemp = null;
                bool pickFirst = true;
                while (true)
                {
                    //判断族样式
                    if (pickFirst)
                    {
                        try
                        {
                            Reference refTemp1 = uidoc.Selection.PickObject(ObjectType.Element, new MepCurveSelectFilter(), "请选择管件");
                            fitting1 = doc.GetElement(refTemp1);
                            FamilyInstance fiTemp1 = fitting1 as FamilyInstance;
                            typeNameTemp1 = fiTemp1?.Symbol.FamilyName;
                            // A pick that is not a FamilyInstance has no family name, and the loop
                            // returns to the first pick.
                            if (typeNameTemp1 == null)
                            {
                                continue;
                            }
                            if (fitting1 is RevitLinkInstance) { Islink = true; return Result.Succeeded; }
                            else
                            {
                                Islink = false;
                            }
                            LinkHelper.LoadModels(doc);
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            return Result.Failed;
                        }
                        catch (Exception ex)
                        {
                            message = ex.ToString();
                            return Result.Failed;
                        }
                        pickFirst = false;
                    }

                    //选择弯头的另一条管线
                    try
                    {
                        Reference refTemp = uidoc.Selection.PickObject(ObjectType.Element, new MepCurveSelectFilter(), "请选择管件2");
                        fitting2 = doc.GetElement(refTemp);
                        fiTemp = fitting2 as FamilyInstance;
                        typeNameTemp = fiTemp?.Symbol.FamilyName;
                        // A second pick from another family repeats only the second pick and keeps
                        // fitting1.
                        if (typeNameTemp != typeNameTemp1)
                        {
                            continue;
                        }
                        if (fitting2 is RevitLinkInstance) { Islink = true; return Result.Succeeded; }
                        else
                        {
                            Islink = false;
                        }
                        LinkHelper.LoadModels(doc);
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        return Result.Failed;
                    }
                    catch (Exception ex)
                    {
                        message = ex.ToString();
                        return Result.Failed;
                    }

                    //管件不活动，重选族
                    if (fitting1.IsModelAbsent(doc))
                    {
                        Islink = true;
                        LinkHelper.LoadModels(doc);
                        pickFirst = true;
                        continue;
                    }
                    //必须是同一条线管
                    if (fitting1.Id != fitting2.Id)
                    {
                        // Both picks must be the same instance, so the second pick confirms the
                        // first. A mismatch restarts from the first pick.
                        TaskDialog.Show("族实例检查", "必须是同一族实例");
                        pickFirst = true;
                        continue;
                    }
                    typeNameTemp = fiTemp.Symbol.FamilyName;

                    //获取管件的类型
                    FamilyInstance fit = fitting1 as FamilyInstance;

                    //选择Conner.ConnectionType。管件选择错误
                    if (fit.MEPModel.ConnectorManager.Lookup(1) != null)
                    {
                        // When connector 1 exists, the family name must contain one of these
                        // substrings. Otherwise only the second pick is repeated.
                        if (!(typeNameTemp.Contains("弯") || typeNameTemp.Contains("承插盘") || typeNameTemp.Contains("异径") || typeNameTemp.Contains("过度")))
                        {
                            TaskDialog.Show("类型错误", "选择错误，请重新选择");
                            continue;
                        }
                    }
                    //选择Conner.ConnectionType。管件选择错误
                    else
                    {
                        // A fitting without connector 1 is refused in the same way, and only the
                        // second pick is repeated.
                        TaskDialog.Show("类型错误", "选择错误，请重新选择");
                        continue;
                    }
                    break;
                }

                // A family name with either tag ends the command with Succeeded and no dimension.
                if (typeNameTemp.Contains("开始标记") || typeNameTemp.Contains("结束标记"))
                {
                    TaskDialog.Show("提示", "暂不支持该类型，正在制作中，请选择弯头，管件，异径管，过渡件继续");
                    return Result.Succeeded;
                }

                //选择链接模型的墙或柱，过滤器在授权期外拒绝一切参照
                RevitLinkInstance linkInstance = new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).FirstElement() as RevitLinkInstance;
                // Only the first link instance in the document is handed to the filter, which
                // reads only its Document.
                if (linkInstance == null) { TaskDialog.Show("提示", "没有链接模型"); return Result.Cancelled; }
                Reference refHost;
                try
                {
                    // Cancelling this pick returns Cancelled; other errors reach the outer catch.
                    refHost = uidoc.Selection.PickObject(ObjectType.LinkedElement, new LinkWallColumnSelectFilter { instance = linkInstance }, "请选择墙或柱");
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    return Result.Cancelled;
                }
                RevitLinkInstance link = doc.GetElement(refHost.ElementId) as RevitLinkInstance;
                // LinkedElementId is resolved in the link's own document. The total transform maps
                // that document's coordinates into the host model.
                Element hostElem = link.GetLinkDocument().GetElement(refHost.LinkedElementId);
                linkTransform = link.GetTotalTransform();
                XYZ p1 = (fitting1.Location as LocationPoint).Point;
                // c1 runs horizontally at the fitting's height, from its location point to the
                // picked point. If the two coincide in plan, CreateBound throws and the outer
                // catch shows the error.
                Line c1 = Line.CreateBound(p1, new XYZ(refHost.GlobalPoint.X, refHost.GlobalPoint.Y, p1.Z));
                // 柱取离管件最近的柱面点，墙取点选的位置
                XYZ p2 = hostElem is FamilyInstance column ? GetPointOnColumn(column, c1, p1) : c1.GetEndPoint(1);
                XYZ normal = c1.Direction.CrossProduct(XYZ.BasisZ) * 0.5;
                using (Transaction t = new Transaction(doc, "管件到墙柱标注"))
                {
                    t.Start();
                    // NewDimension needs element references, and these two detail curves supply
                    // one at the fitting centre and one at the host point.
                    DetailCurve fake1 = doc.Create.NewDetailCurve(doc.ActiveView, Line.CreateBound(p1 - normal, p1 + normal));
                    DetailCurve fake2 = doc.Create.NewDetailCurve(doc.ActiveView, Line.CreateBound(p2 - normal, p2 + normal));
                    ReferenceArray references = new ReferenceArray();
                    references.Append(fake1.GeometryCurve.Reference);
                    references.Append(fake2.GeometryCurve.Reference);
                    // The dimension line runs from p1 to p2, so the value shown is their distance
                    // along c1.
                    doc.Create.NewDimension(doc.ActiveView, Line.CreateBound(p1, p2), references);
                    t.Commit();
                }
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                TaskDialog.Show("提示", ex.ToString());

                return Result.Failed;
            }

        }

        /// <summary>
        /// 柱中心（经链接变换到主模型）投影到 c1 上，再向 p1 退回半个柱宽，即柱面上对着 p1 的点
        /// </summary>
        private Autodesk.Revit.DB.XYZ GetPointOnColumn(Autodesk.Revit.DB.FamilyInstance fi, Autodesk.Revit.DB.Curve c1, Autodesk.Revit.DB.XYZ p1)
        {
            BoundingBoxXYZ box = fi.get_BoundingBox(null);
            XYZ dir = (c1.GetEndPoint(1) - c1.GetEndPoint(0)).Normalize();
            XYZ onLine = p1 + dir * (linkTransform.OfPoint((box.Min + box.Max) / 2) - p1).DotProduct(dir);
            // half is half the box diagonal's extent along dir, which equals the half-width along
            // dir when dir lies along a box axis.
            double half = Math.Abs(linkTransform.OfVector(box.Max - box.Min).DotProduct(dir)) / 2;
            // Example: with p1 at (0,0), a column centre at (10,0) and a box 2 wide along x,
            // onLine is (10,0), half is 1 and the result is (9,0).
            return onLine - dir * half;
        }

        /// <summary>
        /// 创建过滤器，选择族
        /// </summary>
        internal class MepCurveSelectFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                if (elem is FamilyInstance && elem.Category != null &&
                  (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting ||
                  elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting))
                {
                    return true;
                }
                else
                {
                    return true;
                }

            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        }

        internal class MepCurveSelectFilter2 : ISelectionFilter
        {
            /// <summary>
            /// Lets through only elements in the pipe or duct curve categories; elements without a
            /// category are refused.
            /// </summary>
            public bool AllowElement(Element elem)
            {
                if (elem.Category != null &&
                  (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeCurves ||
                  elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctCurves))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        }

        /// <summary>
        /// 创建过滤器，选择连接墙和柱
        /// </summary>
        private class LinkWallColumnSelectFilter : ISelectionFilter
        {
            /// <summary>
            /// Set by Execute before the pick. Only its Document, the host, is read, to resolve
            /// each reference's ElementId.
            /// </summary>
            public Autodesk.Revit.DB.RevitLinkInstance instance;
            public bool AllowElement(Element elem)
            {
                // During a LinkedElement pick, Revit passes the link instance itself to
                // AllowElement. It has to pass for any linked element to be reachable.
                if (elem is RevitLinkInstance)
                {
                    return true;
                }
                if (elem.Category != null &&
                  (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls ||
                  elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralColumns))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// 如果链接模型的构件能突出，则必须考虑构件能选择。原来那种只考虑链接模型的墙不可取
            /// </summary>
            public bool AllowReference(Reference reference, XYZ position)
            {
                //获取reference整个链接模型
                if (construction.closedDevelopEdition() == true) {
                    return false; 
                }
                // Apart from the closedDevelopEdition case, every path returns true, whether or
                // not the reference belongs to a link.
                Document doc = instance.Document;
                RevitLinkInstance link = doc.GetElement(reference.ElementId) as RevitLinkInstance;
                if (null == link)
                    return true;
                Document linkDoc = link.GetLinkDocument();
                if (null == linkDoc)
                    return true;
                return true;
            }
        }
    }
}
