/*
 * Fills one score row with label and value text, and uses bold text when it is the score line.
 * When the row is a highscore, a "BEST" tag is placed beside the value half a second later through
 * Invoke.
 */
using UnityEngine;
using TMPro;

public class ScoreRowPrefabManager : MonoBehaviour {

    [SerializeField]
    private TextMeshProUGUI Label;
    [SerializeField]
    private TextMeshProUGUI Value;
    [SerializeField]
    private TextMeshProUGUI HighScoreLabel;

    [SerializeField]
    private GameObject DefaultLine;
    [SerializeField]
    private GameObject ScoreLine;
    private int valueChars;

    public void InitMe(string labelstr , string valuestr , bool isHighscore = false, bool isScoreLine = false)
    {
        Label.text = labelstr;
        Value.text = valuestr;
        // Rebuilds the text mesh now, so that Value.textBounds matches the new string when
        // DrawHighScoreLabel reads it.
        Value.ForceMeshUpdate(); //If ever update
        HighScoreLabel.gameObject.SetActive(false);

        if(isScoreLine)
        {
          Label.text = "<b>"+labelstr+"</b>";
          Value.text = "<b>"+valuestr+"</b>";
          Value.ForceMeshUpdate(); //If ever update

          DefaultLine.SetActive(false);
          ScoreLine.SetActive(true);

        }
        else
        {
          DefaultLine.SetActive(true);
          ScoreLine.SetActive(false);
        }
        DefaultLine.SetActive(false);
        ScoreLine.SetActive(false);

        if(isHighscore)
        {
          Invoke("DrawHighScoreLabel",0.5f);
        }
        else{
          HighScoreLabel.gameObject.SetActive(false);
        }



    }

    private void DrawHighScoreLabel()
    {
      HighScoreLabel.text="BEST";
      Bounds textBounds = Value.textBounds;
      // The center minus the extents is the lower-left corner of the rendered text, so textPos.x
      // is the left edge of the value.
      Vector3 textPos= textBounds.center - textBounds.extents;
      // Moves the tag from its current x by that edge minus 20. For example, a left edge at -50
      // moves it 70 units left. Only x changes; y and z are kept.
      HighScoreLabel.gameObject.transform.localPosition = new Vector3(HighScoreLabel.gameObject.transform.localPosition.x+textPos.x-20,HighScoreLabel.gameObject.transform.localPosition.y,HighScoreLabel.gameObject.transform.localPosition.z);
      HighScoreLabel.gameObject.SetActive(true);
    }
}
