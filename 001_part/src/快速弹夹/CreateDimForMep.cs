/*
 * Dimensions the length of one picked pipe or duct in the active view. Execute picks the curve
 * through MepCurveSelectFilter2 and reads from CreateDimForMepWpf an offset in millimetres and
 * whether to measure over the end fittings. It then builds a two-reference array. For each end,
 * getFittingReference goes from the curve's end connector to the fitting attached there and takes
 * that fitting's outer centerline end; when that yields nothing, GetReference takes the pipe
 * centerline's own end. The dimension line runs parallel to the pipe, shifted within the view
 * plane, and is created in a single transaction.
 */
using System;
using Autodesk;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using System.Windows;
using System.Windows.Controls;
using static 快速弹夹.CreateDimensionWithByFake;

namespace 快速弹夹
{
    /// <summary>
    /// Picks one pipe or duct and dimensions its length in the active view, from end to end or,
    /// when asked, over the fittings at its ends.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class CreateDimForMep : IExternalCommand
    {
        /// <summary>
        /// Returns Cancelled when the pick or the dialog is abandoned. Any other exception, such as
        /// a curve whose location is not a straight Line, is shown in a dialog and returns Failed.
        /// </summary>
        public Result Execute(
            ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;

            MepCurveSelectFilter2 f2 = new MepCurveSelectFilter2();
            try
            {
                Reference refer1 = uidoc.Selection.PickObject(ObjectType.Element, f2, "选取需要标记的管线");
                Element e1 = doc.GetElement(refer1);

                // When construction.closedTimeEdition() is true, the command stops right after the
                // pick, before any dialog or transaction.
                if (construction.closedTimeEdition() == true) { 
                MessageBox.Show("请重新选择构件"); return Result.Failed;
                }

                if (e1 is Duct || e1 is Pipe)
                {
                    CreateDimForMepWpf dimWindow = new CreateDimForMepWpf();
                    var handle = new System.Windows.Interop.WindowInteropHelper(dimWindow);
                    handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                    dimWindow.ShowDialog();
                    // isContinue becomes true only through the dialog's button or Enter, so
                    // closing the window any other way cancels.
                    if (!dimWindow.isContinue)
                    {
                        return Result.Cancelled;
                    }
                    double length;
                    // Text that does not parse leaves length at 0, so the dimension line then lies
                    // on the pipe's own axis.
                    double.TryParse(dimWindow.tb_length.Text, out length);

                    MEPCurve mepCurve = e1 as MEPCurve;
                    Line line = (mepCurve.Location as LocationCurve).Curve as Line;
                    XYZ dir = line.Direction;
                    ReferenceArray references = new ReferenceArray();
                    // 勾选管件时取两端管件的外侧链接点，没有管件的一端取管线端点
                    Reference ref0 = dimWindow.isHasFitting ? getFittingReference(mepCurve, line.GetEndPoint(0), dir.Negate()) : null;
                    Reference ref1 = dimWindow.isHasFitting ? getFittingReference(mepCurve, line.GetEndPoint(1), dir) : null;
                    // The end-0 side goes in first. It is searched against the reversed direction
                    // so that the outermost point at that end is chosen. A null from
                    // getFittingReference falls back to the pipe's own centerline end.
                    references.Append(ref0 ?? GetReference(mepCurve, dir.Negate()));
                    references.Append(ref1 ?? GetReference(mepCurve, dir));

                    // 尺寸线在视图平面内离开管线 length 毫米
                    View view = doc.ActiveView;
                    // Crossing the pipe direction with the view direction gives a vector in the
                    // view plane, perpendicular to the pipe. Dividing by 304.8 turns millimetres
                    // into the internal foot. Example: 500 mm gives 500 / 304.8 ≈ 1.64 ft.
                    XYZ offset = dir.CrossProduct(view.ViewDirection).Normalize() * (length / 304.8);
                    Line dimLine = Line.CreateBound(line.GetEndPoint(0) + offset, line.GetEndPoint(1) + offset);
                    using (Transaction t = new Transaction(doc, "管线标注"))
                    {
                        t.Start();
                        doc.Create.NewDimension(view, dimLine, references);
                        t.Commit();
                    }
                    return Result.Succeeded;
                }
                else if (e1 is FamilyInstance)
                {
                    return Result.Succeeded;
                }
                else
                {
                    TaskDialog.Show("提示", "请选择管道或者风道重新执行操作");
                    return Result.Failed;
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                TaskDialog.Show("提示", ex.ToString());
                return Result.Failed;
            }

        }
        /// <summary>
        /// 获取水管件的链接点
        /// </summary>
        private Autodesk.Revit.DB.Reference getFittingReference(MEPCurve mepCurve, XYZ endPoint, XYZ dir)
        {
            // This can fail at each step: no connector within 1e-4 ft of the end, nothing attached
            // to it, or an attached owner that is not a FamilyInstance. Any of these gives null,
            // and the caller then uses the pipe end.
            Connector connector = BackPipeNearConnectors(mepCurve, endPoint);
            FamilyInstance fitting = connector == null ? null : BackAlrefsConnectors(connector) as FamilyInstance;
            return fitting == null ? null : GetReference(fitting, dir);
        }

        /// <summary>
        /// 通过连接件获取相连的另一构件
        /// </summary>
        private Element BackAlrefsConnectors(Connector connector)
        {
            ConnectorSet alrefs = connector.AllRefs;
            // AllRefs can also list the curve's own connector. The owner test skips it and the
            // End-type test leaves out other connector kinds, so the first other element joined at
            // this end is returned, or null.
            foreach (Connector c1 in alrefs)
            {
                if (c1.ConnectorType == ConnectorType.End && c1.Owner.Id != connector.Owner.Id)
                {
                    return c1.Owner;
                }
            }
            return null;
        }

        private Connector BackPipeNearConnectors(MEPCurve elem, XYZ xyz)
        {
            ConnectorManager connectorManager = elem.ConnectorManager;
            ConnectorSet connectorSet = connectorManager.Connectors;
            foreach (Connector connector in connectorSet)
            {
                // The match is by position alone: the first connector whose origin lies within
                // 1e-4 ft of the given end point.
                if (connector.Origin.DistanceTo(xyz) < 1e-4)
                {
                    return connector;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取风管族的链接点
        /// </summary>
        private Reference GetReference(FamilyInstance fl, XYZ dir)
        {
            // 管件在 dir 方向最远的链接点
            XYZ farPoint = null;
            // Keeps the connector origin with the largest projection on dir. Example: with dir
            // (1,0,0) and connectors at x = 3 and x = 5, the one at x = 5 is kept.
            foreach (Connector c in fl.MEPModel.ConnectorManager.Connectors)
            {
                if (farPoint == null || c.Origin.DotProduct(dir) > farPoint.DotProduct(dir))
                    farPoint = c.Origin;
            }
            // 族的中心线端点参照取自族的符号几何
            Options options = new Options { ComputeReferences = true, IncludeNonVisibleObjects = true, View = fl.Document.ActiveView };
            // ComputeReferences makes the endpoint references usable for a dimension. Symbol
            // geometry is in family coordinates, so each curve end is moved by instance.Transform
            // before it is compared with the connector, which is in model coordinates.
            foreach (GeometryObject obj in fl.get_Geometry(options))
            {
                GeometryInstance instance = obj as GeometryInstance;
                if (instance == null || farPoint == null)
                    continue;
                foreach (GeometryObject symbolObj in instance.GetSymbolGeometry())
                {
                    Curve curve = symbolObj as Curve;
                    for (int i = 0; curve != null && i < 2; i++)
                    {
                        if (instance.Transform.OfPoint(curve.GetEndPoint(i)).DistanceTo(farPoint) < 1e-4)
                            return curve.GetEndPointReference(i);
                    }
                }
            }
            // Null when no symbol curve ends at the far connector; the caller then falls back to
            // the pipe's end.
            return null;
        }

        /// <summary>
        /// 获取风管的参照点
        /// </summary>
        private Reference GetReference(MEPCurve mepCurve, XYZ dir)
        {
            // 管线的中心线在 dir 方向的端点
            Options options = new Options { ComputeReferences = true, IncludeNonVisibleObjects = true, View = mepCurve.Document.ActiveView };
            foreach (GeometryObject obj in mepCurve.get_Geometry(options))
            {
                Line line = obj as Line;
                if (line == null)
                    continue;
                // The first Line in the curve's geometry is taken, and the end chosen is the one
                // its start-to-end vector points toward along dir. Example: with dir opposite to
                // the line, the dot product is negative and end 0 is returned.
                int end = (line.GetEndPoint(1) - line.GetEndPoint(0)).DotProduct(dir) > 0 ? 1 : 0;
                return line.GetEndPointReference(end);
            }
            // Null when the geometry holds no Line.
            return null;
        }
    }
}
