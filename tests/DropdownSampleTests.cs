using TMPro;
using UnityEngine;
using Xunit;

public class DropdownSampleTests
{
    [Fact]
    public void OnButtonClickShowsBothValuesOrAsksForASelection()
    {
        Game.Start("test_Menu");
        var go = new GameObject("DropdownSample");
        var sample = go.AddComponent<DropdownSample>();
        var text = go.AddComponent<TextMeshProUGUI>();
        var without = new GameObject("Dropdown").AddComponent<TMP_Dropdown>();
        var with = new GameObject("DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
        sample.Set("text", text).Set("dropdownWithoutPlaceholder", without).Set("dropdownWithPlaceholder", with);

        without.value = 2;
        with.value = 1;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 1", text.text);

        with.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
    }
}
