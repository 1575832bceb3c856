using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace 快速弹夹.Tests
{
    /// <summary>The add-in as Revit starts it: through its manifest, on the example's model.</summary>
    public class AddinTests
    {
        private static readonly List<AddinEntry> Entries = Host.LoadManifest(Host.ManifestPath);

        private static Result Run(string commandText, Document doc, out string message, params string[] picks)
        {
            var uidoc = new UIDocument(doc);
            var uiapp = new UIApplication(uidoc);
            foreach (string pick in picks) uidoc.Selection.Answers.Enqueue(Host.ParsePick(doc, pick));
            var cmd = (IExternalCommand)Activator.CreateInstance(Entries.Single(e => e.Text == commandText).Type, true);
            message = "";
            return cmd.Execute(new ExternalCommandData { Application = uiapp }, ref message, new ElementSet());
        }

        private static Pipe PipeAt(Document doc, double y) =>
            new FilteredElementCollector(doc).OfType<Pipe>()
                .Single(p => ((LocationCurve)p.Location).Curve.GetEndPoint(0).Y == y);

        [Fact]
        public void ManifestCreatesTheApplicationAndEveryCommand()
        {
            Type[] types;
            // The WPF windows cannot load under Mono; the commands can.
            try { types = typeof(快速弹夹App).Assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var commands = types.Where(t => t.GetInterfaces().Contains(typeof(IExternalCommand)));
            Assert.Equal(commands.Select(t => t.FullName).OrderBy(n => n), Entries.Where(e => e.Kind == "Command").Select(e => e.FullClassName).OrderBy(n => n));
            foreach (AddinEntry entry in Entries)
                Activator.CreateInstance(entry.Type, true);
            var app = (IExternalApplication)Activator.CreateInstance(Entries.Single(e => e.Kind == "Application").Type, true);
            app.OnStartup(new UIControlledApplication());
        }

        [Fact]
        public void MepCornCmdJoinsTwoPickedPipesWithAnElbow()
        {
            Document doc = Host.BuildModel();
            Pipe a = PipeAt(doc, 0), b = PipeAt(doc, 1);
            Assert.Equal(Result.Succeeded, Run("MepCornCmd", doc, out _, a.Id.ToString(), b.Id.ToString()));

            FamilyInstance elbow = new FilteredElementCollector(doc).OfType<FamilyInstance>().Single();
            var joined = elbow.MEPModel.ConnectorManager.Connectors.Cast<Connector>().SelectMany(c => c.AllRefs.Cast<Connector>()).ToList();
            Assert.Equal(new[] { a.Id, b.Id }, joined.Select(c => c.Owner.Id));
            // The nearest free ends: the end of a at x=10 and the start of b.
            Assert.Equal(new XYZ(10, 0, 10), joined[0].Origin);
            Assert.Equal(new XYZ(11, 1, 10), joined[1].Origin);
        }

        [Fact]
        public void MepCornCmdFailsWithRevitsMessageOnParallelPipes()
        {
            Document doc = Host.BuildModel();
            Assert.Equal(Result.Failed, Run("MepCornCmd", doc, out string message, PipeAt(doc, 0).Id.ToString(), PipeAt(doc, 5).Id.ToString()));
            Assert.False(string.IsNullOrEmpty(message));
            Assert.Empty(new FilteredElementCollector(doc).OfType<FamilyInstance>());
        }

        [Fact]
        public void MepCornCmdRefusesAPickThatIsNotAnMepCurve()
        {
            Document doc = Host.BuildModel();
            Level level = new FilteredElementCollector(doc).OfType<Level>().Single();
            TaskDialog.Shown.Clear();
            Assert.Equal(Result.Cancelled, Run("MepCornCmd", doc, out _, PipeAt(doc, 0).Id.ToString(), level.Id.ToString()));
            Assert.Contains("请选择管线", TaskDialog.Shown.Last());
            Assert.Empty(new FilteredElementCollector(doc).OfType<FamilyInstance>());
        }

        [Fact]
        public void MepCornCmdIsCancelledWhenThePickIsAborted()
        {
            Document doc = Host.BuildModel();
            Assert.Equal(Result.Cancelled, Run("MepCornCmd", doc, out _, PipeAt(doc, 0).Id.ToString()));
        }

        [Fact]
        public void MepCurveSplitSplitsAPipeAtThePickedPointIntoTwoConnectedPieces()
        {
            Document doc = Host.BuildModel();
            Pipe pipe = PipeAt(doc, 5);
            int before = new FilteredElementCollector(doc).OfType<Pipe>().Count();
            // The picked point lies on the pipe's surface; the break is on its centre line.
            Assert.Equal(Result.Succeeded, Run("MepCurveSplit", doc, out _, pipe.Id + "@4,5.1,10"));

            var pipes = new FilteredElementCollector(doc).OfType<Pipe>().ToList();
            Assert.Equal(before + 1, pipes.Count);
            Pipe piece = pipes.Single(p => p.Id != pipe.Id && ((LocationCurve)p.Location).Curve.GetEndPoint(0).Y == 5);
            Assert.Equal(new XYZ(4, 5, 10), ((LocationCurve)pipe.Location).Curve.GetEndPoint(1));
            Assert.Equal(new XYZ(4, 5, 10), ((LocationCurve)piece.Location).Curve.GetEndPoint(0));
            Assert.Equal(new XYZ(10, 5, 10), ((LocationCurve)piece.Location).Curve.GetEndPoint(1));
            Assert.True(pipe.ConnectorManager.Lookup(1).IsConnectedTo(piece.ConnectorManager.Lookup(0)));
        }

        [Fact]
        public void MepCurveSplitFailsWithTheMessageWhenThePointIsAtAnEnd()
        {
            Document doc = Host.BuildModel();
            Pipe pipe = PipeAt(doc, 5);
            Assert.Equal(Result.Failed, Run("MepCurveSplit", doc, out string message, pipe.Id + "@0,5,10"));
            Assert.False(string.IsNullOrEmpty(message));
            Assert.False(doc.IsModifiable);
        }
    }
}
