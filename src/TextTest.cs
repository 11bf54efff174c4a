/*
 * Shows the first enemy's name from the ExcelEnemyData asset at start.
 */
using UnityEngine;
public class TextTest : MonoBehaviour
{
  
    [SerializeField]
    private ExcelEnemyData excelEnemyData;

    [SerializeField]
    private UnityEngine.UI.Text nameText;

    
    void Start()
    {
      
      nameText.text = excelEnemyData.Enemy [0].enemyName;
    }
}
