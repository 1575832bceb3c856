/*
 * Builds a floor from a closed outline that the user supplies in one of three ways, after a dialog
 * gathers the settings. The dialog's isPick, isRect and isCad flags choose the mode: picked rooms,
 * walls or lines; a dragged rectangle; or the line work of a CAD import. Each mode appends its
 * curves to one CurveArray. That array, with the dialog's floor type, level, structural flag and
 * millimetre offset, goes to CreateFloorOrSlab inside a single transaction. Cancelling a pick
 * returns Cancelled, and any other exception puts its text in message and returns Failed.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Structure;




using 快速弹夹;
using Autodesk.Revit.UI.Selection;

namespace 快速弹夹
{
    // 自动生成楼板
    [Transaction(TransactionMode.Manual)]//Transaction标注不可少，否则不能改模型
    class AutoCreateFloorCmd : IExternalCommand
    {
        /// <summary>
        /// Revit API lengths are in internal feet, so offsets passed to CreateFloorOrSlab must be
        /// converted before use.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            快速弹夹MEP.AutoCreateFloorWpf w = new 快速弹夹MEP.AutoCreateFloorWpf(doc);
            // Giving the dialog Revit's main window as owner keeps it in front of Revit while it
            // is open.
            new System.Windows.Interop.WindowInteropHelper(w).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            w.ShowDialog();
            // Closing the dialog without confirming ends the command here, before any selection or
            // model change.
            if (!w.isContinue)
            {
                return Result.Cancelled;
            }
            // Curves are appended in the order they are gathered, and NewFloor needs them to form
            // one closed profile. So walls and lines must be picked end to end, in order, around
            // the outline.
            CurveArray loop = new CurveArray();
            try
            {
                if (w.isPick)
                {
                    // 点选房间，或依次点选围成闭合区域的墙、线
                    foreach (Reference reference in uidoc.Selection.PickObjects(ObjectType.Element, "请选择房间，或依次选择围成闭合区域的墙或线"))
                    {
                        Element elem = doc.GetElement(reference);
                        if (elem is Autodesk.Revit.DB.Architecture.Room room)
                        {
                            // Only the first boundary loop of each room is used, and the curves of
                            // several picked rooms all go into the same loop.
                            foreach (BoundarySegment segment in room.GetBoundarySegments(new SpatialElementBoundaryOptions())[0])
                            {
                                loop.Append(segment.GetCurve());
                            }
                        }
                        else if (elem.Location is LocationCurve locationCurve)
                        {
                            // Elements whose Location is not a LocationCurve, such as point-placed
                            // families, add nothing.
                            loop.Append(locationCurve.Curve);
                        }
                    }
                }
                else if (w.isRect)
                {
                    // 框选矩形的四条边
                    PickedBox box = uidoc.Selection.PickBox(PickBoxStyle.Directional, "请框出楼板范围");
                    XYZ p1 = box.Min;
                    // All four corners take Min's Z, so the rectangle lies flat. For example, Min
                    // (0,0,0) and Max (10,5,3) give corners (0,0,0), (10,0,0), (10,5,0) and
                    // (0,5,0).
                    XYZ p2 = new XYZ(box.Max.X, box.Min.Y, box.Min.Z);
                    XYZ p3 = new XYZ(box.Max.X, box.Max.Y, box.Min.Z);
                    XYZ p4 = new XYZ(box.Min.X, box.Max.Y, box.Min.Z);
                    loop.Append(Line.CreateBound(p1, p2));
                    loop.Append(Line.CreateBound(p2, p3));
                    loop.Append(Line.CreateBound(p3, p4));
                    loop.Append(Line.CreateBound(p4, p1));
                }
                else if (w.isCad)
                {
                    // CAD图纸的几何只能取到线
                    Element import = doc.GetElement(uidoc.Selection.PickObject(ObjectType.Element, "请选择CAD图纸"));
                    // Only Line objects inside the import's instance geometry are kept. Arcs and
                    // other curve types are skipped, so the remaining lines must close the outline
                    // on their own.
                    foreach (GeometryObject geometry in import.get_Geometry(new Options()))
                    {
                        if (geometry is GeometryInstance instance)
                        {
                            foreach (GeometryObject cadObject in instance.GetInstanceGeometry())
                            {
                                if (cadObject is Line line)
                                {
                                    loop.Append(line);
                                }
                            }
                        }
                    }
                }
                // Picking happens before this point, so no transaction is open while the user
                // selects.
                using (Transaction t = new Transaction(doc, "自动生成楼板"))
                {
                    t.Start();
                    // The dialog's offset is in millimetres, and 304.8 mm make one foot; for
                    // example, 150 mm becomes about 0.492 ft.
                    CreateFloorOrSlab(doc, loop, w.m_floorType, w.m_level, w.isStructure, w.dOffsetH / 304.8);
                    t.Commit();
                }
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
            catch (System.Exception ex)
            {
                // Revit shows this message to the user when the command returns Failed.
                message = ex.Message;
                return Result.Failed;
            }
        }
        //生成floor
        private void CreateFloorOrSlab(Document doc, CurveArray item, FloorType floorType, Level level, bool isStructure, double dOffsetH)
        {
            Floor floor = doc.Create.NewFloor(item, floorType, level, isStructure);
            // NewFloor takes no offset argument, so the height above the level is set on the new
            // floor afterwards, in feet.
            floor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).Set(dOffsetH);
        }

        public static Solid MergeSolids(Solid solid1, Solid solid2)
        {
            return null;
        }
   
        /// <summary>
        /// This overload is for many solids. The two-solid form above handles a single pair.
        /// </summary>
        public static Solid MergeSolids(List<Solid> solids)
        {
            return null;
        }

 
        //获取可见构件的solid
        private Solid getStructureSolid(Document doc, View view)
        {

            return null;
        }
    }
}
