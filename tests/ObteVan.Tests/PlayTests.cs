/*
 * Drives the game through its play screen with scripted pad input and checks the state it exposes,
 * read by field name: winning a whole board, strikes and game over, easy-mode hints and timeouts,
 * trial limits, pausing and backing out, and high-score name entry. The helpers are meant to be
 * chained. StartEasy reaches Play, PickVideo chooses an unselected video tile and waits for
 * Guess_Stage 2, and GuessRight or GuessWrong steer there with MoveTo and press A. Each helper
 * expects the stage the previous one left behind. Tiles, Stage and Video are read again on every
 * access, so they always show the current frame.
 */
extern alias game;
using System;
using System.Collections.Concurrent;
using System.IO;
using game::Microsoft.Xna.Framework.GamerServices;
using game::ObteVan;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using GamePad = game::Microsoft.Xna.Framework.Input.GamePad;
using VideoPlayer = game::Microsoft.Xna.Framework.Media.VideoPlayer;

public class PlayTests : GameTest
{
    private tile[,] Tiles => Get<tile[,]>("Tile");
    private int Stage => Get<int>("Guess_Stage");
    private int Video => Get<select>("Select").Video;

    /// <summary>
    /// Scans row by row and, within a row, left to right over a 4 by 4 grid, returning the first
    /// match as (x, y). When nothing matches it throws, so the test fails instead of steering to a
    /// default tile.
    /// </summary>
    private (int, int) Find(Func<tile, bool> wanted)
    {
        for (int iy = 0; iy < 4; iy++)
            for (int ix = 0; ix < 4; ix++)
                if (wanted(Tiles[ix, iy])) return (ix, iy);
        throw new InvalidOperationException("no such tile");
    }

    /// <summary>
    /// A tile can be guessed only if it is a picture that is neither revealed as right nor crossed
    /// out.
    /// </summary>
    private static bool Open(tile t) => t.Type == type_type.Picture && !t.Right && !t.Crossed;

    /// <summary>
    /// Holds the arrow keys that steer the pointer until its frame is on the tile.
    /// </summary>
    private void MoveTo((int X, int Y) to)
    {
        // The 200-frame bound stops a pointer that never arrives from hanging the test; the
        // caller's later asserts then fail instead.
        for (int ix = 0; ix < 200; ix++)
        {
            Vector2 grid = Get<select>("Select").Grid;
            if (grid.X == to.X && grid.Y == to.Y) break;
            // Each axis gets its own key, so a diagonal move holds two keys at once and a matched
            // axis holds Keys.None; from (0,3) to (2,1) this presses Right and Up.
            GamePad.Pressed = new[] { grid.X < to.X ? Keys.Right : grid.X > to.X ? Keys.Left : Keys.None, grid.Y < to.Y ? Keys.Down : grid.Y > to.Y ? Keys.Up : Keys.None };
            Frames(1);
        }
        // Releasing every key keeps a held arrow from moving the pointer again after the helper
        // returns.
        GamePad.Pressed = new Keys[0];
    }

    private void StartEasy()
    {
        // Menu item 0, chosen straight away, is the easy game; the Medium tests move down one item
        // first.
        ToMenu();
        Press(Keys.A);
        RunUntil(() => State == "Play");
    }

    private void PickVideo()
    {
        // The first frame after a fade still holds the pad state from before it.
        Frames(1);
        MoveTo(Find(t => t.Type == type_type.Video && !t.Selected));
        Press(Keys.A);
        // Stage 2 is the guessing stage that GuessRight and GuessWrong expect.
        RunUntil(() => Stage == 2);
    }

    /// <summary>
    /// A on the video's picture; returns the points it scores.
    /// </summary>
    private int GuessRight()
    {
        MoveTo(Find(t => Open(t) && t.Num == Video));
        Press(Keys.A);
        Assert.Equal(3, Stage);
        // Points is read at stage 3, right after the correct guess and before the game moves on to
        // stage 8, where the next A starts a new round.
        int points = Get<int>("Points");
        RunUntil(() => Stage == 8);
        return points;
    }

    private void GuessWrong()
    {
        (int X, int Y) at;
        // The target is found again whenever the tile reached is no longer open, for example
        // because an easy-mode hint crossed it while the pointer travelled.
        do MoveTo(at = Find(t => Open(t) && t.Num != Video)); while (!Open(Tiles[at.X, at.Y]));
        Press(Keys.A);
        Assert.True(Tiles[at.X, at.Y].Crossed);
    }

