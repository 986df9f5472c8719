/*
 * A UI button that, when pressed, reports its success and side flags to the GameController
 * singleton, flashes the character's heart animation and moves both heart effects to the press
 * point.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class CharacterTouch : Button {

    public bool isSuccess;
    public bool isLeft;

    private GameController gcScript;
    public Animator anim;

    public RectTransform[] heartEffectPosition = new RectTransform[2];

    void Start () {
        // Start overwrites both Inspector slots with the RectTransforms found at these paths, so
        // the array must keep at least two elements.
        heartEffectPosition[0] = transform.FindChild("../chara/heart1").GetComponent<RectTransform>();
        heartEffectPosition[1] = transform.FindChild("../chara/heart2").GetComponent<RectTransform>();
    }

    void Update () {

    }

    public void setSuccess(bool getSuccess)
    {
        isSuccess = getSuccess;
    }

    public void TouchCharacter()
    {

        Debug.Log(isLeft + "isleft");
        Singleton<GameController>.Instance.setEvent(isSuccess, isLeft);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        TouchCharacter();

        transform.Find("../chara").GetComponent<Animator>().Play("heartFlash");

        for (int i = 0; i < 2; i++)
        {
            // Both heart effects go to the same screen point, taken from Input.mousePosition
            // rather than from eventData.
            heartEffectPosition[i].position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
    }
}
