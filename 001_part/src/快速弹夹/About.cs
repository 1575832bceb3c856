using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace 快速弹夹
{
    /// <summary>
    /// Manual mode means any model change must open its own transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class About : IExternalCommand
    {
        /// <summary>
        /// Shows the about window (user account and licence end date) without changing the model.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            AboutWPF aboutWindow = new AboutWPF();
            var handle = new System.Windows.Interop.WindowInteropHelper(aboutWindow);
            handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            aboutWindow.ShowDialog();
            return Result.Succeeded;
        }
    }
}
