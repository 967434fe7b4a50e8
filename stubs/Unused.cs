// Namespaces that the game's scripts import but never use: nothing in them is called. A namespace with no type
// in it does not exist in the compiled library, so each holds one empty internal placeholder class, nothing else.

// TaTaSdk: only imported (ADManager, AdLoaderBase), never used.
namespace TaTaSdk { internal static class ImportedOnly { } }

// Api: only imported (ADManager), never used; it exists as the parent of Api.Utils.
namespace Api { }

// Api.Utils: only imported (ADManager, AdLoaderBase), never used.
namespace Api.Utils { internal static class ImportedOnly { } }

// MiniJSON: only imported (AccelerateManager), never used.
namespace MiniJSON { internal static class ImportedOnly { } }

// Crosstales.BWF.Manager: only imported (AdController), never used.
namespace Crosstales.BWF.Manager { internal static class ImportedOnly { } }
