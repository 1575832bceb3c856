using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class AutoShowElementsByLevel : IExternalCommand
    {
        /// <summary>
        /// Returns success without showing or filtering anything.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
