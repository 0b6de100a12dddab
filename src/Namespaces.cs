// The game's own namespaces that some files import but that hold nothing yet.
namespace DinoRunner.CustomSystem.MissionSystem
{
}

namespace Stores
{
}
