using TMPro;
using UnityEngine;
using Xunit;

public class DropdownSampleTests
{
    [Fact]
    public void OnButtonClickShowsBothValuesOrAsksForASelection()
    {
        Game.Start("test2");
        Game.Run(0.1f);
        var sample = Game.Find<DropdownSample>();
        var text = GameObject.Find("SelectedText").GetComponent<TextMeshProUGUI>();
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);

        GameObject.Find("Dropdown").GetComponent<TMP_Dropdown>().value = 2;
        GameObject.Find("DropdownWithPlaceholder").GetComponent<TMP_Dropdown>().value = 1;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 1", text.text);
    }
}
