/*
 * Command that only opens the distance window and hands control straight back to Revit; the window
 * stays open after Execute has returned.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Attributes;
using System.Windows;
using Autodesk.Revit.UI.Selection;
using System.Windows.Media.Media3D;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class ElementDistanceToFloor : IExternalCommand
    {
        /// <summary>
        /// Opens the distance window modeless: its picks and the measuring run through external events.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            ElementDistanceToFloorWpf distanceWindow = new ElementDistanceToFloorWpf();
            var handle = new System.Windows.Interop.WindowInteropHelper(distanceWindow);
            // Owning the window by the host process's main window keeps it in front of Revit.
            handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            // Execute returns right after this, so Succeeded means only that the window opened,
            // not that anything was measured.
            distanceWindow.Show();
            return Result.Succeeded;
        }
    }
}
