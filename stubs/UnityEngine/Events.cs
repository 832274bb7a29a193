// Stand-in for UnityEngine.Events: the one delegate type the project names.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
