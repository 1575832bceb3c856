using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using 快速弹夹MEP;
using Xunit;

namespace 快速弹夹.Tests
{
    /// <summary>The non-WPF work behind the MEP windows (the windows cannot run here).</summary>
    public class MepWindowTests
    {
        private static Floor NewFloor(Document doc, double bottom, double top) =>
            doc.AddElement(new Floor { Box = new BoundingBoxXYZ { Min = new XYZ(-5, -5, bottom), Max = new XYZ(15, 5, top) } });

        [Fact]
        public void UnderFloorDistanceStartWritesTheDistanceFromTheChosenPointToTheChosenFloor()
        {
            var doc = new Document("t");
            using (var t = new Transaction(doc, "m"))
            {
                t.Start();
                View3D view = View3D.CreateIsometric(doc, ElementId.InvalidElementId);
                NewFloor(doc, 3, 3.5);
                NewFloor(doc, -2.5, -2);
                Pipe pipe = Pipe.Create(doc, ElementId.InvalidElementId, new ElementId(7), ElementId.InvalidElementId, new XYZ(0, 0, 0), new XYZ(10, 0, 0));
                Parameter p = pipe.AddParameter("距楼板", StorageType.String);

                // Top of the pipe (half of 100 mm above its axis) up to the floor above, in cm.
                cmdMepUnderFloorDistance.Start(doc, pipe, view, "距楼板", 0, 0, 1);
                Assert.Equal((System.Math.Round(3 * 304.8 - 50) / 10).ToString(), p.AsString());

                // Bottom of the pipe down to the floor below, in mm.
                cmdMepUnderFloorDistance.Start(doc, pipe, view, "距楼板", 2, 1, 0);
                Assert.Equal(System.Math.Round(2 * 304.8 - 50).ToString(), p.AsString());

                // The command's call (-1): the distance chosen in its dialog, in mm, into the mark;
                // another parameter stays as it was, even with a level above.
                Level.Create(doc, 10);
                Parameter note = pipe.AddParameter("注释", StorageType.String);
                note.Set("x");
                cmdMepUnderFloorDistance.Start(doc, pipe, view, "距楼板", 0, -1, 250 / 304.8);
                Assert.Equal("250", p.AsString());
                Assert.Equal("x", note.AsString());
                t.Commit();
            }
        }

        [Fact]
        public void AlignToWallPutsThePipesEdgeTheChosenDistanceFromTheWallFace()
        {
            var doc = new Document("t");
            Wall wall;
            Pipe pipe;
            using (var t = new Transaction(doc, "m"))
            {
                t.Start();
                // A wall 1 ft thick along X; a 100 mm pipe 5 ft off its centre line.
                wall = doc.AddElement(new Wall { Width = 1, Location = new LocationCurve(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(20, 0, 0))) });
                pipe = Pipe.Create(doc, ElementId.InvalidElementId, new ElementId(7), ElementId.InvalidElementId, new XYZ(0, 5, 3), new XYZ(10, 5, 3));
                t.Commit();
            }
            var uidoc = new UIDocument(doc);
            uidoc.Selection.Answers.Enqueue(new Reference(wall));
            uidoc.Selection.Answers.Enqueue(new Reference(pipe));

            new Alighn_A1 { distance = 1 }.Execute(uidoc);

            // Wall face at 0.5, then 1 ft, then half of the pipe.
            double y = ((LocationCurve)pipe.Location).Curve.GetEndPoint(0).Y;
            Assert.Equal(0.5 + 1 + pipe.Diameter / 2, y, 6);
        }
    }
}
