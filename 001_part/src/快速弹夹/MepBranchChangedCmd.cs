using Autodesk;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

namespace 快速弹夹
{
    [Transaction(TransactionMode.Manual)]
    class MepBranchChangedCmd : IExternalCommand
    {
        /// <summary>
        /// Opens MepBranchChangedWpf modeless; its external event does the work.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            快速弹夹MEP.MepBranchChangedWpf w = new 快速弹夹MEP.MepBranchChangedWpf();
            new System.Windows.Interop.WindowInteropHelper(w).Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            w.Show();
            return Result.Succeeded;
        }
    }
}
