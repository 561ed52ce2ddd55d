// Namespaces the OneLine files name in their usings but hold no types of their own yet.
namespace OneLine.Exceptions { }
namespace OneLine.Core.Utilities { }
