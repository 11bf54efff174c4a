/*
 * Serializable item master rows of id, name, price, sale flag, rate and category, listed by an
 * ExcelAsset-marked ScriptableObject.
 */
using System.Collections.Generic;

[System.Serializable]
public class MstItemEntity
{
    public int id;
    public string name;
    public int price;
    public bool isNotForSale;
    public float rate;
    public MstItemCategory category;
}

[ExcelAsset]
public class MstItems : UnityEngine.ScriptableObject
{
    public List<MstItemEntity> Entities;
}