    [Fact]
    public void AFullGameOnEasyWinsTheBoardAndBeginsTheNext()
    {
        ToMenu();
        // The trial menu has seven items; one frame after trial mode is switched off, "Unlock Full
        // Game" is gone.
        Assert.Equal(7, Get<string[]>("Menu_Items").Length);
        Guide.IsTrialMode = false;
        Frames(1);
        Assert.DoesNotContain("Unlock Full Game", Get<string[]>("Menu_Items"));
        Press(Keys.A);
        RunUntil(() => State == "Play");

        int score = 0;
        // Seven correct rounds win the board, so Win must be false until round 6.
        for (int round = 0; round < 7; round++)
        {
            PickVideo();
            Assert.Equal(MediaState.Playing, Get<VideoPlayer>("player").State);
            int points = GuessRight();
            // Points are the remaining Timer divided by 3 and truncated; a Timer of 1000 gives
            // 333.
            Assert.Equal((int)(Get<float>("Timer") / 3), points);
            score += points;
            Assert.Equal(score, Get<int>("Score"));
            Assert.Equal(round == 6, Get<bool>("Win"));
            Press(Keys.A);
        }
        // After the seventh A the next board begins: Board is 1, Win is cleared, no tile is
        // revealed, and the score carries over.
        RunUntil(() => State == "Play");
        Assert.Equal(1, Get<int>("Board"));
        Assert.False(Get<bool>("Win"));
        foreach (tile t in Tiles) Assert.False(t.Right);
        Assert.Equal(score, Get<int>("Score"));
    }

    [Fact]
    public void WrongGuessesCrossAndStrikeAndATrialGameOverGoesToTheTitle()
    {
        StartEasy();
        PickVideo();
        Assert.True(GuessRight() > 0);
        Press(Keys.A);
        PickVideo();
        GuessWrong();
        // One wrong guess adds one strike and keeps the game at stage 2 so guessing goes on.
        Assert.Equal(1, Get<int>("Strikes"));
        Assert.Equal(2, Stage);
        GuessWrong();
        GuessWrong();
        // The third strike ends the game at stage 8 and stops the video.
        Assert.True(Get<bool>("Lose"));
        Assert.Equal(8, Stage);
        Assert.Equal(MediaState.Stopped, Get<VideoPlayer>("player").State);

        Press(Keys.A);
        RunUntil(() => State == "Title");
        // A trial game over goes back to the title without opening name entry and leaves the first
        // table row at 0.
        Assert.Null(Get<highscore>("Highscore").Keyboard_Result);
        Assert.Equal(0, Get<highscore>("Highscore").Score[0].Score);
    }

    [Fact]
    public void EasyHintsCrossDecoysAndTimeOutRevealsTheAnswerWithAStrike()
    {
        StartEasy();
        PickVideo();
        float max = Get<float>("Timer_Max");
        // On easy the full timer is 9 × 120 = 1080.
        Assert.Equal(9 * 120, max);
        // After one eighth of the timer plus a frame (135 + 1 = 136 frames), a decoy has been
        // crossed as a hint, and no strike is counted.
        Frames((int)(max / 8) + 1);
        (int X, int Y) hint = Find(t => t.Crossed);
        Assert.NotEqual(Video, Tiles[hint.X, hint.Y].Num);
        Assert.Equal(0, Get<int>("Strikes"));

        // Running the timer down to 0 reveals the right tile and counts it as one strike.
        RunUntil(() => Stage == 8, 1200);
        Assert.Equal(0, Get<float>("Timer"));
        (int X, int Y) answer = Find(t => t.Right);
        Assert.Equal(Video, Tiles[answer.X, answer.Y].Num);
        Assert.Equal(1, Get<int>("Strikes"));
    }

    [Fact]
    public void TheTrialIgnoresMediumAndSendsUnlockAndBuyGameToTheMarketplace()
    {
        ToMenu();
        // Up wraps to the last item, Unlock; with purchases refused, A shows an error titled for
        // player 1.
        Gamer.SignedInGamers[PlayerIndex.One].Privileges.AllowPurchaseContent = false;
        Press(Keys.Up);
        Press(Keys.A);
        Assert.Equal("MESSAGE FOR PLAYER 1", Get<error>("Error").Title);
        RunUntil(() => !Get<error>("Error").Show);
        Gamer.SignedInGamers[PlayerIndex.One].Privileges.AllowPurchaseContent = true;
        // With purchases allowed, A leaves the selection at item 0 and trial mode still on.
        Press(Keys.A);
        Assert.Equal(0, Get<int>("Menu_Selection"));
        Assert.True(Guide.IsTrialMode);

        // Medium (item 1) does nothing in the trial, so 40 frames later the title is still shown.
        Press(Keys.Down);
        Press(Keys.A);
        Frames(40);
        Assert.Equal("Title", State);
        Press(Keys.Up);
        Press(Keys.A);
        RunUntil(() => State == "Play");

        // After five trial rounds Buy_Game is raised at stage 8, and pressing A there changes
        // neither it nor the stage.
        for (int round = 0; round < 5; round++)
        {
            Assert.False(Get<bool>("Buy_Game"));
            PickVideo();
            GuessRight();
            Press(Keys.A);
        }
        Assert.True(Get<bool>("Buy_Game"));
        Assert.Equal(8, Stage);
        Press(Keys.A);
        Assert.True(Guide.IsTrialMode);
        Assert.True(Get<bool>("Buy_Game"));
        Assert.Equal(8, Stage);
    }

