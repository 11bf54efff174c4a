/*
 * Writes both dropdowns' selected indexes to the text field when the button is clicked.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;
    public void OnButtonClick()
    {
        // A value of -1 on the placeholder dropdown means nothing is selected, so the error text
        // is shown.
        text.text = dropdownWithPlaceholder.value > -1
         ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value
         : "Error: Please make a selection";
    }
}
