/*
 * Lets the user pick elements and a floor in Revit from a modeless WPF window, then gathers points
 * for each element from GeometryHelper.GetPoints at an offset from that floor and copies their
 * coordinates in millimetres to the clipboard. A modeless window cannot call the Revit API
 * directly, so each button hides the window and raises an ExternalEvent. The matching handler does
 * the picking or the calculation, then shows the window again through thisWindow. The window and
 * the handlers share state only through static fields: the element ids, the floor, the two radio
 * flags and the offset H in feet. Window_Loaded_1 must have created the events before any button
 * is used.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Text;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.ApplicationServices;

using Form = System.Windows.Forms;
using Color = Autodesk.Revit.DB.Color;
using Autodesk.Revit.Exceptions;
#endregion

namespace 快速弹夹
{
    /// <summary>
    /// ElementDistanceToFloorWpf.xaml 的交互逻辑
    /// </summary>
    public partial class ElementDistanceToFloorWpf : Window
    {
        //定义相关变量
        private IntPtr active;
        private ExternalEvent selectElem_Event;
        private IExternalEventHandler selectElem_Handler;
        private ExternalEvent selectFloor_Event;
        private IExternalEventHandler selectFloor_Handler;
        private ExternalEvent start_Event;
        private IExternalEventHandler start_Handler;

        /// <summary>
        /// Fills aryElementIds from a user selection in the active document; bIsPick chooses
        /// between clicking elements one by one and dragging a rectangle.
        /// </summary>
        private class SelectElem_Handler : IExternalEventHandler
        {
            public void Execute(UIApplication app)
            {
                Autodesk.Revit.UI.Selection.Selection sel = app.ActiveUIDocument.Selection;
                try
                {
                    if (bIsPick)
                    {
                        // PickObjects returns references, so each one is resolved to its element
                        // to get the id; the new list replaces any earlier selection.
                        IList<Reference> refs = sel.PickObjects(ObjectType.Element);
                        aryElementIds = refs.Select(p => app.ActiveUIDocument.Document.GetElement(p)).Select(x => x.Id).ToList();
                    }
                    else
                    {
                        IList<Element> collection = sel.PickElementsByRectangle();
                        aryElementIds = collection.Select(x => x.Id).ToList();
                    }
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                }

                // If the user cancels, the exception is swallowed and aryElementIds keeps its
                // previous contents; either way the hidden window is shown again.
                thisWindow.Show();
            }

            public string GetName()
            {
                return "";
            }
        }
        //选取楼板命令
        private class SelectFloor_Handler : IExternalEventHandler
        {
            /// <summary>
            /// Sets the static floor from one pick: with bIsActive a single element from the host
            /// document, otherwise one or more elements from linked models.
            /// </summary>
            public void Execute(UIApplication app)
            {
                Floor selFloor = null;
                Document doc = app.ActiveUIDocument.Document;
                Autodesk.Revit.UI.Selection.Selection sel = app.ActiveUIDocument.Selection;

                try
                {
                    if (bIsActive)
                    {
                        //选择当前模型中的楼板
                        Reference oRef = sel.PickObject(ObjectType.Element);
                        // The as cast leaves selFloor null when the picked element is not a Floor,
                        // and that null is still stored in floor.
                        selFloor = doc.GetElement(oRef) as Floor;
                    }
                    else
                    {
                        //选择链接模型中的楼板
                        IList<Reference> oRefs = sel.PickObjects(ObjectType.LinkedElement);
                        IList<Element>
                                oElems = new List<Element>();
                        foreach (Reference floorRef in oRefs)
                        {
                            // A linked reference resolves in the host document to the
                            // RevitLinkInstance; the linked element itself is then looked up by
                            // LinkedElementId in that instance's link document, and instances with
                            // no loaded link document are skipped.
                            RevitLinkInstance linkInstance = doc.GetElement(floorRef) as RevitLinkInstance;
                            if (linkInstance == null || linkInstance.GetLinkDocument() == null)
                                continue;
                            oElems.Add(linkInstance.GetLinkDocument().GetElement(floorRef.LinkedElementId));
                        }
                        // Only the first Floor among the picked linked elements is kept; if none
                        // of them is a Floor, floor becomes null.
                        selFloor = oElems.Where(x => x is Floor).FirstOrDefault() as Floor;
                    }
                    // This line is reached only when picking did not throw, so a cancelled pick
                    // keeps the floor chosen earlier.
                    floor = selFloor;
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                }

                thisWindow.Show();
            }

            public string GetName()
            {
                return "";
            }
        }

        //结果执行命令
        private class Start_Handler : IExternalEventHandler
        {
            /// <summary>
            /// The try/finally shows the window again even after the early returns for a non-3D
            /// view or a missing floor.
            /// </summary>
            public void Execute(UIApplication app)
            {
                var doc = app.ActiveUIDocument.Document;
                View3D view3d = doc.ActiveView as View3D;
                try
                {
                    if (!(doc.ActiveView is View3D))
                    {
                        TaskDialog.Show("提示", "请在三维视图下执行");
                        return;
                    }
                    if (floor == null)
                    {
                        TaskDialog.Show("错误", "楼板未选择！");
                        return;
                    }
                    Floor selectFloor = floor;
                    // For a floor picked in a linked model this is the link document rather than
                    // doc; only the linked branch passes it to GetPoints.
                    Document floorDoc = selectFloor.Document;

                    StringBuilder sb = new StringBuilder();
                    foreach (ElementId elemId in aryElementIds)
                    {
                        Element elem = doc.GetElement(elemId);
                        if (elem == null)
                            continue;

                        IList<XYZ> listOri = new List<XYZ>();
                        try
                        {
                            //执行射线检测获取在楼板内的点集
                            if (bIsActive)
                                listOri = GeometryHelper.GetPoints(doc, elem, view3d, selectFloor, H);
                            else
                                listOri = GeometryHelper.GetPoints(doc, elem, view3d, selectFloor, H, floorDoc);
                        }
                        catch
                        {
                            // A failure for one element shows a dialog, leaves listOri empty and
                            // moves on to the next element.
                            TaskDialog.Show("Revit", "计算失败！");
                        }
                        foreach (var Point in listOri)
                        {
                            // Revit stores lengths in feet, and multiplying by 304.8 gives
                            // millimetres: X = 1.5 ft prints as 457.2. H itself is printed
                            // unconverted, in feet.
                            sb.Append($"Id为[{elem.Id}]的[{elem.Category.Name}] 距[{selectFloor.Name}] {H}英尺 X: {Point.X * 304.8}毫米  Y:{Point.Y * 304.8}毫米 Z:{Point.Z * 304.8}毫米\n");
                        }
                    }

                    // An empty builder means no element produced any point, so nothing is put on
                    // the clipboard.
                    if (sb.ToString() != "")
                    {
                        System.Windows.Forms.Clipboard.SetDataObject(sb.ToString());
                        MessageBox.Show("可用ctrl+V键查看各构件的坐标");
                    }
                    else
                    {
                        MessageBox.Show("没有找到和结果");
                    }
                }
                finally
                {
                    thisWindow.Show();
                }
            }

            public string GetName()
            {
                return "";
            }

            /// <summary>
            /// 查找楼板的顶面
            /// </summary>
            /// <param name="floor"></param>
            /// <returns></returns>
            private static Face FindFloorTopFace(Floor floor)
            {
                // Returns the first planar face whose normal is almost +Z, or null if no solid has
                // one; ComputeReferences makes the returned face carry a reference.
                Options op = new Options();
                op.ComputeReferences = true;
                GeometryElement geo = floor.get_Geometry(op);
                foreach (GeometryObject obj in geo)
                {
                    Solid solid = obj as Solid;
                    if (solid == null || solid.Faces.Size == 0)
                        continue;

                    foreach (Face face in solid.Faces)
                    {
                        PlanarFace planarFace = face as PlanarFace;
                        if (planarFace != null && planarFace.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ))
                            return face;
                    }
                }
                return null;
            }

            /// <summary>
            /// 忽略警告的失败处理
            /// </summary>
            public class MyPreProcessor : IFailuresPreprocessor
            {
                /// <summary>
                /// Deletes every warning-level message and leaves errors in place; Continue lets
                /// the transaction go on with whatever messages remain.
                /// </summary>
                FailureProcessingResult IFailuresPreprocessor.PreprocessFailures(FailuresAccessor failuresAccessor)
                {
                    IList<FailureMessageAccessor> failList = failuresAccessor.GetFailureMessages();
                    foreach (FailureMessageAccessor failure in failList)
                    {
                        if (failure.GetSeverity() == FailureSeverity.Warning)
                            failuresAccessor.DeleteWarning(failure);
                    }
                    return FailureProcessingResult.Continue;
                }
            }

            private class pentouselectionfilter : ISelectionFilter
            {
                public bool AllowElement(Element elem)
                {
                    return true;
                }

                public bool AllowReference(Reference reference, XYZ position)
                {
                    return true;
                }
            }
        }
        //通用辅助方法
        /// <summary>
        /// 设置构件颜色
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        /// <param name="ogs"></param>
        private static void SetColor(Document doc, Element elem, OverrideGraphicSettings ogs)
        {
            // The passed OverrideGraphicSettings is changed as well: its projection line colour is
            // set to pure green before it is applied.
            ogs.SetProjectionLineColor(new Color(0, 255, 0));
            // Overrides apply to the active view only and, as a model change, need an open
            // transaction.
            doc.ActiveView.SetElementOverrides(elem.Id, ogs);
        }

        //全局变量保存结果
        public static List<ElementId> aryElementIds = new List<ElementId>();
        /// <summary>
        /// These static fields outlive the window, so a newly opened window starts from the last
        /// selection, floor and offset.
        /// </summary>
        public static Floor floor = null;
        public static bool bIsPick = true;
        public static bool bIsActive = true;
        /// <summary>
        /// The offset is held in feet: the default 100 mm divided by 304.8 mm per foot is about
        /// 0.328 ft.
        /// </summary>
        public static double H = 100 / 304.8;

        private static Window thisWindow;
        public ElementDistanceToFloorWpf()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
        //选择按钮
        private void btn_selectElement_Click(object sender, RoutedEventArgs e)
        {
            thisWindow = this;
            thisWindow.Hide();
            selectElem_Event.Raise();
        }
        //选择楼板按钮
        private void btn_selectFloor_Click(object sender, RoutedEventArgs e)
        {
            thisWindow = this;
            thisWindow.Hide();
            selectFloor_Event.Raise();
        }
        //开始执行
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            thisWindow = this;
            // Non-numeric input is rejected before the window hides; the same text is then
            // converted, so 500 becomes 500 / 304.8 ≈ 1.640 ft.
            if (!double.TryParse(tb_H.Text, out _)) { MessageBox.Show("请输入距离（毫米）"); return; }
            thisWindow.Hide();
            H = Convert.ToDouble(tb_H.Text) / 304.8;
            start_Event.Raise();
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            this.Close();
        }

        private void rb_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while the XAML is still loading, before both radio-button fields
            // are assigned.
            if (rb_pick == null || rb_active == null)
                return;
            bIsPick = bool.Parse((rb_pick).IsChecked.ToString());
            bIsActive = bool.Parse(rb_active.IsChecked.ToString());
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            selectElem_Handler = new SelectElem_Handler();
            selectElem_Event = ExternalEvent.Create(selectElem_Handler);
            start_Handler = new Start_Handler();
            start_Event = ExternalEvent.Create(start_Handler);
            selectFloor_Handler = new SelectFloor_Handler();
            selectFloor_Event = ExternalEvent.Create(selectFloor_Handler);
        }

        private void Window_Closed_1(object sender, EventArgs e)
        {
            selectElem_Event.Dispose();
            selectElem_Event = null;
            selectElem_Handler = null;
            start_Event.Dispose();
            start_Event = null;
            start_Handler = null;
            selectFloor_Event.Dispose();
            selectFloor_Event = null;
            selectFloor_Handler = null;
        }
    }
}
