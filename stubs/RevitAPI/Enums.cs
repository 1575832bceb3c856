// Stand-in for Revit API (RevitAPI.dll), a host program that cannot run here: attributes,
// exceptions, the built-in categories and parameters that the add-in names, and the application.
using System;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        OST_PipeCurves = -2008044, OST_DuctCurves = -2008000, OST_PipeFitting = -2008049, OST_DuctFitting = -2008010,
        OST_Conduit = -2008132, OST_Walls = -2000011, OST_Levels = -2000240, OST_Views = -2000279,
        OST_VolumeOfInterest = -2000180, OST_StructuralColumns = -2001330, OST_StructuralFraming = -2001320,
        OST_StructuralFramingSystem = -2001327, OST_StructuralFoundation = -2001300, OST_Stairs = -2000120,
    }

    public enum BuiltInParameter
    {
        ELEM_TYPE_PARAM = -1002052, WALL_HEIGHT_TYPE = -1001103, WALL_USER_HEIGHT_PARAM = -1001300,
        BASEPOINT_EASTWEST_PARAM = -1001400, BASEPOINT_NORTHSOUTH_PARAM, BASEPOINT_ELEVATION_PARAM, BASEPOINT_ANGLETON_PARAM,
        VIEWER_BOUND_ACTIVE_TOP_LEVEL = -1002000, FLOOR_HEIGHTABOVELEVEL_PARAM = -1004000,
        FAMILY_LEVEL_PARAM = -1002063, INSTANCE_ELEVATION_PARAM = -1001360, RBS_START_LEVEL_PARAM = -1114000,
        RBS_OFFSET_PARAM = -1114001, WALL_BASE_CONSTRAINT = -1001107, WALL_BASE_OFFSET = -1001105,
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.ApplicationException
    {
        public ApplicationException(string message) : base(message) { }
    }
    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException(string message) : base(message) { }
    }
    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }
    public class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException(string message) : base(message) { }
    }
    public class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message) { }
    }
    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message) : base(message) { }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        /// <summary>
        /// Handlers are dropped and never called in this stub, unlike Revit, which raises
        /// DocumentChanged after each committed transaction.
        /// </summary>
        public event EventHandler<DB.Events.DocumentChangedEventArgs> DocumentChanged { add { } remove { } }
        public DB.Document OpenDocumentFile(string fileName) => new DB.Document(System.IO.Path.GetFileName(fileName)) { PathName = fileName };
        public DB.Document OpenDocumentFile(DB.ModelPath modelPath, DB.OpenOptions openOptions) => OpenDocumentFile(modelPath.Path);
    }
}
