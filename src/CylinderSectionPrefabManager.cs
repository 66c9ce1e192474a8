/*
 * Runs one cylinder section's lifetime: an optional looping rotation, pausing through the game's
 * pause event, and removal when bottom colliders or an energy discharge touch it. A
 * section-destroy collider shrinks the whole section, then tells the cylinder controller and
 * destroys it. An item-destroy collider shrinks only the item container, then stops the rotation
 * and destroys the items. The cylinder controller sets hasOtherItem, isFlag and the flag reference
 * when it builds the section.
 */
using UnityEngine;
using DG.Tweening;

public class CylinderSectionPrefabManager : MonoBehaviour
{
    Tween SectionRotationTween;
    Tween SectionDestroyTween;
    Tween OtherItemDestroyTween;

    public bool hasOtherItem;
    public bool isFlag;
    public FlagPrefabManager mFlagPrefabManager;

    public Transform ItemContainerTransform;
    /// <summary>
    /// Set the first time the items are cleared and never reset, so later discharges and clears do
    /// nothing.
    /// </summary>
    bool isDestroingItems = false;

    #region EVENT_LISTENERS
    void OnEnable()
    {
        GameSceneController.GamePausedEvent += PauseToggle;
       
    }

    void OnDisable()
    {
        GameSceneController.GamePausedEvent -= PauseToggle;
       
    }

    void PauseToggle(bool pause)
    {
        if (pause)
        {
            SectionRotationTween.Pause();
            SectionDestroyTween.Pause();
            OtherItemDestroyTween.Pause();
        } else
        {
            SectionRotationTween.Play();
            SectionDestroyTween.Play();
            OtherItemDestroyTween.Play();
            
        }
    }
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void InitSectionRotation(float speed, float duration)
    {
        // Kills any earlier rotation, so calling this twice doesn't stack two tweens.
        SectionRotationTween.Kill();

        // Turns by speed degrees every duration seconds, and incremental looping with -1 adds the
        // same step forever without snapping back. Example: speed 90 and duration 2 give 45
        // degrees per second.
        SectionRotationTween = this.gameObject.transform.DOLocalRotate(
                new Vector3(0f, this.gameObject.transform.localEulerAngles.y + speed, 0f), duration)
                .SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);

    }
    
    //FUNCTIONS
    void DestroySection() {

        
        // Called before destruction so the controller spawns a replacement section at the top.
        MainCylinderController.current.SectionExitedGameArea();

        OtherItemDestroyTween.Kill();
        SectionDestroyTween.Kill();
        Destroy(this.gameObject);
    }

    void DestroyOtherItems()
    {
        SectionRotationTween.Kill();
        // Rotation is stopped and zeroed before the items are removed.
        this.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        DestroyContainedItems();
    }

    
    #region COLLISIONS

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("BottomCollider_SectionDestroy"))
        {
           
            SectionDestroyTween = this.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.2f).SetEase(Ease.InCirc).OnComplete(DestroySection);

        } else if (other.gameObject.CompareTag("BottomCollider_ItemDestroy"))
        {

            OtherItemDestroyTween = ItemContainerTransform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 1.5f).SetEase(Ease.InQuint).OnComplete(DestroyOtherItems);

        } else if (other.gameObject.CompareTag("EnergyDischarge"))
        {
            // Empty or already cleared sections ignore the discharge; only sections with a flag or
            // item count as hit.
            if ((isFlag || hasOtherItem) && !isDestroingItems)
            {
                EnergyDischargeManager.current.HitObject();
                if (isFlag)
                {
                    mFlagPrefabManager.FlagTakenByEnergyDischarge();
                }


                // Only the discharge path reports a hit and takes the flag before clearing.
                DestroyContainedItems();
            }
        }
    }
    #endregion

    void DestroyContainedItems()
    {
        if (!isDestroingItems)
        {
            isDestroingItems = true;
            // destroy flag, enemies, etc

            foreach (Transform child in ItemContainerTransform)
            {
                Destroy(child.gameObject);
            }
        }
        
    }

}
