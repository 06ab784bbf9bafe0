/*
 * Shows the remaining Mystery count in a goal display. On enable it writes Mystery.TotalCount and
 * subscribes to JMFRelay.OnChangeRemainMystery. Each change updates the text, pulses it, and
 * switches to the complete icon once the count reaches zero or below. Disabling unsubscribes, so a
 * hidden display gets no updates.
 */
using UnityEngine;

public class MysteryMission : MonoBehaviour
{
    public tk2dSprite icon;
    public tk2dSprite completeIcon;
    public tk2dTextMesh textMesh;

    void OnEnable()
    {
        // 처음에 한번은 업데이트 하자.
        textMesh.text = Mystery.TotalCount.ToString();
        textMesh.Commit();

        // Resets to the count view on every enable, because an earlier completion leaves the check
        // icon showing.
        completeIcon.gameObject.SetActive(false);
        textMesh.gameObject.SetActive(true);

        // 미스테리 숫자 변경될때마다 갱신하기.
        JMFRelay.OnChangeRemainMystery += OnChangeRemainMystery;
    }

    void OnDisable()
    {
        // 미스테리 숫자 변경될때마다 갱신하기.
        JMFRelay.OnChangeRemainMystery -= OnChangeRemainMystery;
    }

    // 미스테리 갯수 변경되면 호출 됨.
    void OnChangeRemainMystery(int mysteryCount)
    {
        // 숫자 텍스트 업데이트.
        textMesh.text = mysteryCount.ToString();
        textMesh.Commit();
        AnimateGain(textMesh.gameObject);

        // 모두 깻으면 체크표시
        if (mysteryCount <= 0)
        {
            completeIcon.gameObject.SetActive(true);
            textMesh.gameObject.SetActive(false);
            AnimateGain(completeIcon.gameObject);
        }
    }

    private Holoville.HOTween.Tweener AnimateGain(GameObject go)
    {
        // Finishes any running pulse keyed by this object's instance id, so the new one starts
        // from the base scale. A two-loop yoyo grows to 1.5 times and returns to the base in 0.4
        // seconds.
        Holoville.HOTween.HOTween.Complete(go.GetInstanceID());

        var param = new Holoville.HOTween.TweenParms()
            .Prop("localScale", Vector3.one * 1.5f)
            .IntId(go.GetInstanceID())
            .Loops(2, Holoville.HOTween.LoopType.Yoyo)
            .Ease(Holoville.HOTween.EaseType.EaseInOutQuad);

        return Holoville.HOTween.HOTween.To(go.transform, 0.2f, param);
    }
}