    /// <summary>
    /// Serves Console.ReadLine from a queue: Take blocks until the test adds a line, so the guide's
    /// answer can be given after the guide has opened.
    /// </summary>
    private class TypedLines : TextReader
    {
        public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();
        public override string ReadLine() => Lines.Take();
    }

    [Fact]
    public void PauseResumesAndBackAsksBeforeReturningToTheTitle()
    {
        StartEasy();
        PickVideo();
        VideoPlayer player = Get<VideoPlayer>("player");
        // Enter pauses both the game and the video, and the timer stays frozen across 10 frames.
        Press(Keys.Enter);
        Assert.True(Get<bool>("Pause"));
        Assert.Equal(MediaState.Paused, player.State);
        float timer = Get<float>("Timer");
        Frames(10);
        Assert.Equal(timer, Get<float>("Timer"));
        Press(Keys.Enter);
        Assert.False(Get<bool>("Pause"));
        Assert.Equal(MediaState.Playing, player.State);
        // B while paused also unpauses.
        Press(Keys.Enter);
        Press(Keys.B);
        Assert.False(Get<bool>("Pause"));

        TypedLines typed = new TypedLines();
        Console.SetIn(typed);
        // Escape opens the guide within two frames and sets Guide_Paused; answering "1" closes it
        // and play carries on.
        Press(Keys.Escape);
        Frames(2);
        Assert.True(Guide.IsVisible);
        Assert.True(Get<bool>("Guide_Paused"));
        typed.Lines.Add("1");
        RunUntil(() => !Guide.IsVisible && !Get<error>("Error").Show);
        Frames(1);
        Assert.False(Get<bool>("Pause"));
        Assert.Equal("Play", State);

        // Answering "2" instead returns to the title and stops the video.
        Press(Keys.Escape);
        typed.Lines.Add("2");
        RunUntil(() => State == "Title");
        Assert.Equal(MediaState.Stopped, player.State);
    }

    [Fact]
    public void AFullGameOverAboveTheTableTakesTheTypedNameAndSavesIt()
    {
        Guide.IsTrialMode = false;
        ToMenu();
        // Item 1 is Medium, which the saved row later confirms.
        Press(Keys.Down);
        Press(Keys.A);
        RunUntil(() => State == "Play");
        PickVideo();
        int points = GuessRight();
        // On medium, points are Timer / 3 × 2, truncated; a Timer of 900 gives 600.
        Assert.Equal((int)(Get<float>("Timer") / 3 * 2), points);
        Press(Keys.A);
        PickVideo();
        GuessWrong();
        GuessWrong();
        GuessWrong();

        // The name is queued before A opens the keyboard and is cut to 15 characters.
        Answer("A NAME LONGER THAN FIFTEEN\n");
        Press(Keys.A);
        // The test waits at most 100 frames for a save to be requested.
        for (int ix = 0; ix < 100 && Get<int>("SaveGameRequested") == 0; ix++) Frames(1);
        Assert.True(Get<int>("SaveGameRequested") > 0);
        RunUntil(() => State == "Highscores");
        score first = Get<highscore>("Highscore").Score[0];
        Assert.Equal(("A NAME LONGER T", points, difficulty.Medium), (first.Name, first.Score, first.Difficulty));
        Assert.Contains("<Name>A NAME LONGER T</Name>", File.ReadAllText(SaveFile));

        // A second game that ends with no points adds no row, so slot 1 stays 0.
        Press(Keys.B);
        RunUntil(() => State == "Title");
        Press(Keys.A);
        RunUntil(() => State == "Play");
        PickVideo();
        GuessWrong();
        GuessWrong();
        GuessWrong();
        Press(Keys.A);
        RunUntil(() => State == "Title");
        Assert.Equal(0, Get<highscore>("Highscore").Score[1].Score);
    }
}
