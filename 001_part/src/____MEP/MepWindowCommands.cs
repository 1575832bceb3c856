using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace 快速弹夹MEP
{
    /// <summary>
    /// Opens MepCornWpf modeless; its external event does the work.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class MepCorn : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            MepCornWpf w = new MepCornWpf();
            new System.Windows.Interop.WindowInteropHelper(w).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            w.Show();
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Opens MepUnderFloorDistanceWPF modeless; its external event does the work.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class MepUnderFloorDistance : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            MepUnderFloorDistanceWPF w = new MepUnderFloorDistanceWPF();
            new System.Windows.Interop.WindowInteropHelper(w).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            w.Show();
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Opens LinkMepCurveWpf modeless; its external event does the work.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class LinkMepCurveCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            LinkMepCurveWpf w = new LinkMepCurveWpf();
            new System.Windows.Interop.WindowInteropHelper(w).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            w.Show();
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Opens AlignMepToWallWpf modeless; its external event does the work.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class AlignMepToWall : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            AlignMepToWallWpf w = new AlignMepToWallWpf();
            new System.Windows.Interop.WindowInteropHelper(w).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            w.Show();
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Opens WallAlignToFloorOrBeamWPF modeless; its external event does the work.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class WallAlignToFloorOrBeamCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            WallAlignToFloorOrBeamWPF w = new WallAlignToFloorOrBeamWPF();
            new System.Windows.Interop.WindowInteropHelper(w).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            w.Show();
            return Result.Succeeded;
        }
    }
}
