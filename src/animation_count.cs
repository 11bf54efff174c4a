/*
 * Counts a turn number up from 0 on a text label over about one second, playing GameManager's
 * count sound whenever the shown integer changes. Start finds the TurnManager and the GameManager
 * on the root object. play_StarSE forwards to the star sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class animation_count : MonoBehaviour
{
    TurnManager TM;
    public Text targetText;
    GameManager GM;
    // Start is called before the first frame update
    void Start()
    {
        TM = GameObject.Find("TurnManager").GetComponent<TurnManager>();
        GM = transform.root.gameObject.GetComponent<GameManager>();
    }

    public void StartCount()
    {
        // The count is captured when the animation starts, so later turns do not change what is
        // shown.
        StartCoroutine(CountAnimation(TM.turnCount));
    }

    IEnumerator CountAnimation(int turnCount)
	{

        float time = 1f;
		float elapsedTime = 0f;
		Debug.Log("displayTurnCount" + turnCount.ToString());
        targetText.text = 0.ToString();

        while (elapsedTime<time)
        {
            float progress = elapsedTime / time;
            string oldValue = targetText.text;
            // "f0" rounds to a whole number: with turnCount 30 and progress 0.5, the label shows
            // 15. Comparing against the old text plays the sound only when that number changes.
            targetText.text = "行動数 " + (turnCount * progress).ToString("f0");
            if(targetText.text != oldValue)
			{
                GM.playUI_Count();
			}
			elapsedTime += Time.deltaTime;
            // This wait resumes on a later frame, and elapsedTime grows by that frame's deltaTime.
            yield return new WaitForSeconds(0.001f);
        }

        // The final value is set exactly, because the loop ends before reaching a progress of 1.
        targetText.text = "行動数 " + turnCount.ToString("f0");

    }

    public void play_StarSE()
	{
        GM.playUI_Star();
	}
}
