/*
 * Shows one avatar choice in a selection list and keeps its look in step with the current pick.
 * InitME stores the id and colors the icon and button for the locked, selected or available state.
 * A click on an unlocked icon announces its id through HyperAvatarManager. Every enabled icon
 * listens to the same static selection event, so the chosen icon takes the selected look and the
 * one that was selected falls back to available.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarIconPrefabManager : MonoBehaviour {

	[SerializeField] Color AvatarSelected_Color;
	[SerializeField] Color AvatarAvailable_Color;
	[SerializeField] Color AvatarLocked_Color;
	
	[SerializeField] Image AvatarIcon;
	[SerializeField] Button AvatarButton;
	
	[SerializeField] Sprite QuestionMarkIcon;
	
	private string AvatarStringID;
	private bool isAvatarSelected;
	private bool isAvatarLocked;
	private Color AvatarIconTint;

	public void InitME (string StringID, Sprite Icon, bool isSelected, bool isLocked, bool isSpecial, Color IconTint) {
		
		AvatarStringID = StringID;
		AvatarIcon.sprite = Icon;
		isAvatarSelected = isSelected;
		isAvatarLocked = isLocked;
		AvatarIconTint = IconTint;
		
		if (isLocked) {
			
			AvatarIcon.color = AvatarLocked_Color;
			// Locked icons get a half-transparent available color on the button, and locked
			// special ones hide their art behind the question mark.
			AvatarButton.image.color = new Color (AvatarAvailable_Color.r, AvatarAvailable_Color.g, AvatarAvailable_Color.b, 0.5f);
			
			if (isSpecial) {
				AvatarIcon.sprite = QuestionMarkIcon;
				AvatarIcon.color = AvatarAvailable_Color;
			}
			
		}
		else if (isSelected) {
			
			AvatarIcon.color = IconTint;
			AvatarButton.image.color = AvatarSelected_Color;
			
		}
		else {
			AvatarIcon.color = IconTint;
			AvatarButton.image.color = AvatarAvailable_Color;
		}
		
	}
	
	public void ClickOnAvatar_BTN () {
		
		if (isAvatarLocked) {
			return;
		}

		HyperAvatarManager.current.FireSelectAvatarEvent (AvatarStringID);
		
	}
	
	
	private void OnAvatarSelectedEvent (string SelectedAvatarStringID) {
		
		if (SelectedAvatarStringID == AvatarStringID) {
			
			AvatarIcon.color = AvatarIconTint;
			AvatarButton.image.color = AvatarSelected_Color;
			isAvatarSelected = true;
			
		}
		else if (isAvatarSelected) {
			
			AvatarIcon.color = AvatarIconTint;
			AvatarButton.image.color = AvatarAvailable_Color;
			isAvatarSelected = false;
			
		}
		
	}
	
	void OnEnable () {
		
		HyperAvatarManager.SelectAvatarEvent += OnAvatarSelectedEvent;
		
	}
	
	void OnDisable () {
		
		HyperAvatarManager.SelectAvatarEvent -= OnAvatarSelectedEvent;
		
	}
	

}
