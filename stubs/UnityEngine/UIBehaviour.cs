// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour, the base of UI components. The engine
// calls OnRectTransformDimensionsChange when the object's RectTransform rect changes.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected UIBehaviour()
		{
		}

		protected virtual void OnRectTransformDimensionsChange()
		{
		}
	}
}
