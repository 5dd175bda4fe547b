// Stand-in for the EasyTouch Controls asset: the touch pad. A pointer down calls onTouchStart; a drag
// calls onMove with the finger's movement and moves axisX.directTransform along x with the finger; a
// pointer up calls onTouchUp.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ETCTouchPad : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    // World units a transform moves for each pixel the finger moves.
    const float UnitsPerPixel = 0.02f;

    public class ETCAxis
    {
        public Transform directTransform;
    }

    public UnityEvent onTouchStart = new UnityEvent();
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();
    public UnityEvent onTouchUp = new UnityEvent();
    public ETCAxis axisX = new ETCAxis();

    public void OnPointerDown(PointerEventData eventData) { onTouchStart.Invoke(); }

    public void OnDrag(PointerEventData eventData)
    {
        onMove.Invoke(eventData.delta);
        if (axisX.directTransform != null) axisX.directTransform.Translate(new Vector3(eventData.delta.x * UnitsPerPixel, 0, 0), Space.World);
    }

    public void OnPointerUp(PointerEventData eventData) { onTouchUp.Invoke(); }
}
