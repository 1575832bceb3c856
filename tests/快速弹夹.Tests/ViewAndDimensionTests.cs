using System.Collections.Generic;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Xunit;

namespace 快速弹夹.Tests
{
    /// <summary>The non-window code of ViewRangeCmd, TagAvoid, QRcode and CreateDimForMep.</summary>
    public class ViewAndDimensionTests
    {
        /// <summary>
        /// The method is found on the runtime type of the target, among non-public instance
        /// members.
        /// </summary>
        private static object Call(object target, string name, params object[] args) =>
            target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);

        [Fact]
        public void GetUpperLevelGivesTheNextLevelUpAndNothingForTheTop()
        {
            var doc = new Document("t");
            Level ground, first, second;
            using (var t = new Transaction(doc, "levels"))
            {
                t.Start();
                // Levels are created out of elevation order, so the next level up must be found by
                // elevation, not by creation order.
                second = Level.Create(doc, 20);
                ground = Level.Create(doc, 0);
                first = Level.Create(doc, 10);
                t.Commit();
            }
            var cmd = new ViewRangeCmd();
            Assert.Same(first, cmd.getUpperLevel(doc, ground));
            Assert.Same(second, cmd.getUpperLevel(doc, first));
            Assert.Null(cmd.getUpperLevel(doc, second));
        }

        [Fact]
        public void TagAvoidMovesTheLaterOfTwoClashingTagsApart()
        {
            var doc = new Document("t");
            var view = new View();
            var tags = new List<IndependentTag>();
            using (var t = new Transaction(doc, "tags"))
            {
                t.Start();
                foreach (double x in new[] { 0.0, 0.5 })
                {
                    // Each tag box is 2 by 1 ft. Centres at 0 and 0.5 overlap.
                    var tag = doc.AddElement(new IndependentTag { HalfSize = new XYZ(1, 0.5, 0) });
                    tag.TagHeadPosition = new XYZ(x, 0, 0);
                    tags.Add(tag);
                }
                t.Commit();
            }

            // The overlapping pair clashes once, and only the later tag is listed to move.
            var cmd = new TagAvoid();
            // The list in args[3] is filled by GetClashCount and reused for the second count.
            object[] args = { tags, view, 0.1, new List<ElementId>() };
            Assert.Equal(1, (int)Call(cmd, "GetClashCount", args));
            var ids = (List<ElementId>)args[3];
            Assert.Equal(new[] { tags[1].Id }, ids);

            // One step of 3 ft along X, the only direction chosen, sets it clear of the first.
            using (var t = new Transaction(doc, "move"))
            {
                t.Start();
                // 0.5 + 3 puts the later tag at 3.5. Its box then starts at 2.5, clear of the
                // first box's edge at 1 even with the 0.1 margin.
                Call(cmd, "RandomMove", doc, ids, new List<XYZ> { XYZ.BasisX }, 3.0);
                t.Commit();
            }
            Assert.True(tags[1].TagHeadPosition.IsAlmostEqualTo(new XYZ(3.5, 0, 0)));
            Assert.True(tags[0].TagHeadPosition.IsAlmostEqualTo(XYZ.Zero));
            Assert.Equal(0, (int)Call(cmd, "GetClashCount", args));
        }

        [Fact]
        public void QrTextHoldsTheTickedNamesAndParameters()
        {
            var doc = new Document("办公楼");
            FamilyInstance valve;
            using (var t = new Transaction(doc, "valve"))
            {
                t.Start();
                var type = doc.AddElement(new ElementType { Name = "DN100" });
                type.AddParameter("材质", StorageType.String).Set("球墨铸铁");
                valve = doc.AddElement(new FamilyInstance { Name = "DN100", TypeId = type.Id, Symbol = new FamilySymbol { FamilyName = "闸阀" } });
                valve.AddParameter("标记", StorageType.String).Set("V-01");
                valve.AddParameter("系统", StorageType.String).Set("给水");
                t.Commit();
            }

            string text = (string)typeof(QRcode).GetMethod("GetQRText", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new QRcode(), new object[] { doc, valve, true, true, false, true, "标记，系统", "材质" });

            Assert.Contains("项目名称：办公楼", text);
            Assert.Contains("构件名称：闸阀", text);
            Assert.DoesNotContain("类型名称", text);
            Assert.Contains("ID：" + valve.Id, text);
            Assert.Contains("标记：V-01", text);
            Assert.Contains("系统：给水", text);
            Assert.Contains("材质：球墨铸铁", text);
        }

        [Fact]
        public void CreateDimForMepGetReferenceGivesThePipesTwoEnds()
        {
            var doc = new Document("t");
            Pipe pipe;
            using (var t = new Transaction(doc, "pipe"))
            {
                t.Start();
                pipe = Pipe.Create(doc, ElementId.InvalidElementId, ElementId.InvalidElementId, ElementId.InvalidElementId, new XYZ(0, 0, 0), new XYZ(10, 0, 0));
                t.Commit();
            }
            var cmd = new CreateDimForMep();
            // GetReference is overloaded, so the parameter types pick the (MEPCurve, XYZ) one.
            MethodInfo getReference = typeof(CreateDimForMep).GetMethod("GetReference", BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(MEPCurve), typeof(XYZ) }, null);

            // +X gives the end at (10, 0, 0); the reversed direction gives the start at the
            // origin.
            var end = (Reference)getReference.Invoke(cmd, new object[] { pipe, XYZ.BasisX });
            var start = (Reference)getReference.Invoke(cmd, new object[] { pipe, XYZ.BasisX.Negate() });

            Assert.Equal(pipe.Id, end.ElementId);
            Assert.True(end.GlobalPoint.IsAlmostEqualTo(new XYZ(10, 0, 0)));
            Assert.Equal(pipe.Id, start.ElementId);
            Assert.True(start.GlobalPoint.IsAlmostEqualTo(XYZ.Zero));
        }
    }
}
