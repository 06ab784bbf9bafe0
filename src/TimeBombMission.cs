/*
 * Shows how many time bombs remain. It starts from TimeBomb.TotalCount on enable and updates on
 * each change event. At zero or below, the count is swapped for a complete icon. Negative counts
 * are written as they come, without clamping.
 */
using UnityEngine;
using Holoville.HOTween;

public class TimeBombMission : MonoBehaviour
{
	public tk2dSprite icon;
	public tk2dSprite completeIcon;
	public tk2dTextMesh textMesh;

	private void OnEnable()
	{
		textMesh.text = TimeBomb.TotalCount.ToString ();
		textMesh.Commit ();
		completeIcon.gameObject.SetActive( false );
		textMesh.gameObject.SetActive( true );
		JMFRelay.OnChangeRemainTimeBomb += OnChangeRemainTimeBomb;
	}

	private void OnDisable()
	{
		// Pairs with the subscription in OnEnable, so a re-enable adds the handler only once.
		JMFRelay.OnChangeRemainTimeBomb -= OnChangeRemainTimeBomb;
	}

	private void OnChangeRemainTimeBomb (int timeBombCount)
	{
		textMesh.text = timeBombCount.ToString ();
		textMesh.Commit ();

		AnimateGain (textMesh.gameObject);

		if (timeBombCount <= 0) 
		{
			completeIcon.gameObject.SetActive (true);
			textMesh.gameObject.SetActive (false);

			AnimateGain (completeIcon.gameObject);
		}
	}

	/// <summary>
	/// Completes any pulse still running on the object, matched by its instance id. It then scales
	/// the object to 1.5 and back, 0.2 s each way.
	/// </summary>
	private Tweener AnimateGain( GameObject go )
	{
		HOTween.Complete (go.GetInstanceID());
        TweenParms parameters = new TweenParms().Prop("localScale", Vector3.one * 1.5f).IntId(go.GetInstanceID()).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad);
        return HOTween.To(go.transform, 0.2f, parameters);
	}

}
