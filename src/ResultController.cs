/*
 * Scores a finished stage out of 10. Start caches the GameManager on this object, the TurnManager,
 * the player, and the player's HP at that moment as the maximum. Result subtracts three penalties,
 * rounded separately: excess turns over ShortestTurn, HP lost, and the share of enemies still
 * present.
 */
using UnityEngine;

public class ResultController : MonoBehaviour
{
    #region//PrivateVariable
    GameManager GM;
    TurnManager TM;
    GameObject player;
    float maxHp;
    int maxEnemyCount;
    private int resultScore = 10;
	#endregion

	#region//Public-Variable
    public int ShortestTurn = 50;
    public int maxExcessTurn = 40;//ShortestTurnから何手減点か
    #endregion
   

    #region//StartUp
    void Start()
    {
        GM = GetComponent<GameManager>();
        TM = GameObject.Find("TurnManager").GetComponent<TurnManager>();
        player = GameObject.FindWithTag("Player");
        maxHp = player.GetComponent<Player_HP>().GetHp();
        // Result subtracts from this field without resetting it, so each call lowers the score
        // again.
        resultScore = 10;
    }
	#endregion


	public int Result()
    {
        int decreaseTurn=TM.turnCount - ShortestTurn;//ゲームの目標である最短手順カウント減
        float decreaseTurnRatio=0;
        // For example, turnCount 70 with ShortestTurn 50 and maxExcessTurn 40 gives 20 / 40 * 4 =
        // 2.0, and 40 or more excess turns give the cap of 4.
        if(decreaseTurn > 0)
        {//ロス手順数/maxExcessTurn * 基本減点
            decreaseTurnRatio=((float)decreaseTurn)/ ((float)maxExcessTurn) * 4f;
            if(decreaseTurn>= maxExcessTurn)
            {
                decreaseTurnRatio=4;
            }
        }

        float nowHp=player.GetComponent<Player_HP>().GetHp();
        float decreaseHp=maxHp-nowHp;
        float decreaseHpRatio=0;
        float decreaseEnemyratio=0;
        maxEnemyCount=TM.GetFirstEnemyCount();
        // For example, maxHp 10 and nowHp 6 gives 0.8, floored to 0; with 3 of 5 enemies
        // remaining, the enemy term is 2.4, ceiled to 3. HP below zero can push the HP term above
        // 2.
        if(maxEnemyCount>0)
        {
            decreaseHpRatio=decreaseHp/maxHp*2;//maxHpに対して、何割HPを失ったか
            decreaseEnemyratio=((float)TM.GetCurrentEnemyCount())/maxEnemyCount*4;//敵はダミー等も含むので、敵全部倒してもゼロにならない可能性がある
        }
        else if(decreaseTurn>0)
        {//敵がいないステージでは、HPは減らないようにしているので、手数の比重を上げる
            // For example, 20 excess turns out of 40 gives 4.5, which Ceil makes 5.
            decreaseTurnRatio=((float)decreaseTurn)/ ((float)maxExcessTurn) * 9f;
            if(decreaseTurn>= maxExcessTurn)
            {
                decreaseTurnRatio=9;
            }
        }
        // Continuing the example, 10 - (2 + 0 + 3) = 5; the total can fall below zero when the HP
        // term exceeds 2.
        resultScore -= (int)Mathf.Ceil(decreaseTurnRatio) + (int)Mathf.Floor(decreaseHpRatio) + (int)Mathf.Ceil(decreaseEnemyratio);

        Debug.Log("decreaseTurn"+decreaseTurnRatio.ToString());
        Debug.Log("decreaseHp"+decreaseHpRatio.ToString());
        Debug.Log("decreaseEnemy "+decreaseEnemyratio.ToString());
        Debug.Log("resultScore "+ resultScore.ToString());
        return resultScore;
    }
}
