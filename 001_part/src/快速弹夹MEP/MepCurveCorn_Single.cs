/*
 * Revit command that reshapes pipes at picked elbows to a chosen angle. Execute fills the static
 * ModelessForm_Main.passList by picking when it is empty, asks for the angle with MepCurveCornWPF,
 * and runs getStart inside one transaction group. getStart walks the elbows in alternating cases.
 * For each elbow it slices the first attached pipe at its middle with SliceMEPCurveIntoTwo,
 * deletes the piece next to the elbow, and reshapes the rest with adjustLine or adjustLine2. The
 * fields new_P, new_P_1 and new_line carry points and lines between these steps, and passList is
 * cleared on every exit so each run picks anew.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Plumbing;
using System.Collections.Generic;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;

namespace 快速弹夹MEP
{
    [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    internal partial class MepCurveCorn_Single : IExternalCommand
    {
        private double angleH;
        /// <summary>
        /// Written by getStart and by ChangeLine2; ChangeLine2 leaves the start of the curve it
        /// just wrote here.
        /// </summary>
        private XYZ new_P_1;

        private Line new_line;
        private XYZ new_P;
        private bool transfer = false;
        private double angleDirect;

        private Line line3;

        /// <summary>
        /// With passList empty the elbows are picked; MepCurveCornWPF gives the angle, and closing it
        /// without confirming returns Cancelled.
        /// On any exception the group is disposed without Assimilate, which rolls back all of its
        /// transactions, and the command returns Cancelled.
        /// </summary>
        Result IExternalCommand.Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;

            try
            {
                //未传入弯头时，点选弯头
                if (ModelessForm_Main.passList.Count == 0)
                {
                    // DuctSelectionFilter accepts every element, so any element can be picked; its
                    // id is appended to the shared passList.
                    foreach (Reference r in uidoc.Selection.PickObjects(ObjectType.Element, new DuctSelectionFilter(), "请选择弯头"))
                    {
                        ModelessForm_Main.passList.Add(r.ElementId);
                    }
                }
                //选择角度，确认按钮关闭窗口
                MepCurveCornWPF w = new MepCurveCornWPF();
                // Owning the dialog by Revit's main window keeps it in front of Revit while it is
                // open.
                new System.Windows.Interop.WindowInteropHelper(w).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                // Returning here still runs finally, so passList is cleared even when nothing
                // changed.
                if (w.ShowDialog() != true) return Result.Cancelled;
                using (TransactionGroup tg = new TransactionGroup(doc, "调整单个弯头"))
                {
                    tg.Start();
                    getStart(doc, uidoc, ModelessForm_Main.angle, angleH);
                    tg.Assimilate(); // Commit the group now

                    //关闭对话框
                    (ModelessForm_Main.ModelessFormRef as MepCurveCornWPF)?.Close();
                    return Result.Succeeded;
                }
            }
            catch
            {
                // This is the TaskDialog helper below, not a WPF dialog.
                ShowDialog("失败");
                return Result.Cancelled;
            }
            finally
            {
                //弯头只调整一次，下次重新点选
                ModelessForm_Main.passList.Clear();
            }

        }

        /// <summary>
        /// Elbows from passList are handled in pairs. i alternates 1,2, so odd positions go through
        /// case 1 and even positions through case 2. Each pipe keeps its far end and ends joined to
        /// the elbow; case 2 first moves its pipe by one unit and sets the elbow's angle to h.
        /// </summary>
        public void getStart(Document doc, UIDocument uidoc, double h, double angleH)
        {
            Line line1;
            Line line2;
            Element child;
            // i selects the case for the next elbow and resets to 1 after case 2, so a list of odd
            // length ends with an elbow handled by case 1.
            int i = 1;

            foreach (ElementId item in ModelessForm_Main.passList)
            {
                //点击弯头
                Element elbow = doc.GetElement(item);
                //弯头的插入点P，构造线段line2
                XYZ P = ((LocationPoint)elbow.Location).Point;

                //与弯头相连的管道
                ICollection<ElementId> ids = new List<ElementId>();
                // ids collects every owner joined to the elbow other than the elbow itself, in
                // connector order; only the first one is used below.
                foreach (Connector conn in (elbow as FamilyInstance).MEPModel.ConnectorManager.Connectors)
                {
                    foreach (Connector refConn in conn.AllRefs)
                    {
                        if (refConn.Owner.Id != elbow.Id) ids.Add(refConn.Owner.Id);
                    }
                }
                switch (i)
                {
                    case 1:
                        //提示pick the search direction
                        child = doc.GetElement(ids.ElementAt(0));
                        // Slices the first attached pipe at its middle (it ends at the elbow's
                        // connector, so P is not on it). Piece 0 is the piece nearer P; its midpoint
                        // gives line1, and that piece is then deleted.
                        IList<MEPCurve> twoSplitPipe = SliceMEPCurveIntoTwo(child as MEPCurve, (child.Location as LocationCurve).Curve.Evaluate(0.5, true), P, XYZ.Zero, doc);
                        line1 = Line.CreateBound(P, (twoSplitPipe[0].Location as LocationCurve).Curve.Evaluate(0.5, true));
                        //余下的一段
                        child = twoSplitPipe[1];

                        //选择方向
                        Transaction trans = new Transaction(doc, "移动元素");

                        trans.Start();
                        doc.Delete(twoSplitPipe[0].Id);
                        // new_P and new_P_1 sit one unit on either side of the remaining piece's
                        // midpoint, along line1.
                        new_P = (child.Location as LocationCurve).Curve.Evaluate(0.5, true).Add(line1.Direction);
                        new_P_1 = (child.Location as LocationCurve).Curve.Evaluate(0.5, true).Add(line1.Direction.Negate());
                        trans.Commit();

                        trans.Start();
                        // The result of adjustLine is kept in the new_line field.
                        new_line = adjustLine(doc, elbow, child, line1, new_P);
                        trans.Commit();
                        i++;
                        break;
                    case 2:
                        //提示pick the search direction
                        child = doc.GetElement(ids.ElementAt(0));
                        IList<MEPCurve> twoSplitPipe2 = SliceMEPCurveIntoTwo(child as MEPCurve, (child.Location as LocationCurve).Curve.Evaluate(0.5, true), P, XYZ.Zero, doc);
                        line2 = Line.CreateBound(P, (twoSplitPipe2[0].Location as LocationCurve).Curve.Evaluate(0.5, true));
                        //余下的一段
                        child = twoSplitPipe2[1];

                        //选择方向
                        using (Transaction trans1 = new Transaction(doc, "移动元素"))
                        {
                            trans1.Start();
                            doc.Delete(twoSplitPipe2[0].Id);
                            trans1.Commit();
                        }

                        // When the Y of line2.Direction is positive the direction is negated, so
                        // direction2 never has positive Y. A Y of 0 keeps it as is.
                        // new_P and new_P_1 lie one unit on either side of the remaining pipe's
                        // midpoint, new_P on the side of direction2.
                        XYZ direction2 = Math.Sign(line2.Direction.Y) > 0 ? line2.Direction.Negate() : line2.Direction;
                        new_P = (child.Location as LocationCurve).Curve.Evaluate(0.5, true).Add(direction2);
                        new_P_1 = (child.Location as LocationCurve).Curve.Evaluate(0.5, true).Add(direction2.Negate());

                        using (Transaction trans2 = new Transaction(doc, "移动元素"))
                        {
                            trans2.Start();
                            Line geomLine = Line.CreateBound(new_P, new_P_1);
                            // The move vector runs from new_P to new_P_1, which as a unit vector
                            // is −direction2, so its Y is never negative. line2.Direction (0,1,0)
                            // gives direction2 (0,−1,0) and a move of (0,1,0).
                            XYZ translationVector = geomLine.Direction;
                            child.Location.Move(translationVector);
                            //棕留位置管道,生成粽元素（与余下管道连接）
                            trans2.Commit();
                        }

                        using (Transaction trans1 = new Transaction(doc, "调弯头"))
                        {
                            trans1.Start();
                            // adjustLine2 receives h, the angle from the dialog, with true as its
                            // last argument.
                            adjustLine2(doc, elbow, child, line2, h, true);
                            trans1.Commit();
                        }
                        i = 1;
                        break;
                }
            }//各弯头调整结束

        }

        //循环，取两弯头直接的打断直线两点
        private Connector GetConnector(Element elem, XYZ xyz)
        {
            // Matches with Equals and applies no distance tolerance of its own; null when no
            // connector matches.
            ConnectorSetIterator it = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
            while (it.MoveNext())
            {
                Connector conn = it.Current as Connector;
                if (xyz.Equals(conn.Origin))
                {
                    return conn;
                }
            }

            return null;
        }

        private void ChangeLine(Element elem, Line line)
        {
            // Only Line locations are replaced. When the current start lies above its end, the new
            // line is written end-first, so a curve running from Z 10 down to Z 0 takes line's end
            // as its new start.
            LocationCurve curve2 = elem.Location as LocationCurve;
            if (curve2.Curve is Line)
            {
                if (curve2.Curve.GetEndPoint(0).Z > curve2.Curve.GetEndPoint(1).Z)
                {
                    curve2.Curve = Line.CreateBound(line.GetEndPoint(1), line.GetEndPoint(0));
                }
                else
                {
                    curve2.Curve = Line.CreateBound(line.GetEndPoint(0), line.GetEndPoint(1));
                }
                return;
            }
        }

        private void ChangeLine2(Document doc, Element elem, Line line, double angleDirect)
        {
            // A negative angleDirect writes line reversed and stores line's end; zero or positive
            // keeps its order and stores its start. Either way, new_P_1 is the new curve's start.
            LocationCurve curve2 = elem.Location as LocationCurve;
            if (angleDirect < 0)
            {
                curve2.Curve = Line.CreateBound(line.GetEndPoint(1), line.GetEndPoint(0));
                new_P_1 = line.GetEndPoint(1);
            }
            else
            {
                curve2.Curve = Line.CreateBound(line.GetEndPoint(0), line.GetEndPoint(1));
                new_P_1 = line.GetEndPoint(0);
            }
        }

        private XYZ PickPointOnMEPCurve(UIDocument uiDocument, MEPCurve mep, string promptTextWhilePickingPoint)
        {
            // Picks with nearest snap, then projects the point onto the pipe's curve, so the
            // result lies on the pipe.
            XYZ xyz = uiDocument.Selection.PickPoint(ObjectSnapTypes.Nearest);
            return (mep.Location as LocationCurve).Curve.Project(xyz).XYZPoint;
        }

        /// <summary>
        /// Only pipe and conduit instances are sliced; anything else returns an empty list. The
        /// location must be a Line.
        /// The slice is at FirstPoint, and the piece nearer SecondPoint comes first.
        /// </summary>
        private IList<MEPCurve> SliceMEPCurveIntoTwo(MEPCurve pipe, XYZ FirstPoint, XYZ SecondPoint, XYZ temp_P, Document document)
        {
            ElementCategoryFilter conduitFilter = new ElementCategoryFilter(BuiltInCategory.OST_Conduit);
            ElementCategoryFilter pipeFilter = new ElementCategoryFilter(BuiltInCategory.OST_PipeCurves);
            LogicalOrFilter conduitOrPipeFilter = new LogicalOrFilter(conduitFilter, pipeFilter);
            LogicalAndFilter instanceFilter = new LogicalAndFilter(conduitOrPipeFilter, new ElementIsElementTypeFilter(inverted: true));
            IList<MEPCurve> result = new List<MEPCurve>();
            if (pipe.Location is LocationCurve locationCurve && instanceFilter.PassesFilter(pipe))
            {
                Line curve = (Line)locationCurve.Curve;
                // The cut point is FirstPoint projected onto the pipe's line.
                XYZ intersectionPoint = curve.Project(FirstPoint).XYZPoint;
                //利用管道族\系统\类型\
                ElementId systemClassificationParam = GetSystemClassificationParam(document, pipe);
                ElementId directorSizesParam = GetDirectorSizesParam2(document, pipe);
                ElementId directorSizesParam2 = GetDirectorSizesParam(document, pipe);
                //利用管道上打断点
                IList<Element> source = TransactionUtils.ExecuteInTransaction(document, () => ProcessingUtils.SliceMEPCurve(document, SpaceManagementUtils.GetMEPCurveId(pipe), intersectionPoint));
                result = source.Cast<MEPCurve>().OrderBy(m => (m.Location as LocationCurve).Curve.Distance(SecondPoint)).ToList();
                // The id from GetDirectorSizesParam wins when it is valid and differs from the
                // other; otherwise the GetDirectorSizesParam2 value stays.
                directorSizesParam = ((directorSizesParam2 != directorSizesParam && ElementId.InvalidElementId != directorSizesParam2) ? directorSizesParam2 : directorSizesParam);
                // Pieces in the original pipe's system classification whose type differs from the
                // chosen id are switched to it, each in its own transaction.
                foreach (Element item in result
                    .Where((Element e) => GetSystemClassificationParam(document, e) == systemClassificationParam)
                    .Where((Element e) => GetTypeId(document, e) != directorSizesParam))
                {
                    TransactionUtils.ExecuteInTransaction(document, () => document.ChangeTypeId(item.Id, directorSizesParam));
                }
            }
            return result;
        }

        private string ShowDialog(string message)
        {
            TaskDialog dialog = new TaskDialog("弯头连接件");
            dialog.MainContent =message;
            // Only a Retry button is offered, and the message is returned unchanged.
            dialog.CommonButtons = TaskDialogCommonButtons.Retry;
            dialog.Show();
            return message;

        }

        private class DuctSelectionFilter : ISelectionFilter
        {
            /// <summary>
            /// Both methods accept everything, so picks through this filter are not restricted.
            /// </summary>
            public bool AllowElement(Element element)
            {
                return true;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return true;
            }
        }
    }
}
