using System;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace 快速弹夹.Tests
{
    /// <summary>The non-WPF code that BasePointSetter, OpenFloorView and CheckSZ_IFC rest on.</summary>
    public class CommandWindowTests
    {
        /// <summary>
        /// Types are looked up by name in the add-in assembly that holds BasePointClass.
        /// </summary>
        private static readonly Assembly Addin = typeof(BasePointClass).Assembly;

        /// <summary>
        /// The constructor may be non-public. Only a non-public instance method is found, so a
        /// public one would give null here. A misspelt type name throws at once.
        /// </summary>
        private static object Call(string typeName, string method, params object[] args)
        {
            Type type = Addin.GetType("快速弹夹." + typeName, true);
            object target = Activator.CreateInstance(type, true);
            return type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Each parameter is added as a double so that Value can read it with AsDouble. The shared
        /// point gets no angle parameter.
        /// </summary>
        private static BasePoint AddBasePoint(Document doc, bool isShared)
        {
            var point = doc.AddElement(new BasePoint { IsShared = isShared });
            foreach (BuiltInParameter p in new[] { BuiltInParameter.BASEPOINT_EASTWEST_PARAM, BuiltInParameter.BASEPOINT_NORTHSOUTH_PARAM,
                                                   BuiltInParameter.BASEPOINT_ELEVATION_PARAM, BuiltInParameter.BASEPOINT_ANGLETON_PARAM })
                // Revit's survey point has no angle to true north.
                if (!isShared || p != BuiltInParameter.BASEPOINT_ANGLETON_PARAM)
                    point.AddParameter(p.ToString(), StorageType.Double);
            return point;
        }

        private static double Value(Element e, BuiltInParameter p) => e.get_Parameter(p).AsDouble();

        [Fact]
        public void SetRvtPositionWritesTheWindowValuesToTheProjectBasePoint()
        {
            var doc = new Document("t");
            BasePoint basePoint;
            using (var t = new Transaction(doc, "m"))
            {
                t.Start();
                // The survey point is added first, so writing to the first BasePoint found would
                // fail the asserts below.
                AddBasePoint(doc, true);
                basePoint = AddBasePoint(doc, false);
                t.Commit();
            }
            // As the window passes them with the unit mm: N/S 3048, E/W 6096, Elev 304.8, 90°;
            // the flags as Execute passes them.
            var bpc = new BasePointClass(Class1.mmToFoot("3048"), true, Class1.mmToFoot("6096"), true,
                                         Class1.mmToFoot("304.8"), true, "90", true, 0);
            // 3048 mm is 10 ft, 6096 mm is 20 ft, 304.8 mm is 1 ft and 90° is π/2. North/south
            // comes before east/west in the constructor, so the asserts expect E/W 20 and N/S 10.
            Call("BasePointSetter", "SetRvtPosition", doc, bpc, true, false, false, false);

            Assert.Equal(20, Value(basePoint, BuiltInParameter.BASEPOINT_EASTWEST_PARAM), 9);
            Assert.Equal(10, Value(basePoint, BuiltInParameter.BASEPOINT_NORTHSOUTH_PARAM), 9);
            Assert.Equal(1, Value(basePoint, BuiltInParameter.BASEPOINT_ELEVATION_PARAM), 9);
            Assert.Equal(Math.PI / 2, Value(basePoint, BuiltInParameter.BASEPOINT_ANGLETON_PARAM), 9);
            // SetRvtPosition must close the transaction it opens.
            Assert.False(doc.IsModifiable);

            // The unit feet: the window's values reach the base point in feet.
            bpc = new BasePointClass(Class1.feetToMetres("30").Item2, true, Class1.feetToMetres("40").Item2, true,
                                     Class1.feetToMetres("2").Item2, true, "90", true, 0, true);
            Call("BasePointSetter", "SetRvtPosition", doc, bpc, true, false, false, false);
            Assert.Equal(40, Value(basePoint, BuiltInParameter.BASEPOINT_EASTWEST_PARAM), 9);
            Assert.Equal(30, Value(basePoint, BuiltInParameter.BASEPOINT_NORTHSOUTH_PARAM), 9);

            // The second block: the plan position at elevation zero, the angle in radians as well.
            Call("BasePointSetter", "SetRvtPosition", doc, bpc, false, true, false, false);
            Assert.Equal(0, Value(basePoint, BuiltInParameter.BASEPOINT_ELEVATION_PARAM), 9);
            Assert.Equal(Math.PI / 2, Value(basePoint, BuiltInParameter.BASEPOINT_ANGLETON_PARAM), 9);
        }

        [Fact]
        public void OpenFloorViewActivatesTheFloorPlanOfThePickedElementsLevel()
        {
            var doc = new Document("t");
            Element wall;
            ViewPlan plan2;
            using (var t = new Transaction(doc, "m"))
            {
                t.Start();
                Level level1 = Level.Create(doc, 0);
                level1.Name = "1F";
                Level level2 = Level.Create(doc, 10);
                level2.Name = "2F";
                // A floor plan on another level and a ceiling plan on the same level are both
                // present. Only a floor plan on the wall's level matches.
                doc.AddElement(new ViewPlan { ViewType = ViewType.FloorPlan, GenLevel = level1 });
                doc.AddElement(new ViewPlan { ViewType = ViewType.CeilingPlan, GenLevel = level2 });
                plan2 = doc.AddElement(new ViewPlan { ViewType = ViewType.FloorPlan, GenLevel = level2 });
                wall = doc.AddElement(new Wall { LevelId = level2.Id });
                t.Commit();
            }
            var uidoc = new UIDocument(doc);
            // The queued reference is what the command's pick returns.
            uidoc.Selection.Answers.Enqueue(new Reference(wall));
            string message = "";
            var cmd = (IExternalCommand)Activator.CreateInstance(Addin.GetType("快速弹夹.OpenFloorView", true), true);

            Assert.Equal(Result.Succeeded, cmd.Execute(new ExternalCommandData { Application = new UIApplication(uidoc) }, ref message, new ElementSet()));
            Assert.Same(plan2, uidoc.ActiveView);
        }

        [Fact]
        public void GetIfcApplicationReadsTheApplicationOfItsLineOnly()
        {
            // The third field of an IFCAPPLICATION line is returned without its quotes. A line of
            // any other entity gives null.
            Assert.Equal("Autodesk Revit 2022 (CHS)",
                Call("CheckSZ_IFC", "getIFCAPPLICATION", "#5= IFCAPPLICATION(#1,'2022','Autodesk Revit 2022 (CHS)','Revit');"));
            Assert.Null(Call("CheckSZ_IFC", "getIFCAPPLICATION", "#6= IFCPERSON($,'Li','Lei',$,$,$,$,$);"));
        }
    }
}
