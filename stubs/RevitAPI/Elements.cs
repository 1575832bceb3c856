// Stand-in for Revit API (RevitAPI.dll), a host program that cannot run here: the document as a
// store of elements with ids, the elements, their locations and parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public ElementId(int id) { IntegerValue = id; }
        public ElementId(BuiltInCategory category) { IntegerValue = (int)category; }
        public int IntegerValue { get; }
        public static ElementId InvalidElementId => new ElementId(-1);
        public bool IsValidObject => true;
        public override bool Equals(object obj) => obj is ElementId o && o.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public override string ToString() => IntegerValue.ToString();
        public static bool operator ==(ElementId a, ElementId b) => ReferenceEquals(a, b) || (!(a is null) && a.Equals(b));
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    public class Category
    {
        public Category(BuiltInCategory builtIn, string name) { Id = new ElementId(builtIn); Name = name; }
        public ElementId Id { get; }
        public string Name { get; set; }
    }

    public class Reference
    {
        public Reference(Element element) { ElementId = element.Id; }
        public ElementId ElementId { get; set; }
        public ElementId LinkedElementId { get; set; } = ElementId.InvalidElementId;
        public XYZ GlobalPoint { get; set; }
    }

    public class Element
    {
        private readonly Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
        public Document Document { get; internal set; }
        public Category Category { get; set; }
        public virtual string Name { get; set; } = "";
        public virtual Location Location { get; set; }
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;
        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;
        public ElementId GetTypeId() => TypeId;
        public bool IsExternalFileReference() => false;
        public ParameterSet Parameters => new ParameterSet(parameters.Values);

        public Parameter LookupParameter(string name) => parameters.TryGetValue(name, out Parameter p) ? p : null;
        public Parameter get_Parameter(BuiltInParameter parameter) => LookupParameter(parameter.ToString());

        /// <summary>Adds or returns the parameter of that name (a built-in one by its enum name).</summary>
        public Parameter AddParameter(string name, StorageType storageType)
        {
            if (!parameters.TryGetValue(name, out Parameter p))
                parameters[name] = p = new Parameter(this, name, storageType);
            return p;
        }

        public virtual GeometryElement get_Geometry(Options options) => new GeometryElement();
        public virtual BoundingBoxXYZ get_BoundingBox(View view) => null;
        /// <summary>
        /// Always false in this stub, unlike Revit, which reports whether the element is hidden in
        /// the view.
        /// </summary>
        public bool IsHidden(View view) => false;
        public Element Clone() => (Element)MemberwiseClone();
    }

    public class ElementType : Element
    {
        public string FamilyName { get; set; } = "";
    }

    public enum StorageType { Double, String }

    public class Definition
    {
        public string Name { get; set; }
    }

    public class Parameter
    {
        private object value;
        internal Parameter(Element owner, string name, StorageType storageType)
        {
            Element = owner;
            Definition = new Definition { Name = name };
            StorageType = storageType;
        }
        public Element Element { get; }
        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Set stores any value and returns true whatever IsReadOnly and StorageType are, unlike
        /// Revit, which refuses a read-only parameter or a value of the wrong storage type.
        /// </summary>
        public bool Set(double v) { Element.Document?.EnsureModifiable(); value = v; return true; }
        public bool Set(int v) { Element.Document?.EnsureModifiable(); value = v; return true; }
        public bool Set(string v) { Element.Document?.EnsureModifiable(); value = v; return true; }
        public bool Set(ElementId v) { Element.Document?.EnsureModifiable(); value = v; return true; }
        public double AsDouble() => value is double d ? d : value is int i ? i : 0;
        public string AsString() => value as string;
        public ElementId AsElementId() => value as ElementId ?? ElementId.InvalidElementId;
        /// <summary>Lengths (feet) are shown in millimetres, as a project in millimetres does.</summary>
        public string AsValueString()
        {
            switch (value)
            {
                case double d: return Math.Round(UnitUtils.ConvertFromInternalUnits(d, UnitTypeId.Millimeters)).ToString();
                case ElementId id: return Element.Document?.GetElement(id)?.Name;
                default: return value?.ToString();
            }
        }
    }

    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> items;
        public ParameterSet(IEnumerable<Parameter> parameters) { items = parameters.ToList(); }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public abstract class Location
    {
        internal Element Owner { get; set; }
        public abstract bool Move(XYZ translation);
    }

    public class LocationPoint : Location
    {
        private XYZ point;
        public LocationPoint(XYZ point) { this.point = point; }
        public XYZ Point { get => point; set { Owner?.Document?.EnsureModifiable(); point = value; } }
        public override bool Move(XYZ translation) { Point = point + translation; return true; }
    }

    public class LocationCurve : Location
    {
        private Curve curve;
        public LocationCurve(Curve curve) { this.curve = curve; }
        public Curve Curve { get => curve; set { Owner?.Document?.EnsureModifiable(); curve = value; } }
        public override bool Move(XYZ translation) { Curve = curve.CreateTransformed(Transform.CreateTranslation(translation)); return true; }
    }

    public class GeometryElement : IEnumerable<GeometryObject>
    {
        public List<GeometryObject> Objects { get; } = new List<GeometryObject>();
        public IEnumerator<GeometryObject> GetEnumerator() => Objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Objects.GetEnumerator();
    }

    public class Options
    {
        public bool ComputeReferences { get; set; }
        public bool IncludeNonVisibleObjects { get; set; }
        public View View { get; set; }
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public Transform Transform { get; set; } = Transform.Identity;
    }

    public class Level : Element
    {
        public double Elevation { get; set; }

        public static Level Create(Document document, double elevation)
        {
            var level = new Level { Elevation = elevation, Category = new Category(BuiltInCategory.OST_Levels, "标高") };
            document.AddElement(level);
            return level;
        }
    }
}
