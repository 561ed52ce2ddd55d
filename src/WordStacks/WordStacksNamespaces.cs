// Namespaces the WordStacks scripts import but take nothing from.
namespace WordStacks.Core.Utility { }
namespace WordStacks.Core.Framework.Tasks { }
namespace WordStacks.Core.Data.Static.MetaData { }
namespace Services.Advertisement { }
namespace SimpleUI { }
namespace Utilities.VisualEffect { }
