/*
 * Shows a "+gold" label: snaps it to local (0, -15), raises it to y 0 over 0.3 s, then fades the
 * text and icon out over one second.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class AddGoldPrompt : MonoBehaviour {
	public TextMeshProUGUI GoldTxt;
	public Image GoldImg;

	public void Init(int gold) {
		GoldTxt.text = "+" + gold;
		transform.localPosition = new Vector3(0, -15);

		var tweener= transform.DOLocalMoveY(0, 0.3f);
		tweener.onComplete = (() => {
			GoldTxt.DOFade(0, 1);
			GoldImg.DOFade(0, 1);
		});
	}

}
