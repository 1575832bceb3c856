using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace 快速弹夹
{
    /// <summary>
    /// 授权检查、插件开关，以及管线底对齐
    /// </summary>
    public static class construction
    {
        /// <summary>
        /// True makes LinkMepCurve skip the tee and only update the progress bar and usage count.
        /// </summary>
        public static bool LinkMepCableBest = false;

        /// <summary>
        /// A debug flag; cmdMepUnderFloorDistance.Start sets it back to false after each run.
        /// </summary>
        public static bool closedLogDebuger1 = false;

        /// <summary>
        /// Whether the last alignment compared the bottoms of the insulation layers, so that
        /// BackMessage reports the bottom that was aligned.
        /// </summary>
        internal static bool lastWithInsulation = false;

        /// <summary>
        /// True once the licence that WebAPI holds has run out, or when its end date cannot be
        /// read. The dates are China Standard Time (UTC+8).
        /// </summary>
        public static bool closedTimeEdition()
        {
            DateTime? endDate = getLicenceDate(WebAPI.getEndDate());
            return endDate == null || getChinaNow() >= endDate.Value;
        }

        /// <summary>
        /// True outside the licence period (before its start date or once it has run out).
        /// </summary>
        public static bool closedDevelopEdition()
        {
            DateTime? startDate = getLicenceDate(WebAPI.GetValue("天牛_开始日期"));
            return startDate == null || getChinaNow() < startDate.Value || closedTimeEdition();
        }

        /// <summary>
        /// 读取授权日期，例如 "中国标准时间 2025/7/15 0:00:00"；读不出时返回 null
        /// </summary>
        private static DateTime? getLicenceDate(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            string dateText = text.Replace("中国标准时间", "").Trim();
            DateTime date;
            if (DateTime.TryParseExact(dateText, "yyyy/M/d H:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return null;
        }

        private static DateTime getChinaNow()
        {
            return DateTime.UtcNow.AddHours(8);
        }

        /// <summary>
        /// True for an instance of a family that LockFamily locked: the family document holds
        /// the model text "P" + password that LockFamily.SavePassword writes.
        /// </summary>
        public static bool IsEncode(Document doc, Element elem)
        {
            FamilyInstance fi = elem as FamilyInstance;
            Family family = fi?.Symbol?.Family;
            if (family == null || !family.IsEditable || family.IsInPlace)
            {
                return false;
            }
            Document familyDoc = doc.EditFamily(family);
            try
            {
                return new FilteredElementCollector(familyDoc)
                    .OfClass(typeof(ModelText))
                    .Cast<ModelText>()
                    .Any(x => x.Text != null && x.Text.StartsWith("P"));
            }
            finally
            {
                familyDoc.Close(false);
            }
        }

        /// <summary>
        /// 管线底对齐：把选中的管线或族实例的底部对齐到与它相连的管线的底部（不计保温层）
        /// </summary>
        public static void AlignMep(UIDocument uidoc, Document doc, Reference reference, Element elem, out bool? changed)
        {
            AlignMepBottom(uidoc, doc, reference, elem, false, out changed);
        }

        /// <summary>
        /// Moves elem up or down so that its bottom (with insulation, its insulation's bottom)
        /// is level with the bottom of the MEP curve joined to it, directly or through a fitting.
        /// With several joined curves, the one joined nearest the picked point is taken. changed
        /// is false when nothing is joined or the bottoms are already level.
        /// </summary>
        internal static void AlignMepBottom(UIDocument uidoc, Document doc, Reference reference, Element elem, bool withInsulation, out bool? changed)
        {
            changed = false;
            lastWithInsulation = withInsulation;
            XYZ pickPoint = reference?.GlobalPoint;
            Element target = null;
            double nearest = double.MaxValue;
            foreach (Connector connector in getConnectors(elem))
            {
                foreach (MEPCurve other in getJoinedCurves(connector, elem))
                {
                    double distance = pickPoint == null ? 0 : connector.Origin.DistanceTo(pickPoint);
                    if (distance < nearest)
                    {
                        nearest = distance;
                        target = other;
                    }
                }
            }
            if (target == null)
            {
                return;
            }

            double move = getBottom(doc, target, withInsulation) - getBottom(doc, elem, withInsulation);
            if (Math.Abs(move) < 1e-6)
            {
                return;
            }
            using (Transaction t = new Transaction(doc, "管线底对齐"))
            {
                t.Start();
                ElementTransformUtils.MoveElement(doc, elem.Id, new XYZ(0, 0, move));
                t.Commit();
            }
            changed = true;
            uidoc.RefreshActiveView();
        }

        /// <summary>
        /// 构件的连接件：管线的两端，族实例的 MEPModel 连接件
        /// </summary>
        private static IEnumerable<Connector> getConnectors(Element elem)
        {
            ConnectorManager manager = elem is MEPCurve ? (elem as MEPCurve).ConnectorManager : (elem as FamilyInstance)?.MEPModel?.ConnectorManager;
            if (manager == null)
            {
                return new List<Connector>();
            }
            return manager.Connectors.Cast<Connector>().Where(c => c.ConnectorType == ConnectorType.End).ToList();
        }

        /// <summary>
        /// The MEP curves joined at this connector: a curve connected to it, or the curves on
        /// the other connectors of a fitting connected to it.
        /// </summary>
        private static IEnumerable<MEPCurve> getJoinedCurves(Connector connector, Element elem)
        {
            foreach (Connector joined in connector.AllRefs)
            {
                if (joined.ConnectorType != ConnectorType.End || joined.Owner.Id == elem.Id)
                {
                    continue;
                }
                if (joined.Owner is MEPCurve)
                {
                    yield return joined.Owner as MEPCurve;
                    continue;
                }
                foreach (Connector fittingConnector in getConnectors(joined.Owner))
                {
                    if (fittingConnector == joined)
                    {
                        continue;
                    }
                    foreach (Connector far in fittingConnector.AllRefs)
                    {
                        if (far.ConnectorType == ConnectorType.End && far.Owner is MEPCurve && far.Owner.Id != elem.Id)
                        {
                            yield return far.Owner as MEPCurve;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 管线截面的半高：矩形、椭圆取高度的一半，圆形取直径的一半
        /// </summary>
        internal static double getHalfSize(MEPCurve mep)
        {
            Connector end = mep.ConnectorManager.Lookup(0);
            if (end != null && end.Shape != ConnectorProfileType.Round)
            {
                return mep.Height / 2;
            }
            return mep.Diameter / 2;
        }

        /// <summary>
        /// 构件底部的高度（内部单位）：管线取中点高度减半高，族实例取各连接件的最低处；
        /// withInsulation 时再减去保温层厚度
        /// </summary>
        internal static double getBottom(Document doc, Element elem, bool withInsulation)
        {
            double bottom;
            if (elem is MEPCurve)
            {
                Curve curve = fenroniaUsed.GetCurve(elem as MEPCurve);
                bottom = fenroniaUsed.getMid(curve.GetEndPoint(0), curve.GetEndPoint(1)).Z - getHalfSize(elem as MEPCurve);
            }
            else
            {
                bottom = getConnectors(elem)
                    .Select(c => c.Origin.Z - (c.Shape == ConnectorProfileType.Round ? c.Radius : c.Height / 2))
                    .DefaultIfEmpty(((elem.Location as LocationPoint)?.Point ?? XYZ.Zero).Z)
                    .Min();
            }
            if (withInsulation)
            {
                bottom -= InsulationLiningBase.GetInsulationIds(doc, elem.Id)
                    .Select(id => doc.GetElement(id) as InsulationLiningBase)
                    .Where(x => x != null)
                    .Select(x => x.Thickness)
                    .DefaultIfEmpty(0)
                    .Max();
            }
            return bottom;
        }
    }

    /// <summary>
    /// 防误操作：未授权时不能执行
    /// </summary>
    public static class avoidWrongOperation
    {
        /// <summary>
        /// The result of the last ReturnExec: null before any check, true while licensed,
        /// otherwise false.
        /// </summary>
        public static bool? freeGoOn { get; private set; }

        /// <summary>
        /// True only when the licence that WebAPI holds is in force.
        /// </summary>
        public static bool ReturnExec(string fileName)
        {
            freeGoOn = !construction.closedTimeEdition();
            return freeGoOn == true;
        }
    }

    /// <summary>
    /// 管线底对齐（计保温层）
    /// </summary>
    public static class jdHelperFuncs
    {
        /// <summary>
        /// The same as construction.AlignMep, but the bottoms compared are those of the
        /// insulation layers.
        /// </summary>
        public static void AlignMep(UIDocument uidoc, Document doc, Reference reference, Element elem, out bool? changed)
        {
            construction.AlignMepBottom(uidoc, doc, reference, elem, true, out changed);
        }
    }

    /// <summary>
    /// 标高（楼层）列表，供尺寸标记使用
    /// </summary>
    public static class DimensionHelper
    {
        /// <summary>
        /// The levels of the document, lowest first, filled by BackMessage.setThinBaseOption1OK.
        /// </summary>
        public static List<Level> layerList = new List<Level>();
    }

    /// <summary>
    /// 把操作结果反馈给用户
    /// </summary>
    public class BackMessage
    {
        /// <summary>
        /// Selects the aligned element and shows its bottom height above its level in mm: the
        /// bottom of its insulation when the last alignment counted the insulation.
        /// </summary>
        public void MepCurveAlignChangeMessage(UIDocument uidoc, Document doc, Reference reference, Element elem)
        {
            uidoc.Selection.SetElementIds(new List<ElementId> { elem.Id });
            Level level = doc.GetElement(elem.LevelId) as Level;
            double bottom = construction.getBottom(doc, elem, construction.lastWithInsulation) - (level == null ? 0 : level.Elevation);
            double bottomMm = UnitUtils.ConvertFromInternalUnits(bottom, UnitTypeId.Millimeters);
            TaskDialog.Show("提示", "管线底部距标高：" + Math.Round(bottomMm) + " mm");
        }

        /// <summary>
        /// Fills DimensionHelper.layerList with the document's levels, lowest first; Start clears
        /// it after its run.
        /// </summary>
        public static void setThinBaseOption1OK(Document doc, MEPCurve mep, View3D view)
        {
            DimensionHelper.layerList.AddRange(new FilteredElementCollector(doc)
                .OfClass(typeof(Level))
                .Cast<Level>()
                .OrderBy(l => l.Elevation));
        }
    }
}
