// Stand-in for the namespace of Unity's Input System package: not the package. PlayerBehaviour
// names the namespace and uses none of it, so it holds one empty class and nothing else.
namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
    }
}
