/*
 * World-space variant of the gold prompt: writes "+gold", lifts it 30 units above its current
 * local y over 0.3 s, then fades the text and sprite out over one second.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AddGoldPrompt2 : MonoBehaviour {

	public TextMeshPro GoldTxt;
	public SpriteRenderer GoldSr;

	public void Init(int gold) {
		GoldTxt.text = "+" + gold;
		var tweener = transform.DOLocalMoveY(transform.localPosition.y + 30, 0.3f);
		tweener.onComplete = (() => {
					GoldTxt.DOFade(0, 1);
					GoldSr.DOFade(0, 1);
				});
	}

}
