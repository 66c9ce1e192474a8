/*
 * Fills the active-challenges box each time it is enabled. Existing rows are cleared, then a
 * coroutine asks HyperChallengeSystemGeneralManager for the current challenge status. With no
 * status it hides the title text and background and stops. Otherwise it shows them and adds a
 * single row from the prefab, handing the status to that row's ChallengeRow_PrefabManager, which
 * then animates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ActiveChallengesBoxManager : MonoBehaviour
{
    [SerializeField]
    GameObject RowContainer;

    [SerializeField]
    GameObject RowPrefab;

    [SerializeField]
    TextMeshProUGUI ActiveChallenge_TMP;

    [SerializeField]
    GameObject TitleBG;
    private void OnEnable()
    {
        ShowRows();
    }

    private void ShowRows()
    {
        // Destroy only takes effect at the end of the frame, so the old rows still exist while the
        // new row is added, but they are gone before it is drawn.
        DeleteAllRow();
        StartCoroutine(DrawRows());
    }

    private IEnumerator DrawRows()
    {
         HyperChallengeInfo ChallengeInfo = HyperChallengeSystemGeneralManager.current.GetChallengeStatusInfo();

        if(ChallengeInfo == null)
        {
            if(ActiveChallenge_TMP != null)
            {
                ActiveChallenge_TMP.gameObject.SetActive(false);
            }
            TitleBG.SetActive(false);

            yield break;
        }

        // Shown again, as an earlier enable with no challenge may have hidden them.
        if(ActiveChallenge_TMP != null)
        {
            ActiveChallenge_TMP.gameObject.SetActive(true);
        }
        TitleBG.SetActive(true);

         GameObject Row = Instantiate(RowPrefab, RowContainer.transform);
         ChallengeRow_PrefabManager CRPM = Row.GetComponent<ChallengeRow_PrefabManager>();
        CRPM.InitME(ChallengeInfo);
        yield return null;
    }
    
    private void DeleteAllRow()
    {
      foreach (Transform child in RowContainer.transform) 
       {
            GameObject.Destroy(child.gameObject);
       }
    }
}
