using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace 快速弹夹MEP
{
    /// <summary>
    /// Aligns MEP curves to a wall: the picked MEP curves are moved at right angles to the picked
    /// wall, in plan, until their centre line (isCenter) or their near edge lies distance away
    /// from the wall face on their side. With isLink the wall is picked in a linked model.
    /// </summary>
    public class Alighn_A1
    {
        public bool isCenter = false;//false:按边线对齐 true:按中线对齐
        public bool isLink = false;//false:本项目  true:链接项目
        public double distance = 0;//距墙面的距离（英尺）

        public void Execute(UIDocument uidoc)
        {
            Document doc = uidoc.Document;
            try
            {
                Reference picked = uidoc.Selection.PickObject(isLink ? ObjectType.LinkedElement : ObjectType.Element, isLink ? "请选择链接墙" : "请选择墙");
                //链接墙：取链接文档中的墙，定位线换到本项目坐标
                RevitLinkInstance link = isLink ? doc.GetElement(picked) as RevitLinkInstance : null;
                Wall wall = (link == null ? doc.GetElement(picked) : link.GetLinkDocument()?.GetElement(picked.LinkedElementId)) as Wall;
                if (wall == null || !((wall.Location as LocationCurve)?.Curve is Line wallLine))
                {
                    TaskDialog.Show("提示", "请选择直墙");
                    return;
                }
                if (link != null)
                {
                    wallLine = (Line)wallLine.CreateTransformed(link.GetTotalTransform());
                }
                var meps = uidoc.Selection.PickObjects(ObjectType.Element, "请选择管线").Select(r => doc.GetElement(r)).OfType<MEPCurve>().ToList();

                using (Transaction trans = new Transaction(doc, "管线对齐到墙"))
                {
                    trans.Start();
                    foreach (MEPCurve mep in meps)
                    {
                        XYZ mid = (mep.Location as LocationCurve).Curve.Evaluate(0.5, true);
                        // 管线在平面上到墙中心线的距离，在管线的高度上量取
                        XYZ origin = new XYZ(wallLine.GetEndPoint(0).X, wallLine.GetEndPoint(0).Y, mid.Z);
                        XYZ dir = new XYZ(wallLine.Direction.X, wallLine.Direction.Y, 0).Normalize();
                        XYZ onWall = origin.Add(dir.Multiply(mid.Subtract(origin).DotProduct(dir)));
                        XYZ side = mid.Subtract(onWall);
                        double fromCentre = side.GetLength();
                        // 圆形管线取直径（其他形状Revit不给直径），矩形取宽度
                        bool round = mep.ConnectorManager.Lookup(0)?.Shape == ConnectorProfileType.Round;
                        double half = round ? mep.Diameter / 2 : mep.Width / 2;
                        double target = wall.Width / 2 + (isCenter ? 0 : half) + distance;
                        ElementTransformUtils.MoveElement(doc, mep.Id, side.Normalize().Multiply(target - fromCentre));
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
