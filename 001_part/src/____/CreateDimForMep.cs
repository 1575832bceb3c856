using System;
using Autodesk;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using System.Windows;
using System.Windows.Controls;
using static 快速弹夹.CreateDimensionWithByFake;

namespace 快速弹夹
{
    /// <summary>
    /// Picks one pipe, duct or family instance. Every accepted type returns Succeeded without
    /// changes.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class CreateDimForMep : IExternalCommand
    {
        public Result Execute(
            ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;

            MepCurveSelectFilter2 f2 = new MepCurveSelectFilter2();
            try
            {
                Reference refer1 = uidoc.Selection.PickObject(ObjectType.Element, f2, "选取需要标记的管线");
                Element e1 = doc.GetElement(refer1);

                // This check comes after the pick, so a true result rejects the element already
                // chosen.
                if (construction.closedTimeEdition() == true) { 
                MessageBox.Show("请重新选择构件"); return Result.Failed;
                }

                if (e1 is Duct)
                {
                    return Result.Succeeded;
                }
                else if (e1 is Pipe)
                {
                    return Result.Succeeded;
                }
                else if (e1 is FamilyInstance)
                {
                    return Result.Succeeded;
                }
                else
                {
                    TaskDialog.Show("提示", "请选择管道或者风道重新执行操作");
                    return Result.Failed;
                }
            }
            catch (Exception ex)
            {
                TaskDialog.Show("提示", ex.ToString());
                return Result.Failed;
            }

        }
        /// <summary>
        /// 获取水管件的链接点
        /// </summary>
        private Autodesk.Revit.DB.Reference getFittingReference(MEPCurve mepCurve, XYZ endPoint, XYZ dir)
        {
            return null;
        }

        /// <summary>
        /// 通过连接件获取相连的另一构件
        /// </summary>
        private Element BackAlrefsConnectors(Connector connector)
        {
            ConnectorSet alrefs = connector.AllRefs;
            foreach (Connector c1 in alrefs)
            {
                if (c1.ConnectorType == ConnectorType.End && c1.Owner.Id != connector.Owner.Id)
                {
                    return c1.Owner;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the connector whose origin is within 1e-4 internal units (feet) of the point.
        /// Returns null if none is that close.
        /// </summary>
        private Connector BackPipeNearConnectors(MEPCurve elem, XYZ xyz)
        {
            ConnectorManager connectorManager = elem.ConnectorManager;
            ConnectorSet connectorSet = connectorManager.Connectors;
            foreach (Connector connector in connectorSet)
            {
                if (connector.Origin.DistanceTo(xyz) < 1e-4)
                {
                    return connector;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取风管族的链接点
        /// </summary>
        private Reference GetReference(FamilyInstance fl, XYZ dir)
        {
            return null;
        }

        /// <summary>
        /// 获取风管的参照点
        /// </summary>
        private Reference GetReference(MEPCurve mepCurve, XYZ dir)
        {
            return null;
        }
    }
}
