using UnityEngine;
using Xunit;

public class GameFlowTests
{
    [Fact]
    public void BootShowsTheMainMenuAfterOneFrameOfStartState()
    {
        Host.Reset();
        Scenes.Register();
        Host.LoadScene("Boot");
        Play.Run("");
        GameStateMachine gsm = Play.Get<GameStateMachine>("GameStateMachine");
        Assert.IsType<MainMenuState>(gsm.CurrentState);
        Play.Run("");
        Assert.Equal("MainMenu", Host.ActiveScene);
        Assert.NotNull(Play.Find("New Game"));
    }
}
