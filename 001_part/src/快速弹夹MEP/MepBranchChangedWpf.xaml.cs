/*
 * Modeless WPF window that reshapes pipe runs around MEP fittings. The OK button raises an
 * external event, and OnExecute then runs inside Revit to pick one fitting or box-select several.
 * With rb_two checked, each fitting goes to getStartTwo, which expects exactly two attached pipes.
 * Otherwise getStart takes fittings with three attached pipes and the angle from the 30/45/60/90
 * radio buttons. Both read the offset from TextboxHight into the shared dGaocha field, check that
 * the pipes share diameter and class, and then, in one transaction per fitting, copy the fitting,
 * rewrite pipe locations and rejoin connectors. The event is created in Window_Loaded and disposed
 * in Window_Closed, so a click outside that span raises nothing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace 快速弹夹MEP
{
    /// <summary>
    /// MepBranchChangedWpf.xaml 的交互逻辑
    /// </summary>
    public partial class MepBranchChangedWpf : System.Windows.Window
    {
        /// <summary>
        /// Public flags; OnExecute sets them from rb_two and rb_pick before each run.
        /// </summary>
        public bool isTwo = false;
        public bool isPick = false;
        private IntPtr active;
        /// <summary>
        /// Created in Window_Loaded; the external event lets OnExecute run where Revit accepts
        /// model changes, which a WPF click handler alone does not.
        /// </summary>
        private 快速弹夹.ExecuteEventHandler _executeEventHandler;
        private ExternalEvent _externalEvent;

        /// <summary>
        /// Offset read from TextboxHight. It is reset to 0 at the start of each getStart or
        /// getStartTwo call, and text that does not parse clears the box and leaves 0.
        /// </summary>
        private double dGaocha;

        public MepBranchChangedWpf()
        {
            InitializeComponent();
        }

        private void MepBranchChangedWpf_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // Closing fires Window_Closed, which disposes the external event.
                System.Windows.Window.GetWindow(this).Close();
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler wraps OnExecute, so each Raise from btn_ok_Click ends up there.
            _executeEventHandler = new 快速弹夹.ExecuteEventHandler(OnExecute);
            _externalEvent = ExternalEvent.Create(_executeEventHandler);
        }
        //设置角度列表
        private void setAngel(string v)
        {
            // This is the reverse of getAngelStr. Any string other than the four listed changes no
            // button.
            switch (v)
            {
                case "30":
                    rb_30.IsChecked = true;
                    break;
                case "45":
                    rb_45.IsChecked = true;
                    break;
                case "60":
                    rb_60.IsChecked = true;
                    break;
                case "90":
                    rb_90.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// 鼠标离开上传提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Puts both help images back at their margin positions and hides them, undoing the
            // 50/40 offset applied in Window_MouseEnter.
            System.Windows.Controls.InkCanvas.SetTop(img_one, img_one.Margin.Top);
            System.Windows.Controls.InkCanvas.SetLeft(img_one, img_one.Margin.Left);
            img_one.Visibility = Visibility.Hidden;
            System.Windows.Controls.InkCanvas.SetTop(img_two, img_two.Margin.Top);
            System.Windows.Controls.InkCanvas.SetLeft(img_two, img_two.Margin.Left);
            img_two.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Handles a fitting joined to exactly two pipes; any other count returns with no message.
        /// </summary>
        private void getStartTwo(Document doc, FamilyInstance fl)
        {
            dGaocha = 0;
            if (!double.TryParse(TextboxHight.Text, out dGaocha))
            {
                TextboxHight.Text = "";
                dGaocha = 0;
            }
            // The product is divided by 304.8 again when pt4 is built, so the offset added there
            // equals the number typed.
            dGaocha = dGaocha * 304.8;
            var list = getMepCurvesByFittings(fl, out List<ElementId> mepIds);
            if (list.Count != 2)
            {
                return;
            }
            var conMep1 = list[0];
            var conMep2 = list[1];
            if (Math.Abs(conMep1.Diameter - conMep2.Diameter) > 0.001)
            {
                Common.alert("管径不同");
                return;
            }
            // GetType compares runtime classes, so a pipe and a duct of equal diameter stop here.
            if (conMep1.GetType() != conMep2.GetType())
            {
                Common.alert("材质不同");
                return;
            }
            var conDia = conMep1.Diameter;
            // Diameters above 0.9 are halved for the riser length: 1.0 gives 0.5, while 0.5 stays
            // 0.5.
            if (conDia > 0.9) conDia /= 2;

            var P_1 = fl.Location as LocationPoint;
            var new_P_1 = P_1.Point;
            // v1 and v2 point from each pipe's midpoint to the fitting's insertion point.
            var v1 = new_P_1.Subtract((conMep1.Location as LocationCurve).Curve.Evaluate(0.5, true));
            var v2 = new_P_1.Subtract((conMep2.Location as LocationCurve).Curve.Evaluate(0.5, true));
            if (Math.Abs(v1.DotProduct(v2)) < 0.01)//用点乘判断向量是否垂直
            {
                Common.alert("管道需水平");
                return;
            }

            // v3 is normal to the plane of both pipes, so v4 = v3 × v2 lies in that plane at right
            // angles to v2. dAngel is v4's heading in the XY plane, in degrees. If v4 normalized
            // is (0,1,0), dAngel is 90 and dGaochaDir is about (0,1,0).
            var v3 = v1.CrossProduct(v2);
            var v4 = v3.CrossProduct(v2);
            var dAngel = Math.Atan2(v4.Normalize().Y, v4.Normalize().X) * (180 / Math.PI);

            var t = dAngel * Math.PI / 180;
            var dGaochaDir = new XYZ(Math.Cos(t), Math.Sin(t), 0);

            // Any transaction still held by TransactionManager is closed first, since a new
            // Transaction cannot start while another is open on the document.
            TransactionManager.Instance.ForceCloseTransaction();
            using (var trans = new Transaction(doc, "edit"))
            {
                trans.Start();
                var pt1 = new_P_1;
                var pt2 = new_P_1.Add(dGaochaDir.Multiply(conDia));
                // pt4 lies from pt1 along dGaochaDir by half of (diameter + 0.0762) for diameters
                // under 0.076, otherwise by half of (diameter + conDia), plus the offset. With
                // diameter 0.05 and offset 0, that is (0.05 + 0.0762) / 2 = 0.0631.
                var pt4 = pt1.Add(dGaochaDir.Normalize().Multiply((conMep1.Diameter < 0.076 ? conMep1.Diameter + 0.0762 : conMep1.Diameter + conDia) / 2 + dGaocha / 304.8));

                var line1 = Line.CreateBound(pt1, pt2);
                var line2 = Line.CreateBound(pt2, pt4);
                // Each pass treats one pipe as mm, the one to move, and the other as mm2. Each
                // pass also gets its own copy of the fitting at the same spot.
                for (int i = 0; i < list.Count; i++)
                {
                    // A zero offset places the copy exactly over fl; First takes the single copied
                    // id.
                    var fl2 = doc.GetElement(ElementTransformUtils.CopyElement(doc, fl.Id, XYZ.Zero).First()) as FamilyInstance;
                    // mepIds is filled in the same order as list, so mepIds[i] is list[i].
                    var mm = doc.GetElement(mepIds[i]) as MEPCurve;//需要改高程的管道
                    var mm2 = list.Find(x => x.Id != mm.Id);//非改高程的管道

                    var loc = mm2.Location as LocationCurve;
                    // conn is mm's connector nearest mm2's midpoint, and ppt its origin.
                    var conn = getBrancheConnector2(mm, loc.Curve.Evaluate(0.5, true));
                    var ppt = conn.Origin;

                    // mm's location ends as line1, running from the fitting point conDia along
                    // dGaochaDir; the location set just before is replaced by it.
                    ChangeLine(mm, Line.CreateBound(ppt, loc.Curve.Evaluate(0.5, true)));
                    ChangeLine(mm, line1);
                    var conns = fl2.MEPModel.ConnectorManager.Connectors;
                    // conn1 is read after the relocation, so it is mm's connector at or nearest
                    // pt1.
                    var conn1 = getBrancheConnector2(mm, pt1);
                    foreach (Connector c in conns)
                    {
                        // A deleted copy has no connectors left to join.
                        if (!fl2.IsValidObject) break;
                        // A copy connector within 0.001 of conn1 counts as sitting on it.
                        if (conn1.Origin.DistanceTo(c.Origin) < 0.001)
                        {
                            // Uses the pipe connector at the fitting point, conn1. Only End or
                            // Curve connectors in the piping or HVAC domain are joined; anything
                            // else deletes the copy.
                            if (c.Domain == Domain.DomainPiping)
                            {
                                if (conn1.ConnectorType == ConnectorType.End || conn1.ConnectorType == ConnectorType.Curve)
                                {
                                    c.ConnectTo(conn1);
                                }
                                else
                                {
                                    doc.Delete(fl2.Id);
                                }
                            }
                            else if (c.Domain == Domain.DomainHvac)
                            {
                                if (conn1.ConnectorType == ConnectorType.End || conn1.ConnectorType == ConnectorType.Curve)
                                {
                                    c.ConnectTo(conn1);
                                }
                                else
                                {
                                    doc.Delete(fl2.Id);
                                }
                            }
                            else
                            {
                                doc.Delete(fl2.Id);
                            }
                        }
                        else
                        {
                            // For the copy's other connectors, end is mm, conn1's owner. Each such
                            // connector is joined to mm's connector nearest it, and the copy is
                            // deleted if mm is no longer in the document.
                            var end = conn1.Owner;
                            if (end != null)
                            {
                                var refer = getBrancheConnector2(end as MEPCurve, c.Origin);
                                c.ConnectTo(refer);
                                if (findFlId(doc, end.Id) == null)
                                    doc.Delete(fl2.Id);
                            }
                        }

                    }
                    // conn2 is mm's end at pt2. mm9 becomes the last owner other than mm among the
                    // connectors joined to it, cast to MEPCurve, so a non-curve owner that comes
                    // last leaves mm9 null.
                    var conn2 = getBrancheConnector2(mm, pt2);
                    MEPCurve mm9 = null;
                    foreach (Connector item in conn2.AllRefs)
                    {
                        if (item.Owner.Id == mm.Id) continue;
                        mm9 = item.Owner as MEPCurve;
                    }
                    if (mm9 != null)
                    {
                        var loc2 = mm9.Location as LocationCurve;
                        var conn3 = getBrancheConnector2(mm9, (mm.Location as LocationCurve).Curve.Evaluate(0.5, true));
                        // The new elbow joins pt2's end to mm9's connector nearest mm's midpoint.
                        var other = doc.GetElement(doc.Create.NewElbowFitting(conn2, conn3).Id);
                        // Fallback to a new instance of the same symbol placed along mm9 at
                        // distance X = |ΔY| / |sin angle|. For ΔY 1 at 30°, X is 2; at 90°, X
                        // equals ΔY.
                        // At 0° or 180° X below has no finite value, so nothing is placed.
                        if ((findFlId(doc, other?.Id) == null || other == null) && Math.Abs(Math.Sin(dAngel * Math.PI / 180)) > 1e-9)
                        {
                            var v0 = mm.Location as LocationCurve;
                            var X = Math.Abs(pt2.Y - loc2.Curve.Evaluate(0.5, true).Y) / Math.Abs(Math.Sin(dAngel * Math.PI / 180));
                            var direc = ((mm9.Location as LocationCurve).Curve as Line).Direction;
                            // other2 is a fresh instance of fl's symbol, placed X along mm9's
                            // direction from mm9's midpoint; it is not a copy of fl.
                            var other2 = doc.Create.NewFamilyInstance(loc2.Curve.Evaluate(0.5, true).Add(direc.Multiply(X)), fl.Symbol, StructuralType.NonStructural);
                            //查找连接件
                            var conn4s = other2.MEPModel.ConnectorManager.Connectors;
                            Connector conn4 = null, conn5 = null;
                            foreach (Connector conn4s1 in conn4s)
                            {
                                // Each connector of other2 is joined to mm9's connector nearest
                                // it.
                                conn4 = getBrancheConnector2(mm9, conn4s1.Origin);
                                conn4.ConnectTo(conn4s1);
                                // The test does not depend on the loop connector. When the curves
                                // are disjoint, conn5 ends as the last connector; otherwise it
                                // stays null and no elbow is made.
                                if (v0.Curve.Intersect((mm9.Location as LocationCurve).Curve) == SetComparisonResult.Disjoint)
                                    conn5 = conn4s1;
                            }
                            if (conn5 != null)
                            {
                                doc.Create.NewElbowFitting(conn5, mm.ConnectorManager.Lookup(1));
                            }
                        }
                    }
                }//all end
                // There is one commit per fitting. If anything throws before it, disposing the
                // using block rolls back only this fitting's changes.
                trans.Commit();
            }
        }
        /// <summary>
        /// Orders four pipes around a shared point. point is curve1's end nearer curve2, and c1..c4
        /// are unit vectors from it to each midpoint. When the normal of (c1,c2) is at right angles
        /// to the normal of (c3,c4) within 1e-6 and equals the normal of (c2,c3), the order is
        /// 1,3,2,4; otherwise it is 1,2,3,4 as passed.
        /// </summary>
        private List<MEPCurve> sortMepCurve4(MEPCurve curve1, MEPCurve curve2, MEPCurve curve3, MEPCurve curve4)
        {
            const double _eps = 0.000001;
            var curve1Line = (curve1.Location as LocationCurve).Curve;
            var curve2Line = (curve2.Location as LocationCurve).Curve;
            var point = curve2Line.Distance(curve1Line.GetEndPoint(0)) < curve2Line.Distance(curve1Line.GetEndPoint(1)) ? curve1Line.GetEndPoint(0) : curve1Line.GetEndPoint(1);
            var c1 = ((curve1.Location as LocationCurve).Curve.Evaluate(0.5, true) - point).Normalize();
            var c2 = ((curve2.Location as LocationCurve).Curve.Evaluate(0.5, true) - point).Normalize();
            var c3 = ((curve3.Location as LocationCurve).Curve.Evaluate(0.5, true) - point).Normalize();
            var c4 = ((curve4.Location as LocationCurve).Curve.Evaluate(0.5, true) - point).Normalize();
            var c1_c2 = c1.CrossProduct(c2).Normalize();
            var c3_c4 = c3.CrossProduct(c4).Normalize();
            var dot = c1_c2.DotProduct(c3_c4);

            var c2_c3 = c2.CrossProduct(c3).Normalize();
            var dot2 = c1_c2.DotProduct(c2_c3);
            var list = new List<MEPCurve>();
            if (Math.Abs(dot) < _eps && Math.Abs(dot2 - 1) < _eps)
            {
                list.Add(curve1);
                list.Add(curve3);
                list.Add(curve2);
                list.Add(curve4);
            }
            else
            {
                list.Add(curve1);
                list.Add(curve2);
                list.Add(curve3);
                list.Add(curve4);
            }
            return list;
        }
        /// <summary>
        /// 变更一个头
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fl"></param>
        /// <param name="dAngel"></param>
        private void getStart(Document doc, FamilyInstance fl, double dAngel)
        {
            dGaocha = 0;
            if (!double.TryParse(TextboxHight.Text, out dGaocha))
            {
                TextboxHight.Text = "";
                dGaocha = 0;
            }
            dGaocha = dGaocha * 304.8;
            // Takes a fitting joined to exactly three pipes; any other count returns with no
            // message.
            var list = getMepCurvesByFittings(fl, out List<ElementId> mepIds);
            if (list.Count != 3)
            {
                return;
            }
            var conMep1 = list[0];
            var conMep2 = list[1];
            var conMep3 = list[2];
            if ((Math.Abs(conMep1.Diameter - conMep2.Diameter) > 0.001) || (Math.Abs(conMep3.Diameter - conMep2.Diameter) > 0.001))
            {
                Common.alert("管径不同");
                return;
            }
            if (conMep1.GetType() != conMep2.GetType() || conMep1.GetType() != conMep3.GetType())
            {
                Common.alert("材质不同");
                return;
            }
            var diam = conMep1.Diameter;
            // The same halving rule as getStartTwo: diameters above 0.9 become half.
            if (diam > 0.9) diam /= 2;

            var P_1 = fl.Location as LocationPoint;
            var new_P_1 = P_1.Point;

            // dot1..dot3 project the unit vector from each pipe midpoint to the fitting onto
            // HandOrientation. A run along the hand direction gives +1 and −1 and a branch at
            // right angles gives 0, so their sum is 0 and the alert below ends the call. The
            // change proceeds only when the sum is 0.01 or more in magnitude.
            var dot1 = (new_P_1.Subtract((conMep1.Location as LocationCurve).Curve.Evaluate(0.5, true))).Normalize().DotProduct(fl.HandOrientation.Normalize());
            var dot2 = (new_P_1.Subtract((conMep2.Location as LocationCurve).Curve.Evaluate(0.5, true))).Normalize().DotProduct(fl.HandOrientation.Normalize());
            var dot3 = (new_P_1.Subtract((conMep3.Location as LocationCurve).Curve.Evaluate(0.5, true))).Normalize().DotProduct(fl.HandOrientation.Normalize());

            if (Math.Abs(dot1 + dot2 + dot3) < 0.01)
            {
                Common.alert("管道需水平");
                return;
            }

            // dAngel is the checked radio angle, or 0 when none is checked, which gives dGaochaDir
            // (1,0,0); 90 gives about (0,1,0).
            var t = dAngel * Math.PI / 180;
            var dGaochaDir = new XYZ(Math.Cos(t), Math.Sin(t), 0);

            TransactionManager.Instance.ForceCloseTransaction();
            using (var trans = new Transaction(doc, "edit"))
            {
                trans.Start();
                var pt1 = new_P_1;
                var pt2 = new_P_1.Add(dGaochaDir.Multiply(diam));
                // Here pt4 starts from pt2, not pt1. The move in adjustMepCorn, pt4 minus pt1,
                // therefore has length diam plus the half-sum term plus the offset. With diameter
                // 0.2 and offset 0, that is 0.2 + (0.2 + 0.2) / 2 = 0.4.
                var pt4 = pt2.Add(dGaochaDir.Normalize().Multiply((conMep2.Diameter < 0.076 ? conMep2.Diameter + 0.0762 : conMep2.Diameter + diam) / 2 + dGaocha / 304.8));

                var line1 = Line.CreateBound(pt1, pt2);//竖向管
                var line2 = Line.CreateBound(pt2, pt4);//下方管
                // The branch is moved before any pipe is reshaped, so the loop below reads its
                // moved location.
                adjustMepCorn(list, mepIds, line1, line2, false);
                for (int i = 0; i < list.Count; i++)
                {
                    Line line, line2_1;
                    // Each of the three pipes gets its own copy of the fitting; mepIds[i] is the
                    // id of list[i].
                    var fl2 = doc.GetElement(ElementTransformUtils.CopyElement(doc, fl.Id, XYZ.Zero).First()) as FamilyInstance;
                    var m1 = doc.GetElement(mepIds[i]) as MEPCurve;
                    // Every case builds the line from the fitting point to the pipe's far end,
                    // passes it through the adjust call with dAngel, sets it as the pipe's
                    // location, and rejoins the pipe to the copy. Case 1 differs only in building
                    // its second line from the fitting outward.
                    switch (i)
                    {
                        case 0:
                            getExtLine2(m1, fl2, out line);
                            adjustLine(fl2, line, dAngel);
                            ChangeLine(m1, line);
                            getExtLine(m1, fl2, out line);
                            break;
                        case 1:
                            getExtLine2(m1, fl2, out line);
                            adjustLine2(fl2, line, dAngel);
                            ChangeLine(m1, line);
                            getExtLine2(m1, fl2, out line2_1);
                            break;
                        case 2:
                            getExtLine2(m1, fl2, out line);
                            adjustLine(fl2, line, dAngel);
                            ChangeLine(m1, line);
                            getExtLine(m1, fl2, out line);
                            break;
                    }
                }//all end
                trans.Commit();
            }
        }
        /// <summary>
        /// Keeps the line's direction when the unit vector from its start to point leans more along
        /// it than the one from its end; otherwise returns the negation. For line (0,0,0)-(1,0,0)
        /// and point (0.5,1,0), dot2 0.447 beats dot3 −0.447, so the direction stays. A point on
        /// the line gives equal dots and the negation.
        /// </summary>
        private XYZ getBrancheDir(XYZ point, Curve c2)
        {
            var dir = (c2 as Line).Direction;
            var v2 = point.Subtract(c2.GetEndPoint(0)).Normalize();
            var v3 = point.Subtract(c2.GetEndPoint(1)).Normalize();

            var dot2 = dir.DotProduct(v2);
            var dot3 = dir.DotProduct(v3);
            dir = dot2 > dot3 ? dir : dir.Negate();
            return dir;
        }
        /// <summary>
        /// 获取构件相连的管道
        /// </summary>
        /// <param name="fl"></param>
        /// <param name="mepIds"></param>
        /// <returns></returns>
        private List<MEPCurve> getMepCurvesByFittings(FamilyInstance fl, out List<ElementId> mepIds)
        {
            // Walks the fitting's connectors by index and, for each, keeps the last joined owner
            // other than the fitting, cast to MEPCurve. Unjoined connectors and a non-curve last
            // owner add nothing. list and mepIds grow together, so their indices match; a pipe
            // joined at two connectors appears twice.
            var list = new List<MEPCurve>();
            mepIds = new List<ElementId>();
            var doc = fl.Document;
            var conns = fl.MEPModel.ConnectorManager.Connectors;
            for (int i = 0; i < conns.Size; i++)
            {
                // getBrancheConnector enumerates the set again on each call to reach index i.
                var conn = getBrancheConnector(fl, doc, i);
                if (conn == null)
                    continue;
                MEPCurve mm = null;
                foreach (Connector item in conn.AllRefs)
                {
                    if (item.Owner.Id == fl.Id) continue;
                    mm = item.Owner as MEPCurve;
                }
                if (mm == null)
                    continue;
                list.Add(mm);
                mepIds.Add(mm.Id);
            }
            return list;
        }

        private void Window_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Shows the help image for the focused radio button, 50 down and 40 right of its
            // margin. Only rb_one and rb_two have images; focus anywhere else shows nothing.
            switch (System.Windows.Input.Keyboard.FocusedElement?.GetType().ToString())
            {
                case "System.Windows.Controls.RadioButton":
                    // 获取RadioButton点击项控件Name字符串
                    switch ((System.Windows.Input.Keyboard.FocusedElement as System.Windows.Controls.RadioButton).Name)
                    {
                        case "rb_one":
                            System.Windows.Controls.InkCanvas.SetTop(img_one, img_one.Margin.Top + 50);
                            System.Windows.Controls.InkCanvas.SetLeft(img_one, img_one.Margin.Left + 40);
                            img_one.Visibility = Visibility.Visible;
                            break;
                        case "rb_two":
                            System.Windows.Controls.InkCanvas.SetTop(img_two, img_two.Margin.Top + 50);
                            System.Windows.Controls.InkCanvas.SetLeft(img_two, img_two.Margin.Left + 40);
                            img_two.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
            }
        }
        //确定：交给外部事件
        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            // The null check covers clicks before Window_Loaded or after Window_Closed.
            _externalEvent?.Raise();
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // Closes any transaction TransactionManager still holds, then disposes the external
            // event so no later Raise reaches OnExecute.
            TransactionManager.Instance.ForceCloseTransaction();
            _externalEvent?.Dispose();
            _externalEvent = null;
            _executeEventHandler = null;
        }
        /// <summary>
        /// 获取角度
        /// </summary>
        private string getAngelStr()
        {
            // The first checked button, in 30, 45, 60, 90 order, wins; none checked gives an empty
            // string.
            if (rb_30.IsChecked == true) return "30";
            if (rb_45.IsChecked == true) return "45";
            if (rb_60.IsChecked == true) return "60";
            if (rb_90.IsChecked == true) return "90";
            return "";
        }
        /// <summary>
        /// 获取角度
        /// </summary>
        /// <returns></returns>
        private double getAngel()
        {
            // Same order as getAngelStr; none checked gives 0.
            if (rb_30.IsChecked == true) return 30;
            if (rb_45.IsChecked == true) return 45;
            if (rb_60.IsChecked == true) return 60;
            if (rb_90.IsChecked == true) return 90;
            return 0;
        }
        /// <summary>
        /// 外部事件：点选或框选管件，一个头按三通调整，两个头按两根管道调整
        /// </summary>
        private void OnExecute(UIApplication app)
        {
            UIDocument uidoc = app.ActiveUIDocument;
            Document doc = uidoc.Document;
            // Both flags are read again on each run, so a change between clicks applies to the
            // next run.
            isTwo = rb_two.IsChecked == true;
            isPick = rb_pick.IsChecked == true;
            try
            {
                var fittings = new List<FamilyInstance>();
                if (isPick)
                {
                    // A picked element that is not a FamilyInstance becomes null here and is
                    // dropped by the filter below.
                    fittings.Add(doc.GetElement(uidoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, "请选择管件")) as FamilyInstance);
                }
                else
                {
                    // OfType keeps only the FamilyInstance elements of the box selection.
                    fittings.AddRange(uidoc.Selection.PickElementsByRectangle("请框选管件").OfType<FamilyInstance>());
                }
                // Picks that are not MEP fittings are passed over.
                foreach (var fl in fittings.Where(x => x?.MEPModel != null))
                {
                    // Each fitting commits its own transaction, so earlier fittings stay changed
                    // if a later one throws.
                    if (isTwo)
                        getStartTwo(doc, fl);
                    else
                        getStart(doc, fl, getAngel());
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
        }
        /// <summary>
        /// 管件的第i个连接件；没有时为null
        /// </summary>
        private Connector getBrancheConnector(FamilyInstance fl, Document doc, int i)
        {
            // Counts through the enumeration. i = 2 on a three-connector fitting returns the third
            // connector, and i at or above the count returns null.
            int n = 0;
            foreach (Connector c in fl.MEPModel.ConnectorManager.Connectors)
            {
                if (n++ == i) return c;
            }
            return null;
        }
        /// <summary>
        /// 管道上离点最近的连接件
        /// </summary>
        private Connector getBrancheConnector2(MEPCurve mm, XYZ point)
        {
            // Searches only mm's own connectors, not those of anything joined to it.
            return MepCurveCorn_Single.getNearestConnector(mm.ConnectorManager.Connectors, point);
        }
        //管道改为该线
        private void ChangeLine(Element elem, Line line)
        {
            (elem.Location as LocationCurve).Curve = line;
        }
        /// <summary>
        /// The id again while the element is still in the document; null for a deleted one or a
        /// null id.
        /// </summary>
        private ElementId findFlId(Document doc, ElementId id)
        {
            if (id == null) return null;
            return doc.GetElement(id)?.Id;
        }
        /// <summary>
        /// Moves the branch, the listed pipe (its id in ids) that leans most along the
        /// HandOrientation of the tee at the start of line1, by the height difference: from the
        /// start of line1 to the end of line2, or along line1 alone when isTwo.
        /// </summary>
        private void adjustMepCorn(List<MEPCurve> list, List<ElementId> ids, Line line1, Line line2, bool isTwo)
        {
            // With isTwo false, the move runs from pt1 to pt4 as built in getStart; with isTwo
            // true, it runs only along line1, from pt1 to pt2.
            var move = isTwo ? line1.GetEndPoint(1).Subtract(line1.GetEndPoint(0)) : line2.GetEndPoint(1).Subtract(line1.GetEndPoint(0));
            var at = line1.GetEndPoint(0);
            // hand comes from the first FamilyInstance joined to list[0]'s connector nearest the
            // fitting point; First throws when none is joined there.
            var hand = getBrancheConnector2(list[0], at).AllRefs.Cast<Connector>().Select(c => c.Owner).OfType<FamilyInstance>().First().HandOrientation.Normalize();
            var branch = list.Where(mm => ids.Contains(mm.Id)).OrderByDescending(mm => Math.Abs(at.Subtract((mm.Location as LocationCurve).Curve.Evaluate(0.5, true)).Normalize().DotProduct(hand))).First();
            ElementTransformUtils.MoveElement(branch.Document, branch.Id, move);
        }
        /// <summary>
        /// 管道延长到管件：从管道远端到管件插入点
        /// </summary>
        private void getExtLine(MEPCurve mm, FamilyInstance fl, out Line line)
        {
            // The line runs from the far end toward the fitting point, the reverse of getExtLine2.
            // joinFitting runs before the caller sets the location.
            var p = (fl.Location as LocationPoint).Point;
            line = Line.CreateBound(MepCurveCorn_Single.getFarEnd((mm.Location as LocationCurve).Curve, p), p);
            joinFitting(mm, fl);
        }
        /// <summary>
        /// 管道延长到管件：从管件插入点到管道远端
        /// </summary>
        private void getExtLine2(MEPCurve mm, FamilyInstance fl, out Line line)
        {
            var p = (fl.Location as LocationPoint).Point;
            line = Line.CreateBound(p, MepCurveCorn_Single.getFarEnd((mm.Location as LocationCurve).Curve, p));
            joinFitting(mm, fl);
        }
        //管件连到管道靠近它的一端（从原管件接过来），远端的连接不动
        private void joinFitting(MEPCurve mm, FamilyInstance fl)
        {
            var end = getBrancheConnector2(mm, (fl.Location as LocationPoint).Point);
            // ToList copies the refs first, because disconnecting changes AllRefs while it would
            // be enumerated. Only links to family instances are dropped; joins to other curves
            // stay.
            foreach (Connector c in end.AllRefs.Cast<Connector>().Where(x => x.Owner is FamilyInstance).ToList())
            {
                end.DisconnectFrom(c);
            }
            end.ConnectTo(MepCurveCorn_Single.getNearestConnector(fl.MEPModel.ConnectorManager.Connectors, end.Origin));
        }
        private void adjustLine(FamilyInstance fl, Line line, double dAngel)
        {
            // Passes the call straight to MepCurveCorn_Single.adjustLine.
            MepCurveCorn_Single.adjustLine(fl, line, dAngel);
        }
        private void adjustLine2(FamilyInstance fl, Line line, double dAngel)
        {
            //与 adjustLine 相同：管件副本留在管道与三通相接处
            adjustLine(fl, line, dAngel);
        }
    }
}
