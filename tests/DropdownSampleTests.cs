/*
 * Checks the text DropdownSample writes when its button is clicked: an error while nothing is
 * picked, then both picks once the console commands have set them. The "show" command's log prints
 * the text's line break as " / ".
 */
using TMPro;
using UnityEngine;
using Xunit;

public class DropdownSampleTests
{
    [Fact]
    public void OnButtonClickShowsBothValuesOrAsksForASelection()
    {
        Game.Start("test2");
        // A tenth of a second lets the scene objects start before they are looked up.
        Game.Run(0.1f);
        var sample = Game.Find<DropdownSample>();
        var text = GameObject.Find("SelectedText").GetComponent<TextMeshProUGUI>();
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);

        Program.Execute("pick Dropdown 2");
        Program.Execute("pick DropdownWithPlaceholder 1");
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 1", text.text);
        Program.Execute("show");
        Assert.Contains("[text] SelectedText: Selected values: / 2 - 1", Game.Log);
    }
}
