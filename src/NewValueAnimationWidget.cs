/*
 * Shows an old number. Once StartAnimation runs, it reveals a second label with the new number for
 * one second, then writes that number into the main label and hides the second label. Init must be
 * called first.
 */
using System.Collections;
using UnityEngine;

public class NewValueAnimationWidget : MonoBehaviour
{
	[SerializeField]
	private UILabel label;

	[SerializeField]
	private UILabel animationLable;

	private int _newValue;

	public void Init(int oldValue, int newValue)
	{
		label.text = oldValue.ToString();
		_newValue = newValue;
		animationLable.text = _newValue.ToString();
	}

	public void StartAnimation()
	{
		NGUITools.SetActive(animationLable.gameObject, true);
		StartCoroutine(OnAnimationComplite());
	}

	private IEnumerator OnAnimationComplite()
	{
		yield return new WaitForSeconds(1f);
		label.text = _newValue.ToString();
		NGUITools.SetActive(animationLable.gameObject, false);
	}

	private void OnDestroy()
	{
		StopAllCoroutines();
	}
}
