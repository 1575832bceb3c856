/*
 * Sets up a Revit external application whose startup and shutdown report success, plus command
 * availability classes, a plain model holding a text string with its location, angle and layer,
 * and an external event handler. The handler stores a delegate that Revit runs in its API context
 * when the matching external event is raised. Because ExecuteAction has a public setter, one
 * handler can be given different work before each raise.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using Autodesk.Revit.DB.ExtensibleStorage;
using RegistryKey = Microsoft.Win32.RegistryKey;


namespace 快速弹夹
{
    class 快速弹夹App : IExternalApplication
    {


        /// <summary>
        /// Full path of the loaded add-in assembly, resolved once when the class is first used.
        /// </summary>
        private static string addinpath = typeof(快速弹夹App).Assembly.Location;
        /// <summary>
        /// Folder of the assembly plus a subfolder with a trailing backslash, so a file name can be
        /// appended directly; an assembly at &lt;dir&gt;\a.dll gives &lt;dir&gt;\快速弹夹更新\.
        /// </summary>
        private static string Imagepath = Path.GetDirectoryName(addinpath) + @"\快速弹夹更新\";
        public Result OnShutdown(UIControlledApplication application)
        {

            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {

            return Result.Succeeded;
        }

        private void ControlledApplication_DocumentOpened(object sender, DocumentOpenedEventArgs e)
        {
        }

        private void ControlledApplication_ApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
        {
          
            
        }


        private void CheckPostMsg()
        {

        }


       

        private void CheckUpdata()
        {
        }
        //修改名称
        private void ModifyTab()
        {
        }
        private void ShowAbout()
        {
        }
    }

    public static class GuidEmu
    {
        /// <summary>
        /// Static and not readonly, so any reassignment changes the value every reader sees.
        /// </summary>
        public static Guid zujiami = new Guid("{4AF084BE-A22A-446A-A609-5FBFC1E20418}");
    }
    internal class ControlButtonRange
    {
        private class OnlyInThreeDView : IExternalCommandAvailability
        {
            /// <summary>
            /// Returns true whatever the view or selected categories, so the bound command is
            /// enabled in every state.
            /// </summary>
            public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
            {
                return true;
            }
        }
        private class ExceptInThreeDView : IExternalCommandAvailability
        {
            public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
            {
                return true;
            }
        }
        private class OnlyInPlanView : IExternalCommandAvailability
        {
            public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
            {
                return true;
            }
        }
        private class AlwaysEnable : IExternalCommandAvailability
        {
            public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
            {
                return true;
            }
        }
      
    }
    public class CADTextModel
    {
        public CADTextModel()
        {
        }

        public XYZ Location { get; set; }

        public string Text { get; set; }

        public double Angel { get; set; }

        public string Layer { get; set; }
    }
    /// <summary>
    /// Revit calls Execute on its own thread of control once an ExternalEvent built from this
    /// handler is raised.
    /// </summary>
    public class ExecuteEventHandler : IExternalEventHandler
    {
        /// <summary>
        /// Method name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Execution method delegate.
        /// </summary>
        public System.Action<UIApplication> ExecuteAction { get; set; }

        /// <summary>
        /// Initialize the object.
        /// </summary>
        /// <param name="name">A name that describes what this handler does.</param>
        public ExecuteEventHandler(string name)
        {
            // Leaves ExecuteAction null, so Execute does nothing until an action is assigned.
            Name = name;
        }

        /// <summary>
        /// Initialize the object with the method to run.
        /// </summary>
        public ExecuteEventHandler(System.Action<UIApplication> executeAction)
        {
            // Leaves Name null, so GetName returns null for a handler built this way.
            ExecuteAction = executeAction;
        }

        /// <summary>
        /// This is the main "function" method Revit calls in the execution phase.
        /// </summary>
        public void Execute(UIApplication app)
        {
            // Guards the name-only constructor case, where no action has been set yet.
            if (ExecuteAction != null)
            {
                // Receives the UIApplication Revit passes in, which the action uses for model
                // changes.
                ExecuteAction(app);
            }
        }

        /// <summary>
        /// Method name.
        /// </summary>
        public string GetName()
        {
            return Name;
        }
    }
}
