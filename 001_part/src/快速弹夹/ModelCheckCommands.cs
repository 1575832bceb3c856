/*
 * Three commands that open the model-check windows. cmdModelChecker shows ModelCheckerWpf modally
 * when the document has a check database. cmdModelCheckSettings and cmdOutputCheckMsg each start a
 * thread and show their window there, so the command returns while the window stays open. Every
 * command returns Cancelled.
 */
using System.Windows;
using System.Windows.Threading;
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
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;

namespace 快速弹夹
{
    /// <summary>
    /// 检查功能
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class cmdModelChecker : IExternalCommand
    {
        //数据库对象
        private string dbPath;
        private SQLiteConnection Conn;
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            ModelCheckerWpf modelCheckerWpf = new ModelCheckerWpf(uidoc);
            // Without a check database the window has said so and closed in its constructor, and
            // a closed window cannot be shown.
            if (new ModelCheckManager().HasDB(uidoc.Document))
                modelCheckerWpf.ShowDialog();
            // Cancelled is returned whether or not the window was shown.
            return Result.Cancelled;
        }
    }
    /// <summary>
    /// 检查模型设置
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class cmdModelCheckSettings : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {

            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            // The settings dialog opens on its own thread, which WPF needs to be STA, and the
            // command returns Cancelled at once.
            var settingsThread = new Thread(() =>
            {


                // 线程里未处理的异常会结束 Revit，读库失败（如数据库加密）只提示原因
                try
                {
                    ModelCheckSettingsWpf settingsWindow = new ModelCheckSettingsWpf(doc);
                    settingsWindow.ShowDialog();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            );
            settingsThread.SetApartmentState(ApartmentState.STA);
            settingsThread.Start();
            return Result.Cancelled;
        }
    }
    /// <summary>
    /// 输出检查文件类型
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class cmdOutputCheckMsg : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            var outputThread = new Thread(() =>
   {
       // The window reads the check database and shows its own messages in its constructor, on
       // this thread.
       cmdOutputCheckMsgWpf cmdOutputWpf = new cmdOutputCheckMsgWpf(doc);
       cmdOutputWpf.ShowDialog();
       return;
   }
            );
            // The apartment state has to be set before Start for the WPF window to run on this
            // thread.
            outputThread.SetApartmentState(ApartmentState.STA);
            outputThread.Start();
            return Result.Cancelled;
        }
    }
}
