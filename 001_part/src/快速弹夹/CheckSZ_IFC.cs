/*
 * Scans a chosen folder tree for IFC files and reports those whose header does not carry a
 * user-given tag. A first modal window collects the folder and the tag, and Execute reads nothing
 * unless that window was confirmed. Each file is read line by line only up to its first
 * IFCAPPLICATION line. Non-matching files become numbered rows of a DataTable, which a second
 * modal window then shows.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using Microsoft.Win32;
using System.Windows.Controls;
using Application = Autodesk.Revit.ApplicationServices.Application;
using WinForms = System.Windows.Forms;

namespace 快速弹夹
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class CheckSZ_IFC : IExternalCommand
    {
        /// <summary>
        /// Lists in a grid every .ifc under the path of the window whose IFCAPPLICATION does not
        /// name the tag.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            CheckSZ_IFCWPF checkWindow = new CheckSZ_IFCWPF();
            var handle = new System.Windows.Interop.WindowInteropHelper(checkWindow);
            // Owning the window by the host process's main window keeps the dialog in front of
            // Revit.
            handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            checkWindow.ShowDialog();
            // bContinue is read only after ShowDialog returns; when it is false no folder is
            // scanned.
            if (!checkWindow.bContinue)
            {
                return Result.Cancelled;
            }

            string tag = checkWindow.tb_tag.Text.Trim();
            //文件、序号、IFC应用程序
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("文件");
            dt.Columns.Add("序号", typeof(int));
            dt.Columns.Add("IFC应用程序");
            int fileNo = 0;
            // The search recurses into subfolders; an empty or nonexistent path makes GetFiles
            // throw.
            foreach (string ifcPath in System.IO.Directory.GetFiles(checkWindow.tb_projectFilePath.Text.Trim(), "*.ifc", System.IO.SearchOption.AllDirectories))
            {
                String application = null;
                foreach (String line in System.IO.File.ReadLines(ifcPath))
                {
                    application = getIFCAPPLICATION(line);
                    if (application != null)
                    {
                        // ReadLines streams the file, so this break stops reading at the first
                        // IFCAPPLICATION line instead of loading the whole file.
                        break;
                    }
                }
                // A file with no IFCAPPLICATION line, or with fewer than two quoted values in it,
                // is listed with a null application. An empty tag is contained in every string, so
                // then only those files are listed.
                if (application == null || !application.Contains(tag))
                {
                    // fileNo advances only for listed files, so the numbers run 1, 2, 3 over
                    // reported rows, not over every file scanned.
                    BasePointSetter.addCheckRow(dt, ++fileNo, application, System.IO.Path.GetFileName(ifcPath));
                }
            }

            // The grid window gets the finished table and is modal, so Execute returns only after
            // it closes.
            CheckSZ_IFCWPF_DG dgWindow = new CheckSZ_IFCWPF_DG(dt);
            handle = new System.Windows.Interop.WindowInteropHelper(dgWindow);
            handle.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            dgWindow.ShowDialog();
            return Result.Succeeded;
        }

        /// <summary>
        /// The application full name of an IFCAPPLICATION line, for example
        /// "#5= IFCAPPLICATION(#1,'2022','Autodesk Revit 2022 (CHS)','Revit');" gives
        /// "Autodesk Revit 2022 (CHS)". Any other line gives null.
        /// </summary>
        String getIFCAPPLICATION(String linetText)
        {
            // Everything before the match is dropped, so quotes earlier in the line, such as in
            // the entity number part, are not counted.
            int start = linetText.IndexOf("IFCAPPLICATION(", StringComparison.OrdinalIgnoreCase);
            if (start < 0)
            {
                return null;
            }
            //参数：开发者、'版本'、'应用程序全名'、'应用程序标识'
            var quoted = System.Text.RegularExpressions.Regex.Matches(linetText.Substring(start), "'([^']*)'");
            // In the example the quoted values are '2022' then 'Autodesk Revit 2022 (CHS)', so
            // index 1 gives the full name.
            return quoted.Count < 2 ? null : quoted[1].Groups[1].Value;
        }
    }
}
