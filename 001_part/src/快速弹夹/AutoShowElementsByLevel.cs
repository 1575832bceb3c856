/*
 * Builds a window from the active document and shows it modeless, so the command returns while the
 * window stays open.
 */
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
        /// Opens the level window modeless: its OK runs the level change through an external event.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            AutoShowElementsByLevelWPF levelWindow = new AutoShowElementsByLevelWPF(commandData.Application.ActiveUIDocument.Document);
            var handle = new System.Windows.Interop.WindowInteropHelper(levelWindow);
            handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            // Show returns at once, so Succeeded is reported before the user does anything in the
            // window.
            levelWindow.Show();
            return Result.Succeeded;
        }
    }
}
