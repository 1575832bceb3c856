// Stand-in for Revit API (RevitAPI.dll).
namespace Autodesk.Revit.DB { }
namespace Autodesk.Revit.DB.Events { }
namespace Autodesk.Revit.DB.IFC { }
namespace Autodesk.Revit.DB.Mechanical { }
namespace Autodesk.Revit.DB.Plumbing { }
namespace Autodesk.Revit.DB.Electrical { }
namespace Autodesk.Revit.DB.Architecture { }
namespace Autodesk.Revit.DB.Structure { }
namespace Autodesk.Revit.DB.Structure.StructuralSections { }
namespace Autodesk.Revit.DB.Interop { }
namespace Autodesk.Revit.DB.ExtensibleStorage { }
namespace Autodesk.Revit.DB.Framing { }
namespace Autodesk.Revit.DB.Analysis { }
namespace Autodesk.Revit.Attributes { }
namespace Autodesk.Revit.Exceptions { }
namespace Autodesk.Revit.ApplicationServices { }
