/*
 * A pooled floating text label. The pool owner calls InitInList once, which resets the label and
 * parks it under the owner's ItemsContainer. SetAndStartItem marks it busy, moves it into the
 * level, turns it to face the game camera, styles the text, then drifts it upward while fading it
 * out. When the move tween completes, ResetItem hides the label and hands it back to the pool
 * through isAvailable, the flag the owner scans when looking for a free item.
 */
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InGameContextualItemPrefabManager : MonoBehaviour
{
	[SerializeField]
	private GameObject GeometryContainer;

	[SerializeField]
	private TextMeshPro itemText;

	[SerializeField]
	private Color DefaultTextColor;

	[SerializeField]
	private Color PUP2xTextColor;

	[SerializeField]
	private Color PUP3xTextColor;

	private InGameContextualInfoManager mInGameContextualInfoManager;

	private Tween ItemTween;
	private Tween AlphaTween;

	/// <summary>
	/// Cleared by SetAndStartItem and set again by ResetItem; while false, the pool skips this
	/// item.
	/// </summary>
	public bool isAvailable = true;

	public void InitInList(InGameContextualInfoManager manager)
	{
		mInGameContextualInfoManager = manager;
		ResetItem();
	}

	public void SetAndStartItem(InGameContextualItemType type, string text, Vector3 position, Transform parent = null, int textsizeIndex = 0)
	{
		isAvailable = false;

		switch (type)
		{
			case InGameContextualItemType.GemsValue:
				gameObject.transform.parent = mInGameContextualInfoManager.LevelContainer;
				itemText.color = DefaultTextColor;
				break;
			case InGameContextualItemType.PwrUP:
			case InGameContextualItemType.PwrUp_2x:
			case InGameContextualItemType.PwrUp_3x:
				gameObject.transform.parent = mInGameContextualInfoManager.LevelContainer;
				itemText.color = PUP2xTextColor;
				break;
			case InGameContextualItemType.PwrUp_CollectAllVolume:
				gameObject.transform.parent = mInGameContextualInfoManager.LevelContainer;
				itemText.color = PUP2xTextColor;
				break;
			// Any other type keeps the current parent and the text color left by the previous use.
			default:
				break;
		}

		gameObject.transform.position = position;
		gameObject.transform.LookAt(GameCameraManager.current.gameObject.GetComponent<Camera>().transform);
		// LookAt points the local forward axis at the camera; the negative X scale mirrors the
		// label so the text still reads left to right.
		gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
		itemText.text = text;

		// An index other than 0, 1 or 2 changes neither size nor style, so a pooled label keeps
		// whatever its previous use set.
		if (textsizeIndex == 0) // MANZANAS COIN
		{
			itemText.fontSize = .9f;
			itemText.fontStyle = FontStyles.Normal;
		}
		else if (textsizeIndex == 1) // GEMAS COIN PRINCIPAL ESCENA
		{
			itemText.fontSize = 1.25f;
			itemText.fontStyle = FontStyles.Bold;
		}
		else if (textsizeIndex == 2) // GEMAS COIN PRINCIPAL ESCENA
		{
			itemText.fontSize = 1.7f;
			itemText.fontStyle = FontStyles.Bold;
		}

		GeometryContainer.SetActive(true);
		// Both tweens run for 0.8 seconds, so the fade ends as the move completes and ResetItem
		// returns the label to the pool.
		ItemTween = GeometryContainer.transform.DOLocalMove(new Vector3(0f, 0.2f, 0f), 0.8f).SetEase(Ease.OutCubic).OnComplete(ResetItem);
		AlphaTween = itemText.DOColor(new Color(itemText.color.r, itemText.color.g, itemText.color.b, 0f), 0.8f).SetEase(Ease.InCubic);
	}

	private void ResetItem()
	{
		isAvailable = true;
		ItemTween.Kill(false);
		AlphaTween.Kill(false);

		GeometryContainer.transform.localPosition = new Vector3(0f, 0f, 0f);

		GeometryContainer.SetActive(false);
		itemText.text = string.Empty;

		gameObject.transform.parent = mInGameContextualInfoManager.ItemsContainer;
	}
}
