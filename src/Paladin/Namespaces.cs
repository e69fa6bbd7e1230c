// Namespaces of the in-house GUI library that some scripts name in their usings; this build uses
// nothing from them.
namespace Paladin.Sprites
{
}

namespace Paladin.ExportInterface
{
}
