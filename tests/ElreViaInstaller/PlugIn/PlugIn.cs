using System;
using System.Collections.Generic;
using System.Reflection;
using PELTELOR.ElreVia.Core.Components;

[assembly: AssemblyTitle("Sample plug-in")]
[assembly: AssemblyCompany("Sample company")]
[assembly: AssemblyVersion("1.2.3.4")]
[assembly: PlugInGuid("6f1c2d3e-0000-4000-8000-000000000001")]
[assembly: AdditionalFileReferences(false, false, "PlugIn.txt")]

namespace InstallerPlugIn
{
    [TypeGuid("6f1c2d3e-0000-4000-8000-000000000002")]
    public class SamplePlugIn : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class Untagged
    {
    }
}

// The attributes the manager looks for by name (the real ones live in a component library this
// project does not have).
namespace PELTELOR.ElreVia.Core.Components
{
    public class PlugInGuidAttribute : Attribute
    {
        public PlugInGuidAttribute(string guid) { Guid = new Guid(guid); }
        public Guid Guid { get; }
    }

    public class TypeGuidAttribute : Attribute
    {
        public TypeGuidAttribute(string guid) { Guid = new Guid(guid); }
        public Guid Guid { get; }
    }

    public class AdditionalFileReferencesAttribute : Attribute
    {
        public AdditionalFileReferencesAttribute(bool usePatternMatching, bool optional, params string[] files)
        {
            UsePatternMatching = usePatternMatching;
            Optional = optional;
            ReferencedFiles = files;
        }
        public IList<string> ReferencedFiles { get; }
        public bool UsePatternMatching { get; }
        public bool Optional { get; }
    }
}
