// Stand-in for Cinemachine: the virtual camera's priority, which the game's scripts set.
namespace Cinemachine;

public class CinemachineVirtualCamera : UnityEngine.Behaviour
{
    // variables
    public int Priority;
}
