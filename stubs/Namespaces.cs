// Stand-in for Cinemachine and for the Input System's UnityEngine.InputSystem.Users: the scripts name these namespaces and call nothing in them.
namespace Cinemachine
{
}

namespace UnityEngine.InputSystem.Users
{
}
