/*
 * Implements an on-screen joystick made of a base (Joytick) and a Thumb inside a canvas, exposing
 * a normalized direction in Delta and raising OnStartMove, OnMove and OnEndMove. Pointer events
 * set _onDrag and read the touch position into _tempPosition. Update then fires OnMove every frame
 * while dragging and eases the thumb toward the touch. When not dragging, the base drifts back to
 * its start position and the arrow keys can drive Delta instead. The mode, read from PlayerPrefs,
 * decides whether the base stays put, jumps to the touch or is pulled along by the thumb.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public enum JoytickMode
{
    Static,
    Dynamic1, Dynamic2, Dynamic3
}

[System.Serializable]
public class JoytickControl : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler
{
    [System.Serializable]
    public class OnMoveHandler : UnityEvent<Vector2>
    {

    }
    public UnityEvent OnStartMove;
    public UnityEvent OnMove;
    public UnityEvent OnEndMove;
    public Canvas MyCanvas;
    public RectTransform Joytick;
    public RectTransform Thumb;
    public bool IsDynamic;
    public float Radius;
    public bool IsCustumnRadius;
    public bool UseWithKeyBoard;
    public JoytickMode JoytickMode;
    public Vector2 Delta = Vector2.zero;
    private Vector2 _defaultPosition = Vector2.zero;
    private bool _onDrag;
    private Vector2 _tempPosition = Vector2.zero;
    public bool isShowEvents = true;
    public bool isShowSprite = true;
    public bool isShowJoytickMode = true;

    // Use this for initialization
    void Start()
    {
        // A stored value of 2 maps to Dynamic2 when nothing has been saved.
        JoytickMode = (JoytickMode)PlayerPrefs.GetInt("Joytick", 2);
        MyCanvas = transform.parent.GetComponent<Canvas>();
        // Home position that the base returns to whenever no drag is active.
        _defaultPosition = Joytick.anchoredPosition;

        if (!IsCustumnRadius)
        {
            // Default value of Radius is sizeJoytick - sizeThumb
            Radius = Joytick.sizeDelta.x - Thumb.sizeDelta.x;
            // This is half for orgin of Jotytick
            Radius /= 2;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!_onDrag)
        {
            // The easing rate scales with Radius, so a larger joystick snaps back faster.
            Joytick.anchoredPosition3D = Vector2.Lerp(Joytick.anchoredPosition, _defaultPosition, Time.deltaTime * Radius);
            Thumb.anchoredPosition = Joytick.anchoredPosition;
        }
        else
        {
            UpdateJoytick();
            // Runs in every mode, so the thumb is always eased toward the touch and kept within
            // Radius of the base, even where OnDrag does not move it.
            StaticMode();
        }
        // Because the flag is set every frame, the keyboard branch runs whenever no drag is
        // active.
        UseWithKeyBoard = true;
        if (UseWithKeyBoard && !_onDrag)
        {
            // Only one arrow key counts per frame, checked in the order up, down, left, right. The
            // thumb is pushed to full Radius, so Delta becomes an exact unit axis vector.
            if (Input.GetKey(KeyCode.UpArrow))
            {
                Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.up * Radius;
                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();
                OnMove.Invoke();
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.down * Radius;
                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();
                OnMove.Invoke();
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.left * Radius;
                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();
                OnMove.Invoke();
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.right * Radius;
                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();
                OnMove.Invoke();
            }
            else
            {
                // With no drag and no key held, OnEndMove is raised on every such frame, not just
                // once.
                OnEndMove.Invoke();
            }
        }
    }

    void OnDrawGizmos()
    { }

    void UpdateJoytick()
    {
        OnMove.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _onDrag = true;
        GetPosition();
        if (JoytickMode == JoytickMode.Static)
        {
            StaticMode();
        }
        else if (JoytickMode == JoytickMode.Dynamic1)
        {
            Thumb.anchoredPosition = _tempPosition;
            // Dynamic1 moves the thumb to the touch. If the touch is beyond Radius, the base is
            // pulled so the thumb ends exactly Radius away. For example, with Radius 60 and a
            // touch 100 to the right, the base shifts 40 right.
            if ((Thumb.anchoredPosition - Joytick.anchoredPosition).magnitude > Radius)
            {
                Joytick.anchoredPosition = Thumb.anchoredPosition - (Thumb.anchoredPosition - Joytick.anchoredPosition).normalized * Radius;
            }
        }
        else if (JoytickMode == JoytickMode.Dynamic2)
        {
            Thumb.anchoredPosition = _tempPosition;
            // In Dynamic2 and Dynamic3 both parts jump to the touch, so the starting Delta is
            // zero, because Unity's Normalize leaves a zero vector at zero.
            Joytick.anchoredPosition = _tempPosition;
        }
        else if (JoytickMode == JoytickMode.Dynamic3)
        {
            Thumb.anchoredPosition = _tempPosition;
            Joytick.anchoredPosition = _tempPosition;
        }
        Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
        Delta.Normalize();
        OnStartMove.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnEndMove.Invoke();
        _onDrag = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        _onDrag = true;
        GetPosition();
        if (JoytickMode == JoytickMode.Static)
        {
            StaticMode();
        }
        // In Dynamic1 and Dynamic3 the base trails the thumb once it is more than Radius away. In
        // Dynamic2 the base stays put and only Update's StaticMode moves the thumb.
        if (JoytickMode == JoytickMode.Dynamic1 || JoytickMode == JoytickMode.Dynamic3)
        {
            Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, _tempPosition, Time.deltaTime * 10);
            if ((Thumb.anchoredPosition - Joytick.anchoredPosition).magnitude > Radius)
            {
                Joytick.anchoredPosition = Thumb.anchoredPosition - (Thumb.anchoredPosition - Joytick.anchoredPosition).normalized * Radius;
            }
        }
        Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
        Delta.Normalize();
    }

    void StaticMode()
    {
        // Aims at the touch point, or at the point on the Radius circle in the touch direction
        // when the touch is farther out, approaching it by deltaTime*20 of the gap each call.
        if ((_tempPosition - Joytick.anchoredPosition).magnitude > Radius)
            Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, Joytick.anchoredPosition + (_tempPosition - Joytick.anchoredPosition).normalized * Radius, Time.deltaTime * 20);
        else
            Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, _tempPosition, Time.deltaTime * 20);
    }

    void GetPosition()
    {
        // Only the first touch that lies inside this control's rectangle is used. With no such
        // touch, for example with mouse input, _tempPosition keeps its last value.
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (CheckPoint(Input.GetTouch(i).position))
                {
                    _tempPosition = ConvertToCanvasPoint(Input.GetTouch(i).position);

                    break;
                }
            }
        }
    }

    Vector2 ConvertToCanvasPoint(Vector2 input)
    {
        Vector2 position;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(MyCanvas.transform as RectTransform, input, MyCanvas.worldCamera, out position);
        // The point comes back relative to the canvas pivot. Adding half the canvas size moves the
        // origin to its lower-left corner when the pivot is centred.
        return position + MyCanvas.GetComponent<RectTransform>().sizeDelta / 2;
    }
    bool CheckPoint(Vector2 position)
    {
        if (RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, position, MyCanvas.worldCamera)) return true;
        return false;
    }
}
