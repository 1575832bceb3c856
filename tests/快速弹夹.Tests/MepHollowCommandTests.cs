using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Xunit;

namespace 快速弹夹.Tests
{
    /// <summary>
    /// The model work behind the windows of AutoSplitMepByLength, AutoCreateFloorCmd and
    /// PlaceInstanceAndNumbering (their Execute opens a WPF window, so the tests start past it).
    /// </summary>
    public class MepHollowCommandTests
    {
        /// <summary>
        /// The assembly holds types in both the 快速弹夹 and 快速弹夹MEP namespaces.
        /// </summary>
        private static readonly Assembly Addin = Assembly.Load("快速弹夹");

        /// <summary>
        /// The target is passed apart from the type name so that static methods (null target) and
        /// nested types can be called.
        /// </summary>
        private static object Invoke(object target, string typeName, string method, params object[] args) =>
            Addin.GetType(typeName).GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(target, args);

        private static object New(string typeName) => System.Activator.CreateInstance(Addin.GetType(typeName), true);

        [Fact]
        public void GetStartBreaksEveryStandardLengthWithUnionsAndKeepsAShortLastPieceWhole()
        {
            var doc = new Document("t");
            object command = New("快速弹夹MEP.AutoSplitMepByLength");
            using (var t = new Transaction(doc, "m"))
            {
                t.Start();
                Pipe fromStart = Pipe.Create(doc, ElementId.InvalidElementId, ElementId.InvalidElementId, ElementId.InvalidElementId, new XYZ(0, 0, 0), new XYZ(20, 0, 0));
                Pipe fromEnd = Pipe.Create(doc, ElementId.InvalidElementId, ElementId.InvalidElementId, ElementId.InvalidElementId, new XYZ(0, 5, 0), new XYZ(20, 5, 0));
                // Standard 6, minimum 3: the cut that would leave 2 at the far end is not made.
                Invoke(command, "快速弹夹MEP.AutoSplitMepByLength", "GetStart", fromStart, 6.0, 3.0, doc, true, true);
                Invoke(command, "快速弹夹MEP.AutoSplitMepByLength", "GetStart", fromEnd, 6.0, 3.0, doc, false, true);
                t.Commit();
            }

            List<Curve> pieces = new FilteredElementCollector(doc).OfClass(typeof(Pipe))
                .Select(p => ((LocationCurve)p.Location).Curve).ToList();
            // Min and max are used because a piece may run either way. Spans are ordered by their
            // start X.
            string Spans(double y) => string.Join(" ", pieces.Where(c => c.GetEndPoint(0).Y == y)
                .Select(c => $"{System.Math.Min(c.GetEndPoint(0).X, c.GetEndPoint(1).X):0.###}-{System.Math.Max(c.GetEndPoint(0).X, c.GetEndPoint(1).X):0.###}")
                .OrderBy(s => double.Parse(s.Split('-')[0])));
            Assert.Equal("0-6 6-12 12-20", Spans(0));
            Assert.Equal("0-8 8-14 14-20", Spans(5));

            // Each break is joined by a union between the two pieces, not piece to piece.
            List<FamilyInstance> unions = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
            // Two breaks in each of the two pipes give four unions.
            Assert.Equal(4, unions.Count);
            foreach (FamilyInstance union in unions)
            {
                var joined = union.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Select(c => c.AllRefs.Cast<Connector>().Single().Owner).ToList();
                // Each union joins two different pipes and nothing else.
                Assert.True(joined.All(e => e is Pipe) && joined.Distinct().Count() == 2);
            }
        }

        [Fact]
        public void CreateFloorOrSlabCreatesTheFloorOfTheTypeOnTheLevelWithTheOffsetInFeet()
        {
            var doc = new Document("t");
            using (var t = new Transaction(doc, "m"))
            {
                t.Start();
                Level level = Level.Create(doc, 10);
                FloorType type = doc.AddElement(new FloorType { Name = "常规 - 150mm" });
                var loop = new CurveArray();
                loop.Append(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0)));
                loop.Append(Line.CreateBound(new XYZ(10, 0, 0), new XYZ(0, 10, 0)));
                loop.Append(Line.CreateBound(new XYZ(0, 10, 0), new XYZ(0, 0, 0)));
                // 500 mm is passed as feet, about 1.6404.
                Invoke(New("快速弹夹.AutoCreateFloorCmd"), "快速弹夹.AutoCreateFloorCmd", "CreateFloorOrSlab", doc, loop, type, level, true, 500 / 304.8);
                t.Commit();

                Floor floor = new FilteredElementCollector(doc).OfClass(typeof(Floor)).Cast<Floor>().Single();
                Assert.Equal(level.Id, floor.LevelId);
                Assert.Equal(type.Id, floor.GetTypeId());
                Assert.Equal(500 / 304.8, floor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).AsDouble(), 9);
            }
        }

        [Fact]
        public void NumberingGivesInstancesPickedInOrderConsecutiveFormattedNumbers()
        {
            const string command = "快速弹夹MEP.PlaceInstanceAndNumbering";
            System.Type type = Addin.GetType(command);
            // What the window's fields give the command: parameter, prefix, start number, suffix, digits.
            foreach (var (name, value) in new (string, object)[] { ("paramName", "编号"), ("str_front", "P-"), ("No", 9.0), ("str_back", "A"), ("NoCount", 3), ("isSameNo", false) })
                type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);

            var doc = new Document("t");
            var uiApp = new UIApplication(new UIDocument(doc));
            var picked = new List<FamilyInstance>();
            using (var t = new Transaction(doc, "m"))
            {
                t.Start();
                for (int i = 0; i < 3; i++)
                {
                    FamilyInstance instance = doc.AddElement(new FamilyInstance());
                    instance.AddParameter("编号", StorageType.String);
                    picked.Add(instance);
                }
                t.Commit();
            }
            // Each pick is numbered as it comes.
            foreach (FamilyInstance instance in picked)
                Invoke(null, command + "+ExecuteIdlingHandler", "Execute", uiApp, new List<FamilyInstance> { instance });

            // Prefix, the number padded to 3 digits, then the suffix: 9, 10 and 11.
            Assert.Equal(new[] { "P-009A", "P-010A", "P-011A" }, picked.Select(i => i.LookupParameter("编号").AsString()));
        }
    }
}
