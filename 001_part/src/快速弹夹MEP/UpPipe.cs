/*
 * External command that starts a transaction group named 立管上打断, assimilates it straight away and
 * reports Succeeded. The private helpers replace a Line location with a given line, find a family
 * instance's connector whose Origin equals a point, and show a message in a TaskDialog with a
 * Retry button.
 */
using System;
using System.Windows;
using System.Windows.Media.TextFormatting;


using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;

namespace 快速弹夹MEP
{
    [Transaction(TransactionMode.Manual)]
    class UpPipe : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            UIDocument uIDocument = uiApp.ActiveUIDocument;
            Document doc = uIDocument.Document;

            using (TransactionGroup tg = new TransactionGroup(doc, "立管上打断"))
            {
                tg.Start();
                tg.Assimilate();
            }

            return Result.Succeeded;
        }

        private void ChangeLine(Element elem, Line line)
        {
            LocationCurve curve2 = (elem.Location as LocationCurve);//获取位置曲线（location curve）几何实体

            if (curve2.Curve is Line)//Curve是一个线
            {
                // Non-Line locations stay as they are. Unlike the MepCurveCorn_Single version, the
                // line's endpoint order is always kept.
                curve2.Curve = Line.CreateBound(line.GetEndPoint(0), line.GetEndPoint(1));
                return;
            }

        }
        /// <summary>
        /// Returns null when no connector's Origin matches.
        /// </summary>
        private Connector GetConnector(Element elem, XYZ xyz)
        {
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
        private string ShowDialog(string message)
        {
            TaskDialog dialog = new TaskDialog("不正确连接");
            dialog.MainContent = message;
            dialog.CommonButtons = TaskDialogCommonButtons.Retry;
            dialog.Show();
            return message;
        }
    }
}
