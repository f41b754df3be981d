/*
 * Checks the list screen after Start: its three buttons appear with no engine errors, and dolls
 * seeded with SaveDoll are listed by name with their 2x2 pictures.
 */
using Xunit;

public class StartTests : AppTest
{
    [Fact]
    public void TheAppStartsOnTheListScreen()
    {
        Start();
        string screen = Do("show");
        Assert.Contains("NewDollButton (button)", screen);
        Assert.Contains("PremiumButton (button)", screen);
        Assert.Contains("OptionsButton (button)", screen);
        Assert.Empty(UnityEngine.EngineHost.Errors);
    }

    [Fact]
    public void TheListShowsTheSavedDolls()
    {
        SaveDoll("a1", "Anna");
        SaveDoll("b2", "Bella");
        Start();
        string list = Do("show DollList");
        Assert.Contains("DollName: Anna", list);
        Assert.Contains("DollName: Bella", list);
        Assert.Contains("DollImage: picture 2x2", list);
    }
}
