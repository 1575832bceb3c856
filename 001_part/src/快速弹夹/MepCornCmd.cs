/*
 * Joins two picked MEP curves with an elbow at their nearest free ends. Every pair of unconnected
 * End connectors, one from each curve, is compared, and the closest pair is kept. NewElbowFitting
 * is then called with that pair in one transaction.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class MepCornCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            try
            {
                MEPCurve curve1 = doc.GetElement(uidoc.Selection.PickObject(ObjectType.Element, "请选择第一根管线")) as MEPCurve;
                MEPCurve curve2 = doc.GetElement(uidoc.Selection.PickObject(ObjectType.Element, "请选择第二根管线")) as MEPCurve;
                // The picks are not filtered; an element that is not a curve casts to null and
                // ends the command as Cancelled.
                if (curve1 == null || curve2 == null)
                {
                    TaskDialog.Show("提示", "请选择管线");
                    return Result.Cancelled;
                }

                //找到两根管线距离最近的一对未连接的连接件
                Connector conn1 = null;
                Connector conn2 = null;
                double minDistance = double.MaxValue;
                foreach (Connector c1 in curve1.ConnectorManager.Connectors)
                {
                    if (c1.ConnectorType != ConnectorType.End || c1.IsConnected)
                    {
                        continue;
                    }
                    foreach (Connector c2 in curve2.ConnectorManager.Connectors)
                    {
                        if (c2.ConnectorType != ConnectorType.End || c2.IsConnected)
                        {
                            continue;
                        }
                        double distance = c1.Origin.DistanceTo(c2.Origin);
                        // Strict less-than keeps the first pair found among equal distances.
                        // Example: ends 2 ft apart and ends 0.3 ft apart give the 0.3 ft pair.
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            conn1 = c1;
                            conn2 = c2;
                        }
                    }
                }
                // Null when every end of either curve is already connected.
                if (conn1 == null || conn2 == null)
                {
                    TaskDialog.Show("提示", "管线没有可用的连接件");
                    return Result.Cancelled;
                }

                using (Transaction t = new Transaction(doc, "管线转角"))
                {
                    t.Start();
                    doc.Create.NewElbowFitting(conn1, conn2);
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
                // Errors, including an elbow Revit refuses, return Failed with the message for
                // Revit to show.
                message = ex.Message;
                return Result.Failed;
            }
        }
    }
}
