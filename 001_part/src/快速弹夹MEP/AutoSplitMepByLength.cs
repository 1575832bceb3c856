/*
 * Splits each picked pipe or duct into pieces of a set length, with a union fitting at each cut if
 * chosen. Execute first shows the dialog, which returns the two lengths as text and stores its two
 * check box choices in the static args. It then asks for a pick, and one transaction wraps every
 * break. GetStart chooses the end to measure from and hands off to the slicing loop, which uses
 * GetConnector to find the matching connectors at each cut.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using Args = System.ValueTuple<bool, bool>;

namespace 快速弹夹MEP
{
    /// <summary>
    /// In manual mode, any model change made by this command must open and commit its own
    /// Transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class AutoSplitMepByLength : IExternalCommand
    {
        /// <summary>
        /// The dialog's two check boxes (start from the start point, create unions), set by ShowDialog.
        /// </summary>
        private static Args args;

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;
            // ShowDialog must run before args is read, since only it fills args; null means the
            // dialog closed without OK.
            List<string> lengths = ShowDialog();
            if (lengths == null)
            {
                return Result.Cancelled;
            }
            try
            {
                // 界面输入为毫米，换算为英尺
                double standard = Convert.ToDouble(lengths[0]) / 304.8;
                double min = Convert.ToDouble(lengths[1]) / 304.8;
                // Pressing Esc here throws OperationCanceledException, which returns Cancelled.
                // The filter lets anything through, so GetStart skips elements that are not
                // MEPCurves.
                IList<Reference> refs = uidoc.Selection.PickObjects(ObjectType.Element, new MepElementFilter(), "请选择要打断的管线");
                // If any break throws, Commit is never reached, and disposing the started
                // transaction rolls back every break made so far.
                using (Transaction t = new Transaction(doc, "按长度打断管线"))
                {
                    t.Start();
                    foreach (Reference reference in refs)
                    {
                        GetStart(doc.GetElement(reference), standard, min, doc, args.Item1, args.Item2);
                    }
                    t.Commit();
                }
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }
        }
        /// <summary>
        /// The true/true defaults match cb_dir and cb_hasUnion, which the dialog checks by default.
        /// </summary>
        private void GetStart(Element element, double StandardL, double MinL, Document document, bool bIsStartToEnd = true, bool bIsHasUnion = true)
        {
            MEPCurve mepcurve = element as MEPCurve;
            if (mepcurve == null)
            {
                return;
            }
            // 从起点或终点开始量取标准长度
            Curve curve = (mepcurve.Location as LocationCurve).Curve;
            XYZ FirstPoint = curve.GetEndPoint(bIsStartToEnd ? 0 : 1);
            SliceMEPCurveAndCreatUnionFitting(mepcurve, FirstPoint, document, StandardL, MinL, mepcurve is Duct, bIsStartToEnd, bIsHasUnion);
        }


        /// <summary>
        /// 打断选中的MEPCurve并创建连接
        /// </summary>
        /// <param name="mepcurve"></param>
        /// <param name="FirstPoint"></param>
        /// <param name="document"></param>
        /// <param name="StandardL"></param>
        /// <param name="MinL"></param>
        /// <param name="isduct"></param>
        /// <param name="bIsStartToEnd"></param>
        /// <param name="bIsHasUnion"></param>
        private void SliceMEPCurveAndCreatUnionFitting(MEPCurve mepcurve, XYZ FirstPoint, Document document, double StandardL, double MinL, bool isduct, bool bIsStartToEnd = true, bool bIsHasUnion = true)
        {
            while (true)
            {
                // The curve is read again on each pass because mepcurve may now be a different,
                // shorter segment.
                Curve curve = (mepcurve.Location as LocationCurve).Curve;
                XYZ farPoint = curve.GetEndPoint(0).IsAlmostEqualTo(FirstPoint, 1e-6) ? curve.GetEndPoint(1) : curve.GetEndPoint(0);
                // 剩余不足一段，或打断后最后一段短于最小长度时不再打断
                if (curve.Length <= StandardL + 1e-6 || curve.Length - StandardL < MinL)
                {
                    return;
                }
                XYZ point = FirstPoint + (farPoint - FirstPoint).Normalize() * StandardL;
                // Ducts go through MechanicalUtils and every other MEPCurve through PlumbingUtils;
                // either returns the id of the newly created segment.
                ElementId newId = isduct ? MechanicalUtils.BreakCurve(document, mepcurve.Id, point) : PlumbingUtils.BreakCurve(document, mepcurve.Id, point);
                MEPCurve newCurve = document.GetElement(newId) as MEPCurve;
                if (bIsHasUnion)
                {
                    // Both pieces now end at point, so the connector from each one at that point
                    // is passed to the union.
                    document.Create.NewUnionFitting(GetConnector(mepcurve, point), GetConnector(newCurve, point));
                }
                // 含远端的一段继续打断
                if (GetConnector(newCurve, farPoint) != null)
                {
                    mepcurve = newCurve;
                }
                // Moving FirstPoint to the cut makes the next pass measure from the new end of the
                // remaining segment.
                FirstPoint = point;
            }
        }

        private Connector GetConnector(Element elem, XYZ xyz)
        {
            // The cast assumes elem is an MEPCurve. The first connector within 1e-6 of xyz is
            // returned, or null if none is that close.
            foreach (Connector connector in (elem as MEPCurve).ConnectorManager.Connectors)
            {
                if (connector.Origin.IsAlmostEqualTo(xyz, 1e-6))
                {
                    return connector;
                }
            }
            return null;
        }
        private static List<string> ShowDialog()
        {
            AutoSpiltMepWPF w = new AutoSpiltMepWPF();
            // Making Revit's main window the owner keeps the modal dialog above it.
            new System.Windows.Interop.WindowInteropHelper(w).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            if (w.ShowDialog() != true)
            {
                return null;
            }
            // args changes only on OK. Because it is static, it keeps its values between runs of
            // the command.
            args = (w.isStartToEnd, w.isHasUnion);
            // The text is returned unparsed, standard length first and minimum second, matching
            // the indexes Execute reads.
            return new List<string> { w.TextboxStandardLength.Text, w.TextboxMinLength.Text };
        }

        /// <summary>
        /// This accepts every element and every reference, so picking is not narrowed to any
        /// category.
        /// </summary>
        private class MepElementFilter : ISelectionFilter
        {
            #region ISelectionFilter

            public bool AllowElement(Element elem)
            {
                return true;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
            #endregion
        }


    }
}
