extern alias game;
using System;
using System.IO;
using System.Reflection;
using game::Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Game1 = game::ObteVan.Game1;
using GamePad = game::Microsoft.Xna.Framework.Input.GamePad;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the real Game1 frame by frame, with pad One held through the controller stand-in and the
/// storage device in a temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly Game1 Game = new Game1();
    protected readonly string Saves = Path.Combine(Path.GetTempPath(), "obtevan-" + Guid.NewGuid());
    protected bool Exited;

    protected string SaveFile => Path.Combine(Saves, "ObteVan", "ObteVan_Save", "ObteVan_Save.sav");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Saves);
        Console.SetIn(new StringReader(""));
        GamePad.Pressed = new Keys[0];
        Guide.IsTrialMode = true;
        Gamer.SignedInGamers[Microsoft.Xna.Framework.PlayerIndex.One] = new SignedInGamer();
        Game.IsFixedTimeStep = false;
        Game.InactiveSleepTime = TimeSpan.Zero;
        Game.Exiting += (s, e) => Exited = true;
    }

    public void Dispose()
    {
        Game.Dispose();
        // MonoGame shuts OpenAL down with the game but keeps marking it started; this lets the
        // next test's game start it again.
        typeof(SoundEffect).GetField("_systemState", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        if (Directory.Exists(Saves)) Directory.Delete(Saves, true);
    }

    protected string State => Get<object>("State").ToString();

    protected T Get<T>(string name) => (T)Field(name).GetValue(Game);

    protected void Set(string name, object value) => Field(name).SetValue(Game, value);

    private static FieldInfo Field(string name) => typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

    protected void Frames(int count)
    {
        for (int ix = 0; ix < count; ix++) Game.RunOneFrame();
    }

    /// <summary>
    /// Runs frames until the condition holds once no fade is under way; fails after max frames.
    /// </summary>
    protected void RunUntil(Func<bool> done, int max = 1000)
    {
        for (int ix = 0; ix < max; ix++)
        {
            if (done() && Get<int>("Fade") == 0 && Get<int>("Fade_Target") == 0) return;
            Game.RunOneFrame();
        }
        Assert.Fail("not reached in " + max + " frames; state " + State);
    }

    /// <summary>
    /// Holds the keys for one frame and releases them for the next, so that each is one press.
    /// </summary>
    protected void Press(params Keys[] keys)
    {
        GamePad.Pressed = keys;
        Frames(1);
        GamePad.Pressed = new Keys[0];
        Frames(1);
    }

    protected void Answer(string lines) => Console.SetIn(new StringReader(lines));

    /// <summary>
    /// Start-up through the splash to the advisory, then A to the title.
    /// </summary>
    protected void ToTitle()
    {
        RunUntil(() => State == "Advisory");
        Press(Keys.A);
        RunUntil(() => State == "Title");
    }

    /// <summary>
    /// Start on the title, then frames until the save data is loaded and the menu can be used.
    /// </summary>
    protected void ToMenu()
    {
        ToTitle();
        Press(Keys.Enter);
        RunUntil(() => Get<bool>("DataLoaded") && Get<int>("SaveGameRequested") == 0);
    }
}
