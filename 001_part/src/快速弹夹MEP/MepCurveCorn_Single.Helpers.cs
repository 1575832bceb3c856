using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

namespace 快速弹夹MEP
{
    /// <summary>
    /// The part of MepCurveCorn_Single that joins the pipes to the elbow again; MepBranchChangedWpf
    /// uses the static members for its own fittings.
    /// </summary>
    internal partial class MepCurveCorn_Single
    {
        /// <summary>
        /// Keeps the pipe's end farther from the elbow and draws it to the elbow's free connector
        /// nearest the far end of line (the side of the piece that was cut away), joins the two and
        /// returns the line written.
        /// </summary>
        private Line adjustLine(Document doc, Element elbow, Element elem, Line line, XYZ point)
        {
            Connector conn = getNearestConnector((elbow as FamilyInstance).MEPModel.ConnectorManager.UnusedConnectors, line.GetEndPoint(1));
            Line result = Line.CreateBound(getFarEnd((elem.Location as LocationCurve).Curve, conn.Origin), conn.Origin);
            joinToConnector(elem, result, conn);
            return result;
        }

        /// <summary>
        /// Keeps the pipe's end farther from the elbow and draws it to the elbow's free connector
        /// nearest the far end of line, then joins them. With setAngle the elbow's angle parameter
        /// takes h degrees.
        /// </summary>
        private void adjustLine2(Document doc, Element elbow, Element elem, Line line, double h, bool setAngle)
        {
            Connector conn = getNearestConnector((elbow as FamilyInstance).MEPModel.ConnectorManager.UnusedConnectors, line.GetEndPoint(1));
            XYZ far = getFarEnd((elem.Location as LocationCurve).Curve, conn.Origin);
            joinToConnector(elem, Line.CreateBound(far, conn.Origin), conn);
            if (setAngle)
            {
                setFittingAngle(elbow as FamilyInstance, h);
            }
        }

        /// <summary>
        /// 3-argument form (MepBranchChangedWpf): moves the fitting onto the start of the line and
        /// sets its angle to dAngel degrees.
        /// </summary>
        internal static void adjustLine(FamilyInstance fl, Line line, double dAngel)
        {
            moveFitting(fl, line.GetEndPoint(0));
            setFittingAngle(fl, dAngel);
        }

        /// <summary>
        /// The connector of the set whose origin is nearest the point; null for an empty set.
        /// </summary>
        internal static Connector getNearestConnector(ConnectorSet conns, XYZ point)
        {
            Connector nearest = null;
            foreach (Connector c in conns)
            {
                if (nearest == null || c.Origin.DistanceTo(point) < nearest.Origin.DistanceTo(point))
                {
                    nearest = c;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The end of the curve farther from the point.
        /// </summary>
        internal static XYZ getFarEnd(Curve curve, XYZ point)
        {
            return curve.GetEndPoint(0).DistanceTo(point) > curve.GetEndPoint(1).DistanceTo(point) ? curve.GetEndPoint(0) : curve.GetEndPoint(1);
        }

        //改线并连到连接件
        private void joinToConnector(Element elem, Line line, Connector conn)
        {
            ChangeLine(elem, line);
            getNearestConnector((elem as MEPCurve).ConnectorManager.Connectors, conn.Origin).ConnectTo(conn);
        }

        //管件移到点
        private static void moveFitting(FamilyInstance fl, XYZ point)
        {
            LocationPoint lp = fl.Location as LocationPoint;
            lp.Move(point.Subtract(lp.Point));
        }

        /// <summary>
        /// Elbow families carry their angle as the instance parameter "角度" (radians inside
        /// Revit); a family without a writable one keeps its angle.
        /// </summary>
        private static void setFittingAngle(FamilyInstance fl, double angle)
        {
            Parameter p = fl.LookupParameter("角度");
            if (p != null && !p.IsReadOnly)
            {
                p.Set(angle * Math.PI / 180);
            }
        }

        //系统类型
        private ElementId GetSystemClassificationParam(Document doc, Element elem)
        {
            MEPSystem system = (elem as MEPCurve)?.MEPSystem;
            return system == null ? ElementId.InvalidElementId : system.GetTypeId();
        }

        //类型（实例的类型）
        private ElementId GetDirectorSizesParam(Document doc, Element elem)
        {
            return elem.GetTypeId();
        }

        //类型（类型参数）
        private ElementId GetDirectorSizesParam2(Document doc, Element elem)
        {
            Parameter p = elem.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
            return p == null ? ElementId.InvalidElementId : p.AsElementId();
        }

        private ElementId GetTypeId(Document doc, Element elem)
        {
            return doc.GetElement(elem.Id).GetTypeId();
        }
    }

    /// <summary>
    /// Shared state between MepCurveCornWPF (the angle, the elbow ids) and the MepCurveCorn_Single
    /// command; ModelessFormRef is the open window, null once it is closed.
    /// </summary>
    public static class ModelessForm_Main
    {
        public static double angle = 90;
        //待调整的弯头
        public static List<ElementId> passList = new List<ElementId>();
        public static List<ElementId> ids3 = new List<ElementId>();
        public static List<ElementId> idsss = new List<ElementId>();
        //打开的 MepCurveCornWPF 窗口，关闭后为 null
        public static object ModelessFormRef;
    }

    public static class TransactionUtils
    {
        /// <summary>
        /// Runs func in its own transaction and returns its result; an exception rolls it back.
        /// </summary>
        public static T ExecuteInTransaction<T>(Document doc, Func<T> func)
        {
            using (Transaction trans = new Transaction(doc, "快速弹夹"))
            {
                trans.Start();
                T result = func();
                trans.Commit();
                return result;
            }
        }
    }

    public static class ProcessingUtils
    {
        /// <summary>
        /// Splits the curve at the point and returns the new piece (from the point to the old end,
        /// with that end's connections) first, then the original (its start to the point). A
        /// conduit, which Revit cannot break, is copied and both lines are set.
        /// </summary>
        public static IList<Element> SliceMEPCurve(Document doc, ElementId id, XYZ point)
        {
            MEPCurve curve = doc.GetElement(id) as MEPCurve;
            if (!(curve is Conduit))
            {
                // 管道和风管按 MepCurveSplit 的方式打断
                IList<MEPCurve> two = new 快速弹夹.MepCurveSplit().SliceMEPCurveIntoTwo(curve, point, doc);
                return new List<Element> { two[1], two[0] };
            }
            LocationCurve lc = curve.Location as LocationCurve;
            XYZ start = lc.Curve.GetEndPoint(0), end = lc.Curve.GetEndPoint(1);
            ElementId newId = ElementTransformUtils.CopyElement(doc, id, XYZ.Zero).First();
            lc.Curve = Line.CreateBound(start, point);
            (doc.GetElement(newId).Location as LocationCurve).Curve = Line.CreateBound(point, end);
            return new List<Element> { doc.GetElement(newId), curve };
        }
    }

    public static class SpaceManagementUtils
    {
        public static ElementId GetMEPCurveId(MEPCurve curve)
        {
            return curve.Id;
        }
    }
}
