/*
 * Defines a Revit external command in manual transaction mode. Execute returns Result.Succeeded at
 * once, opening no transaction and reading neither the command data nor the selection, so running
 * it leaves the model as it was.
 */
#region Namespaces
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using Microsoft.Win32;
using SysTask = System.Threading.Tasks.Task;
using System.Windows;
using Application = Autodesk.Revit.ApplicationServices.Application;
using View = Autodesk.Revit.DB.View;
using WinForms = System.Windows.Forms;
using System.Runtime.Remoting.Contexts;
#endregion

namespace 快速弹夹
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    internal class CleanSectionView : IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
