/*
 * Splits a pipe or duct in two at a picked point. Execute picks a point on an element that
 * DuctSelectionFilter allows. Inside the command's transaction, SliceMEPCurveIntoTwo projects the
 * point onto the curve's location and breaks the curve there, using the mechanical utilities for
 * ducts and the plumbing utilities otherwise.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class MepCurveSplit : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            try
            {
                // PointOnElement gives a GlobalPoint on the element's surface, not on its
                // centerline.
                Reference reference = uidoc.Selection.PickObject(ObjectType.PointOnElement, new DuctSelectionFilter(), "请选择管线的打断位置");
                MEPCurve mep = doc.GetElement(reference) as MEPCurve;
                if (mep == null)
                {
                    return Result.Cancelled;
                }
                using (Transaction t = new Transaction(doc, "打断管线"))
                {
                    t.Start();
                    SliceMEPCurveIntoTwo(mep, reference.GlobalPoint, doc);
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
        /// 在指定点把管线打断为两段
        /// </summary>
        public IList<MEPCurve> SliceMEPCurveIntoTwo(MEPCurve pipe, XYZ FirstPoint, Document document)
        {
            IList<MEPCurve> result = new List<MEPCurve>();
            Curve curve = (pipe.Location as LocationCurve).Curve;
            // Project moves the point onto the centerline so that the break point lies on the
            // curve. Example: a point on the pipe's top surface becomes the axis point directly
            // below it.
            XYZ point = curve.Project(FirstPoint).XYZPoint;
            ElementId newId;
            // Any curve that is not a Duct goes to PlumbingUtils; the filter lets only ducts and
            // pipes through.
            if (pipe is Duct)
            {
                newId = MechanicalUtils.BreakCurve(document, pipe.Id, point);
            }
            else
            {
                newId = PlumbingUtils.BreakCurve(document, pipe.Id, point);
            }
            // The original element keeps one part and the id from BreakCurve is the other; the
            // list holds them in that order.
            result.Add(pipe);
            result.Add(document.GetElement(newId) as MEPCurve);
            return result;
        }

        private class DuctSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                return element is Duct || element is Pipe;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return true;
            }
        }
    }
}
