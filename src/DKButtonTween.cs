/*
 * Scales a UI item on press and release. OnEnable hooks ButtonDown to OnDown and ButtonUp to
 * OnRelease or OnUp, depending on the flag at that moment. Each handler sets the scale to aim for
 * and starts an elastic HOTween tween, and OnCompleteTween clears the in-progress flag.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class DKButtonTween : tk2dUIBaseItemControl 
{
	// object to tween. If null, we use ourselves
	public Transform target;
	public Vector3 onDownScale = new Vector3(0.9f, 0.9f, 0.9f);
	public float tweenDuration = 1.3f;
	
	Vector3 onUpScale;
	[SerializeField] bool useOnReleaseInsteadOfOnUp = false;

	public bool UseOnReleaseInsteadOfOnUp {
		get {
			return useOnReleaseInsteadOfOnUp;
		}
	}
	
	private Vector3 tweenTargetScale = Vector3.one;
	private bool internalTweenInProgress = false;
	
	void Awake()
	{
		if (target == null) {
			target = this.transform;
		}
		// The scale at Awake becomes the rest scale that ButtonUp tweens back to and that OnEnable
		// restores.
		onUpScale = target.localScale;
	}

	void OnEnable()
	{
		if (uiItem) {
			uiItem.OnDown += ButtonDown;
			if (useOnReleaseInsteadOfOnUp) {
				uiItem.OnRelease += ButtonUp;
			}
			else {
				uiItem.OnUp += ButtonUp;
			}
		}
		internalTweenInProgress = false;
		target.localScale = onUpScale;
	}
	
	void OnDisable()
	{
		if (uiItem) {
			uiItem.OnDown -= ButtonDown;
			if (useOnReleaseInsteadOfOnUp) {
				uiItem.OnRelease -= ButtonUp;
			}
			else {
				uiItem.OnUp -= ButtonUp;
			}
		}
	}
	
	void ButtonDown()
	{
		// A zero or negative duration skips tweening and snaps straight to the pressed scale.
		if (tweenDuration <= 0.0f) { target.localScale = onDownScale; return; }

		target.localScale = onUpScale;
		
		tweenTargetScale = onDownScale;
		if (!internalTweenInProgress) {
			TweenButton();
			internalTweenInProgress = true;
		}
		else {
			// Tweens carry this object's name as their id, so Complete finishes the running one
			// before a new tween starts on the same transform.
			HOTween.Complete (gameObject.name);
			TweenButton();
			internalTweenInProgress = true;
		}
	}
	
	void ButtonUp()
	{
		if (tweenDuration <= 0.0f) { target.localScale = onUpScale; return; }

		tweenTargetScale = onUpScale;
		if (!internalTweenInProgress) {
			TweenButton();
			internalTweenInProgress = true;
		}
		else {
			HOTween.Complete (gameObject.name);
			TweenButton();
			internalTweenInProgress = true;
		}
	}
	
	void TweenButton() {
		
		TweenParms tweenParms = new TweenParms()
			.Prop("localScale", tweenTargetScale)
			.Id (gameObject.name)
			.Ease (EaseType.EaseOutElastic, 1.2f, 0.15f)
			.OnComplete(OnCompleteTween);
		
		HOTween.To (target, tweenDuration,tweenParms);
	}
	
	void OnCompleteTween()
	{
		internalTweenInProgress = false;
	}

	public void InternalSetUseOnReleaseInsteadOfOnUp (bool state) {
		useOnReleaseInsteadOfOnUp = state;
	}
}
