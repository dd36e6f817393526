/*
 * Shows a "+score" label with an optional tag sprite, lifts it in two stages, then fades out
 * whatever is visible over one second.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AddScorePrompt : MonoBehaviour {
	public TextMeshPro ScoreTxt;
	public SpriteRenderer TagSpriteRenderer;

	public void Init(int score, bool isShowTag) {
		ScoreTxt.text = "+" + score;
		TagSpriteRenderer.gameObject.SetActive(isShowTag);
		// Jumps 70 units up at once, and the two-argument Vector3 sets z to 0. The tween then adds
		// 15 more, e.g. y 200 becomes 270, then 285.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 70);
		var tweener = transform.DOLocalMoveY(transform.localPosition.y + 15, 0.3f);
		tweener.onComplete = (() => {
					ScoreTxt.DOFade(0, 1);
					if (isShowTag) {
						TagSpriteRenderer.DOFade(0, 1);
					}
				});
	}

}
