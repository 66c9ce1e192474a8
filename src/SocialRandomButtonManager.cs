/*
 * Shows one of three social icons at random on every enable. When pressed, it opens the link that
 * matches the icon shown, and the stored index keeps both switches in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialRandomButtonManager : MonoBehaviour {

  [SerializeField]
  private Button RandomSocialButton;
  [SerializeField]
  private Sprite FacebookIcon;
  [SerializeField]
  private Sprite TwitterIcon;
  [SerializeField]
  private Sprite InstagramIcon;
  [SerializeField]
  private string FacebookLink;
  [SerializeField]
  private string TwitterLink;
  [SerializeField]
  private string InstagramLink;

  private int socialIndexSelected;


  private void OnEnable()
  {
    InitMe();
  }

  private void InitMe()
  {

    SetRandomSocialButton();
  }

  private void SetRandomSocialButton()
  {
    // The integer overload excludes the upper bound, so the index is 0, 1 or 2, one for each case
    // below.
    socialIndexSelected = Random.Range(0, 3);

    switch (socialIndexSelected) {
      case 0:
            RandomSocialButton.image.sprite = FacebookIcon;
            break;
      case 1:
            RandomSocialButton.image.sprite = TwitterIcon;
            break;
      case 2:
            RandomSocialButton.image.sprite = InstagramIcon;
            break;

    }
  }

  public void GoToSocial_BTN()
  {
    // Reads the index chosen at enable time, so the opened link matches the icon until the next
    // enable.
    switch (socialIndexSelected) {
      case 0:
            Application.OpenURL(FacebookLink);
            break;
      case 1:
            Application.OpenURL(TwitterLink);
            break;
      case 2:
            Application.OpenURL(InstagramLink);
            break;

    }
  }

}
