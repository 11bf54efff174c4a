/*
 * Class-only, single-use, non-inherited attribute giving a marked asset class an asset path, a
 * spreadsheet name and an import-logging flag.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public class ExcelAssetAttribute : System.Attribute
{
    public string AssetPath { get; set; }
    public string ExcelName { get; set; }
    public bool LogOnImport { get; set; }
}
