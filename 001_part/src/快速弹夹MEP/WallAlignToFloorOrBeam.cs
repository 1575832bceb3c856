using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace 快速弹夹MEP
{
    /// <summary>
    /// Aligns walls to a floor or beam: each picked wall gets an unconnected height that ends at
    /// the underside of the lowest floor or beam above it whose plan box overlaps the wall's.
    /// </summary>
    public class WallAlignToFloorOrBeam
    {
        public bool isPick = false;//true:点选 false:框选

        public void Execute(UIDocument uidoc)
        {
            Document doc = uidoc.Document;
            try
            {
                List<Wall> walls;
                if (isPick)
                {
                    walls = new List<Wall> { doc.GetElement(uidoc.Selection.PickObject(ObjectType.Element, "请选择墙")) as Wall };
                }
                else
                {
                    walls = uidoc.Selection.PickElementsByRectangle("请框选墙").OfType<Wall>().ToList();
                }
                // 候选为楼板和梁，没有包围盒的跳过
                var tops = new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements()
                    .Where(e => e is Floor || e.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                    .Select(e => e.get_BoundingBox(null)).Where(b => b != null).ToList();

                using (Transaction trans = new Transaction(doc, "墙对齐到板或梁"))
                {
                    trans.Start();
                    foreach (Wall wall in walls.Where(w => w != null))
                    {
                        BoundingBoxXYZ box = wall.get_BoundingBox(null);
                        if (box == null) continue;
                        // 上方指底面高于墙底，取最低的底面
                        var above = tops.Where(b => b.Min.Z > box.Min.Z
                            && b.Min.X < box.Max.X && b.Max.X > box.Min.X
                            && b.Min.Y < box.Max.Y && b.Max.Y > box.Min.Y).ToList();
                        if (above.Count == 0) continue;
                        double bottom = above.Min(b => b.Min.Z);
                        wall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE)?.Set(ElementId.InvalidElementId);
                        wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM)?.Set(bottom - box.Min.Z);
                    }
                    trans.Commit();
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
        }
    }
}
