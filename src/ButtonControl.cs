/*
 * A UI button that swaps between a pressed look and a normal look, and raises an
 * inspector-assigned UnityEvent for each pointer callback. Enter and Down apply PressSprite and
 * PressColor to the child image named "Animation", and can also shrink the button. Exit and Up
 * restore the normal look. Click only raises its event. Start must run before any pointer
 * callback, because every handler except Click writes to the image that Start looks up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
[System.Serializable]
public class ButtonControl : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler
{
    public UnityEvent OnEnterEvent;
    public UnityEvent OnExitEvent;
    public UnityEvent OnClickEvent;
    public UnityEvent OnPointerUpEvent;
    public UnityEvent OnPointerDownEvent;
    [SerializeField] public Image Background;
    [SerializeField] public Image Button;
    [SerializeField] public Sprite NormalSprite;
    [SerializeField] public Sprite PressSprite;
    [SerializeField] public Color NormalColor;
    [SerializeField] public Color PressColor;
    [SerializeField] public bool ScaleWhenPress;

    public bool isShowEvents = true;
    public bool isShowSprites = true;
    
    private Vector2 _normalScale;
    private Vector2 _pressScale;

    private Image _render;

    private void Start(){
        // Needs a direct child named "Animation" that has an Image component.
        _render = transform.Find("Animation").GetComponent<Image>();

        _render.sprite = NormalSprite;
        _render.color = NormalColor;

        _normalScale = transform.localScale;
        // The pressed size is 90% of the starting scale. For example, (1,1) becomes (0.9,0.9).
        _pressScale = _normalScale*0.9f;
    }
    
    /// <summary>
    /// Hovering gives the same visual as pressing, so on a mouse the pressed look appears before
    /// any click.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData){
        if(ScaleWhenPress) transform.localScale = _pressScale;
        _render.sprite = PressSprite;
        _render.color = PressColor;
        OnEnterEvent.Invoke();
    }
    public void OnPointerExit(PointerEventData eventData){
        if(ScaleWhenPress) transform.localScale = _normalScale;
        _render.sprite = NormalSprite;
        _render.color = NormalColor;
        OnExitEvent.Invoke();
    }
    /// <summary>
    /// Changes no visuals. The look on release is set by OnPointerUp.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData){
        OnClickEvent.Invoke();
    }
    public void OnPointerUp(PointerEventData eventData){
        if(ScaleWhenPress) transform.localScale = _normalScale;
        _render.sprite = NormalSprite;
        _render.color = NormalColor;
        OnPointerUpEvent.Invoke();
    }
    public void OnPointerDown(PointerEventData eventData){
        if(ScaleWhenPress) transform.localScale = _pressScale;
        _render.sprite = PressSprite;
        _render.color = PressColor;
        OnPointerDownEvent.Invoke();
    }
}
