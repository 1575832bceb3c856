// Stand-in for Revit API UI (RevitAPIUI.dll), a host program that cannot run here: the command
// and application interfaces, the documents the host hands a command, picks answered from a queue
// that the host fills, and dialogs that record what they show instead of blocking.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
        public View View { get; set; }
    }

    public class UIControlledApplication { }

    public class UIApplication
    {
        public UIApplication(UIDocument activeUIDocument) { ActiveUIDocument = activeUIDocument; Current = this; }
        internal static UIApplication Current { get; private set; }
        public UIDocument ActiveUIDocument { get; set; }
        public Autodesk.Revit.ApplicationServices.Application Application { get; } = new Autodesk.Revit.ApplicationServices.Application();
        public event EventHandler<Events.IdlingEventArgs> Idling { add { } remove { } }
        public UIDocument OpenAndActivateDocument(string fileName) => new UIDocument(Application.OpenDocumentFile(fileName));
    }

    public class UIDocument
    {
        public UIDocument(Document document) { Document = document; Selection = new Selection.Selection { Document = document }; }
        public Document Document { get; }
        public View ActiveView { get => Document.ActiveView; set => Document.ActiveView = value; }
        public View ActiveGraphicalView => Document.ActiveView;
        public Selection.Selection Selection { get; }
        public void RefreshActiveView() { }
        public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol) { }
        public IList<UIView> GetOpenUIViews() => new List<UIView> { new UIView(ActiveView.Id) };
    }

    public class UIView
    {
        internal UIView(ElementId viewId) { ViewId = viewId; }
        public ElementId ViewId { get; }
        public IList<XYZ> GetZoomCorners() => new List<XYZ> { XYZ.Zero, XYZ.Zero };
        public void ZoomAndCenterRectangle(XYZ viewCorner1, XYZ viewCorner2) { }
    }

    /// <summary>Raise runs the handler at once, with the host's application.</summary>
    public class ExternalEvent : IDisposable
    {
        private readonly IExternalEventHandler handler;
        private ExternalEvent(IExternalEventHandler handler) { this.handler = handler; }
        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);
        public void Raise() => handler.Execute(UIApplication.Current);
        public void Dispose() { }
    }

    public enum TaskDialogCommonButtons { Retry = 16 }

    /// <summary>Records and prints what it shows instead of blocking.</summary>
    public class TaskDialog
    {
        public static List<string> Shown { get; } = new List<string>();
        public TaskDialog(string title) { Title = title; }
        public string Title { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }

        public static void Show(string title, string mainInstruction) =>
            new TaskDialog(title) { MainInstruction = mainInstruction }.Show();

        public void Show()
        {
            string text = $"[TaskDialog] {Title}: {MainInstruction}{MainContent}";
            Shown.Add(text);
            Console.WriteLine(text);
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    using System.Linq;

    public enum ObjectType { Element, PointOnElement, LinkedElement }

    [Flags]
    public enum ObjectSnapTypes { Nearest = 4 }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    /// <summary>
    /// Answers each pick with the next reference that the host queued (the picked point is its
    /// GlobalPoint); a filter skips what it does not allow. With nothing left it throws Revit's
    /// OperationCanceledException, as Revit does when the user presses Esc.
    /// </summary>
    public class Selection
    {
        public Queue<Reference> Answers { get; } = new Queue<Reference>();
        private ICollection<ElementId> selected = new List<ElementId>();
        internal Document Document { get; set; }

        private Reference Next(ISelectionFilter filter)
        {
            while (Answers.Count > 0)
            {
                Reference r = Answers.Dequeue();
                Element e = Document.GetElement(r);
                if (filter == null || (e != null && filter.AllowElement(e) && filter.AllowReference(r, r.GlobalPoint))) return r;
            }
            throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
        }

        public Reference PickObject(ObjectType objectType) => Next(null);
        public Reference PickObject(ObjectType objectType, string statusPrompt) => Next(null);
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) => Next(selectionFilter);

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            var list = new List<Reference> { Next(selectionFilter) };
            while (Answers.Count > 0) list.Add(Next(selectionFilter));
            return list;
        }
        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);
        public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, null);

        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter, string statusPrompt) =>
            PickObjects(ObjectType.Element, selectionFilter, statusPrompt).Select(r => Document.GetElement(r)).ToList();
        public IList<Element> PickElementsByRectangle(string statusPrompt) => PickElementsByRectangle(null, statusPrompt);
        public IList<Element> PickElementsByRectangle() => PickElementsByRectangle(null, null);

        public XYZ PickPoint(ObjectSnapTypes snapSettings) => Next(null).GlobalPoint;

        public void SetElementIds(ICollection<ElementId> ids) => selected = ids;
        public ICollection<ElementId> GetElementIds() => new List<ElementId>(selected);

        /// <summary>The box between the next two queued points.</summary>
        public PickedBox PickBox(PickBoxStyle style, string statusPrompt) => new PickedBox { Min = Next(null).GlobalPoint, Max = Next(null).GlobalPoint };
    }

    public enum PickBoxStyle { Directional }

    public class PickedBox
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs { }
}
