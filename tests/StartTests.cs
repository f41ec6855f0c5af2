using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsMainMenuAndPlaysMusic()
    {
        string output = PlayerRun.Play(PlayerRun.NewData(), "wait 1", "show");
        Assert.Contains("panel shown: MainMenuPanel", output);
        Assert.Contains("music: egypt_music", output);
    }
}
