using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace 快速弹夹
{
    /// <summary>
    /// 构件到楼板距离的射线检测
    /// </summary>
    public static class GeometryHelper
    {
        /// <summary>
        /// 当前模型中的楼板：取构件上到楼板的竖向距离不超过h的点
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <param name="elem">构件</param>
        /// <param name="view3d">射线检测所用的三维视图</param>
        /// <param name="floor">楼板</param>
        /// <param name="h">距离(英尺)</param>
        /// <returns>点集</returns>
        public static IList<XYZ> GetPoints(Document doc, Element elem, View3D view3d, Floor floor, double h)
        {
            // The intersector only targets this floor's faces. The predicate checks the element id
            // again on each hit.
            ReferenceIntersector intersector = new ReferenceIntersector(floor.Id, FindReferenceTarget.Face, view3d);
            return GetPoints(elem, view3d, h, intersector, r => r.ElementId == floor.Id);
        }

        /// <summary>
        /// 链接模型中的楼板：射线同时检测链接模型，只认floorDoc所属链接实例中的该楼板
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <param name="elem">构件</param>
        /// <param name="view3d">射线检测所用的三维视图</param>
        /// <param name="floor">链接模型中的楼板</param>
        /// <param name="h">距离(英尺)</param>
        /// <param name="floorDoc">楼板所在的链接文档</param>
        /// <returns>点集</returns>
        public static IList<XYZ> GetPoints(Document doc, Element elem, View3D view3d, Floor floor, double h, Document floorDoc)
        {
            // Hits inside links cannot be limited to one linked element up front, so all
            // references are collected and filtered afterwards.
            ReferenceIntersector intersector = new ReferenceIntersector(view3d);
            intersector.FindReferencesInRevitLinks = true;
            return GetPoints(elem, view3d, h, intersector, r =>
            {
                RevitLinkInstance linkInstance = doc.GetElement(r.ElementId) as RevitLinkInstance;
                // For a link hit, ElementId is the link instance in the host and LinkedElementId
                // is the element inside the link. Every instance of the same link document is
                // accepted.
                return linkInstance != null && linkInstance.GetLinkDocument() == floorDoc && r.LinkedElementId == floor.Id;
            });
        }

        /// <summary>
        /// 从构件的每个点向上、向下各发一条射线，命中楼板且距离不超过h的点入选
        /// </summary>
        private static IList<XYZ> GetPoints(Element elem, View3D view3d, double h, ReferenceIntersector intersector, System.Func<Reference, bool> isFloor)
        {
            List<XYZ> result = new List<XYZ>();
            foreach (XYZ point in GetElementPoints(elem, view3d))
            {
                // The ray upward is tried first. The break below adds each point at most once even
                // if both directions hit.
                foreach (XYZ direction in new[] { XYZ.BasisZ, XYZ.BasisZ.Negate() })
                {
                    bool isNear = intersector.Find(point, direction)
                                             .Any(x => isFloor(x.GetReference()) && x.Proximity <= h);
                    if (isNear)
                    {
                        result.Add(point);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 构件的检测点：定位线的分段点，或定位点，否则取三维视图中包围盒的八个角点
        /// </summary>
        private static IList<XYZ> GetElementPoints(Element elem, View3D view3d)
        {
            LocationCurve locationCurve = elem.Location as LocationCurve;
            if (locationCurve != null)
            {
                // Tessellate returns points along the curve. A straight line yields just its two
                // endpoints.
                return locationCurve.Curve.Tessellate();
            }

            LocationPoint locationPoint = elem.Location as LocationPoint;
            if (locationPoint != null)
            {
                return new List<XYZ> { locationPoint.Point };
            }

            List<XYZ> corners = new List<XYZ>();
            BoundingBoxXYZ box = elem.get_BoundingBox(view3d);
            // An element with no bounding box in this view contributes no points.
            if (box == null)
            {
                return corners;
            }
            foreach (double x in new[] { box.Min.X, box.Max.X })
            {
                foreach (double y in new[] { box.Min.Y, box.Max.Y })
                {
                    foreach (double z in new[] { box.Min.Z, box.Max.Z })
                    {
                        // box.Transform maps the box's local corners into model coordinates.
                        corners.Add(box.Transform.OfPoint(new XYZ(x, y, z)));
                    }
                }
            }
            return corners;
        }
    }
}
