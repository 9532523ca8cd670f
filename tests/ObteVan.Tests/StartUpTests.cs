/*
 * Checks the start-up order Load, Splash, Advisory, Title, that loading fills all 54 covers and
 * every picture, and that B on the advisory quits while A goes on to Press Start.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

public class StartUpTests : GameTest
{
    [Fact]
    public void LoadsThenSplashThenAdvisoryWhereAGoesToPressStart()
    {
        Frames(1);
        Assert.Equal("Load", State);
        RunUntil(() => State == "Splash");
        Assert.Equal(54, Get<Texture2D[]>("image_covers").Length);
        Assert.DoesNotContain(null, Get<Texture2D[]>("image_pictures"));
        RunUntil(() => State == "Advisory");
        // The splash lasts 120 frames.
        Assert.Equal(120, Get<int>("Splash_Counter"));

        Press(Keys.A);
        RunUntil(() => State == "Title");
        Assert.True(Get<bool>("Press_Start"));
        Assert.False(Exited);
    }

    [Fact]
    public void BOnTheAdvisoryExits()
    {
        RunUntil(() => State == "Advisory");
        Press(Keys.B);
        Assert.True(Exited);
    }
}
