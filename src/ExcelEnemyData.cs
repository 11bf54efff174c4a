/*
 * Serializable enemy rows of name, hp and attack, listed by an ExcelAsset-marked ScriptableObject.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnemyDataEntity
{
    public string enemyName;
    public int hp;
    public int attack;

}

[ExcelAsset]
public class ExcelEnemyData : ScriptableObject
{
    public List<EnemyDataEntity> Enemy;

}
