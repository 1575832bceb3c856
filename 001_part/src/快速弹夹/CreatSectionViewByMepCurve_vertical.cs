/*
 * Registers a Revit external command whose Execute returns success at once, without reading the
 * document or creating anything.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Attributes;
using System.Windows;
using System.Windows.Media.Media3D;
using Autodesk.Revit.UI.Selection;

namespace 快速弹夹
{
    /// <summary>
    /// In Manual mode Revit opens no transaction for Execute, and Execute opens none.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class CreatSectionViewByMepCurve_vertical : IExternalCommand
    {
        /// <summary>
        /// Returns success; no vertical section is created.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
