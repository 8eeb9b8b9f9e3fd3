/*
 * An on-screen joystick that turns touch, or arrow keys when there is no drag, into a normalized
 * direction in Delta, and raises start, move and end events. Touches inside this object's rect are
 * converted to canvas coordinates. Depending on JoytickMode, the thumb is clamped within Radius of
 * a fixed base, or the base follows the thumb. While no drag is active, the base eases back to its
 * starting spot. Listeners are expected to read Delta when OnMove fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
[System.Serializable]
public class JoytickControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public UnityEvent OnStartMove;
    public UnityEvent OnMove;
    public UnityEvent OnEndMove;
    [System.Serializable]
    public class OnMoveHandler : UnityEvent<Vector2> { }
    public Canvas MyCanvas;
    public RectTransform Joytick;
    public RectTransform Thumb;
    public bool IsDynamic;
    public float Radius;
    public bool IsCustumnRadius;
    public bool UseWithKeyBoard;
    public JoytickMode JoytickMode;
    public Vector2 Delta;

    public bool isShowEvents = true;
    public bool isShowSprite = true;
    public bool isShowJoytickMode = true;

    private Vector2 _defaultPosition;
    private bool _onDrag;
    private Vector2 _tempPosition;
    private void Start(){

        // The stored mode index is read from PlayerPrefs key "Joytick", with a default of 2, and
        // cast directly to the enum.
        JoytickMode = (JoytickMode) PlayerPrefs.GetInt("Joytick",2);
        MyCanvas = transform.parent.GetComponent<Canvas>();
        _defaultPosition = Joytick.anchoredPosition;
        if(!IsCustumnRadius){
            // The thumb can travel half the size difference. For example, a base 200 wide and a
            // thumb 80 wide give a Radius of 60.
            Radius = Joytick.sizeDelta.x - Thumb.sizeDelta.x;
            Radius/=2;
        }
    }
    private void Update(){
        if(!_onDrag){
            // The return speed scales with Radius, so a larger joystick snaps back faster. The
            // thumb is pinned to the base while idle.
            Joytick.anchoredPosition3D = Vector2.Lerp(Joytick.anchoredPosition , _defaultPosition , Time.deltaTime*Radius);
            Thumb.anchoredPosition = Joytick.anchoredPosition;
        }else{
        UpdateJoytick();
        // Runs for every mode while dragging, so the thumb keeps easing toward the touch point,
        // clamped to Radius around the base.
        StaticMode();
        }

        // Forced on every frame, so the inspector value has no effect.
        UseWithKeyBoard = true;
        if(UseWithKeyBoard && !_onDrag){
            // The arrows are checked in the order Up, Down, Left, Right, so only the first held
            // key counts. Delta becomes a unit axis vector, such as (0,1).
            if(Input.GetKey(KeyCode.UpArrow)){
                Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.up*Radius;
                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();
                OnMove.Invoke();
            }else if(Input.GetKey(KeyCode.DownArrow)){
                Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.down*Radius;
                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();
                OnMove.Invoke();
            }else if(Input.GetKey(KeyCode.LeftArrow)){
                Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.left*Radius;
                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();
                OnMove.Invoke();
            }else if(Input.GetKey(KeyCode.RightArrow)){
                Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.right*Radius;
                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();
                OnMove.Invoke();
            }else{
                // Fires on every idle frame with no arrow held, not just once.
                OnEndMove.Invoke();
            }
        }


        
    }
    private void OnDrawGizmos(){
    }
    private void UpdateJoytick(){
        OnMove.Invoke();
    }
  
    public void OnPointerDown(PointerEventData eventData)
    {
        _onDrag = true;
        GetPosition();
        // Caps the touch height in canvas units at 400, so the joystick cannot be placed higher on
        // screen.
        if(_tempPosition.y>400)_tempPosition.y = 400;
        if(JoytickMode == JoytickMode.Static){
        StaticMode();
        }else if(JoytickMode == JoytickMode.Dynamic1){
            Thumb.anchoredPosition = _tempPosition;
            Vector2 temp = Thumb.anchoredPosition - Joytick.anchoredPosition;
            if(temp.magnitude > Radius){
                // Pulls the base along so it stays exactly Radius behind the thumb. For example,
                // with the base at (0,0), a touch at (100,0) and a Radius of 60, the base moves to
                // (40,0).
                Joytick.anchoredPosition= Thumb.anchoredPosition - (Thumb.anchoredPosition - Joytick.anchoredPosition).normalized * Radius;
            }
        }else if(JoytickMode == JoytickMode.Dynamic2){
            Thumb.anchoredPosition = _tempPosition;
            // Both parts start at the touch point, so Delta is zero here, and it stays zero after
            // Normalize.
            Joytick.anchoredPosition = _tempPosition;
        }else if(JoytickMode == JoytickMode.Dynamic3){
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
        // OnEndMove fires while _onDrag is still true, and Update returns to its idle branch on
        // the next frame.
        _onDrag = false;

    }
    public void OnDrag(PointerEventData eventData){
        
        GetPosition();
        if(_tempPosition.y>400)_tempPosition.y = 400;
        _onDrag = true;
        if(JoytickMode == JoytickMode.Static){
        StaticMode();
        }
         if(JoytickMode == JoytickMode.Dynamic1 || JoytickMode == JoytickMode.Dynamic3){
            // In Dynamic1 and Dynamic3 the thumb eases toward the touch at a factor of
            // deltaTime×10, and the base is dragged along once the thumb is farther than Radius.
            // Dynamic2 moves the thumb only through StaticMode in Update.
            Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition,_tempPosition,Time.deltaTime*10);
            Vector2 temp = Thumb.anchoredPosition - Joytick.anchoredPosition;
            if(temp.magnitude > Radius){
                Joytick.anchoredPosition= Thumb.anchoredPosition - (Thumb.anchoredPosition - Joytick.anchoredPosition).normalized * Radius;
            }
        }
        Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
        Delta.Normalize();
    }

    private void StaticMode(){
           // If the touch is outside Radius, the target is the point on the circle's edge in the
           // touch's direction. The thumb eases toward that target at a factor of deltaTime×20.
           Thumb.anchoredPosition = (_tempPosition - Joytick.anchoredPosition).magnitude > Radius ? 
            Vector2.Lerp(Thumb.anchoredPosition , Joytick.anchoredPosition + (_tempPosition - Joytick.anchoredPosition).normalized*Radius,Time.deltaTime*20) :
             Vector2.Lerp(Thumb.anchoredPosition , _tempPosition,Time.deltaTime*20); 
    }
      private void GetPosition()
    {
        // Only touch input updates _tempPosition. With no touch inside this rect, for example a
        // mouse drag, the previous value is kept.
        if (Input.touchCount > 0)
        {
            int len = Input.touchCount;
            for (int i = 0; i < len; i++)
            {
                if (CheckPoint(Input.GetTouch(i).position))
                {
                    _tempPosition = ConvertToCanvasPoint(Input.GetTouch(i).position);
                    break;
                }
            }
        }
    }
   private Vector2 ConvertToCanvasPoint(Vector2 input)
    {
        Vector2 result = new Vector2();
        RectTransformUtility.ScreenPointToLocalPointInRectangle(MyCanvas.transform as RectTransform, input, MyCanvas.worldCamera, out result);
        // Shifts the result from the canvas centre by half the canvas size. For example, on a
        // canvas sized 1080×1920, the local point (0,0) becomes (540,960).
        return result + MyCanvas.GetComponent<RectTransform>().sizeDelta / 2;
    }
    private bool CheckPoint(Vector2 position)
    {
        if (RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, position, MyCanvas.worldCamera))
        {
            return true;
        }
        return false;
    }
}
