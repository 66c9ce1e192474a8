/*
 * A category row that shows a title, an unlocked-count slider with its number, a "Tot." total and
 * an icon. Callers set its public fields and push them to the UI with UpdateCategoryButton, which
 * Start also runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoCircleCategoryButton : MonoBehaviour
{
    [SerializeField] Text CategoryTitleLabel;
    [SerializeField] Text TotalCounterLabel;
    [SerializeField] Text SliderCounterLabel;    
    [SerializeField] Slider mSlider;
    public  Button MainButton;
    [SerializeField] Button categoryButtonIcon;   
    public string CategoryTitle = "Title";
    public string ButtonAction = "DefaultAction";
    public int    SliderValue = 0;
    public int    SliderMax   = 0;
    public Sprite buttonIcon;

    void Start()
    {
      UpdateCategoryButton();
    }

    public void UpdateCategoryButton()
    {
        CategoryTitleLabel.text = CategoryTitle;
        // For example SliderMax 12 with SliderValue 4 shows "Tot. 12" and a slider labelled 4.
        TotalCounterLabel.text  = "Tot. " + SliderMax.ToString();

        mSlider.value    = SliderValue;
        mSlider.maxValue = SliderMax;        
        SliderCounterLabel.text = SliderValue.ToString();
    
        categoryButtonIcon.image.sprite = buttonIcon;
    }

    //=====================================================================
    public void BTN_Action()
    {
        // Only logs ButtonAction; list controllers attach their own listeners to MainButton.
        Debug.Log("InfoCircleCategoryButton value: " + ButtonAction);
    }
//=======================================================================================    

}
