/*
 * Checks the Load scene: a first start fills the load bar and asks for a name, an empty name
 * leaves the player in Load with no name, and a typed name starts the first game. That last test
 * clicks through the guide and quits, then boots the same folder again to find the Menu showing
 * the stored name.
 */
using Xunit;

public class StartTests
{
    const string Name = "LoadUI/Main/EnterName/";

    [Fact]
    public void FirstStartLoadsAndAsksForAName()
    {
        Fresh.Run(() =>
        {
            Play.Start();
            string shown = Play.Do("wait 6", "show LoadUI/Main");
            Assert.Contains("LoadBar/Value: 100%", shown);
            Assert.Contains("PlayerName (input): " + Internation.GetProperty("PlayerName"), shown);
            Assert.Equal("Load\n", Play.Do("scene"));
        });
    }

    [Fact]
    public void AnEmptyNameDoesNothing()
    {
        Fresh.Run(() =>
        {
            Play.Start();
            Play.Do("wait 6", "type " + Name + "PlayerName", "click " + Name + "Btn_Yes", "wait 3");
            Assert.Equal("Load\n", Play.Do("scene"));
            // Typing with no text after the path submits nothing, so the stored name stays empty.
            Assert.Equal("", Data.User.Name);
        });
    }

    [Fact]
    public void ANameStartsTheFirstGameAndIsKeptForTheMenu()
    {
        string folder = Play.NewFolder();
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            Play.Do("wait 6", "type " + Name + "PlayerName Ann", "click " + Name + "Btn_Yes", "wait 3");
            Assert.Equal("Game\n", Play.Do("scene"));
            // The first game's guide: every step is a tap on its button.
            while (GuideManager.CurrentGuide != null)
            {
                Play.Do("click MainUI/Main/Guide/Panel/Button", "wait 1");
            }
            Play.Do("quit");
        }, folder);
        Fresh.Run(dir =>
        {
            Play.Start(dir);
            // A returning player goes straight to the Menu, which takes longer than the six-second
            // name prompt.
            Play.Do("wait 8");
            Assert.Equal("Menu\n", Play.Do("scene"));
            Assert.Contains("Btn_Player/Title/Txt: Ann", Play.Do("show MainUI/Main/Home"));
        }, folder);
    }
}
