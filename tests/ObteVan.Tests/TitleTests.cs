/*
 * Exercises the title screen, the main menu, the high-score table, the save file and the catalog,
 * reading and setting private fields by name. WriteSave serializes a Game1.SaveGameData to
 * SaveFile before the game loads it, so a test can start from a known table. Table reads the
 * highscore object again on every access.
 */
extern alias game;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using game::Microsoft.Xna.Framework.GamerServices;
using game::ObteVan;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

public class TitleTests : GameTest
{
    private void WriteSave(params (string Name, int Score, difficulty Difficulty)[] rows)
    {
        Game1.SaveGameData data = new Game1.SaveGameData();
        // Rows past the end of the array are dropped, and unused slots get empty scores; two rows
        // fill slots 0 and 1.
        for (int ix = 0; ix < data.Scores.Length; ix++)
            data.Scores[ix] = ix < rows.Length ? new score { Name = rows[ix].Name, Score = rows[ix].Score, Difficulty = rows[ix].Difficulty } : new score();
        Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
        using (Stream file = File.Create(SaveFile)) new XmlSerializer(typeof(Game1.SaveGameData)).Serialize(file, data);
    }

    private highscore Table => Get<highscore>("Highscore");

    [Fact]
    public void FirstStartWritesTheDefaultTableThenBackLeavesTheMenuAndExits()
    {
        ToTitle();
        Press(Keys.Enter);
        // With no save present, Enter requests one. The test waits for the request to rise and
        // then fall back to 0 before it reads the file.
        RunUntil(() => Get<int>("SaveGameRequested") > 0);
        RunUntil(() => Get<int>("SaveGameRequested") == 0);
        Game1.SaveGameData saved = (Game1.SaveGameData)new XmlSerializer(typeof(Game1.SaveGameData)).Deserialize(File.OpenRead(SaveFile));
        Assert.All(saved.Scores, row => Assert.Equal(0, row.Score));
        Assert.False(Get<bool>("Press_Start"));

        // Escape from the menu returns to Press Start, and a second Escape one frame later quits.
        Press(Keys.Escape);
        RunUntil(() => State == "Title");
        Assert.True(Get<bool>("Press_Start"));
        Assert.False(Exited);
        Frames(1);
        Press(Keys.Escape);
        Assert.True(Exited);
    }

    [Fact]
    public void ASavedTableIsLoadedAndShownInOrder()
    {
        WriteSave(("ALICE", 437, difficulty.Hard), ("A NAME FAR TOO WIDE FOR THE NAME COLUMN", 120, difficulty.Easy));
        ToMenu();
        // An existing save is loaded without a new save being requested.
        Assert.Equal(0, Get<int>("SaveGameRequested"));
        Assert.Equal("ALICE", Table.Score[0].Name);

        // Three Downs reach item 3, the high-score table.
        Press(Keys.Down);
        Press(Keys.Down);
        Press(Keys.Down);
        Press(Keys.A);
        RunUntil(() => State == "Highscores");
        // Scores are shown as five zero-padded digits, and empty rows show 00000.
        Assert.Equal(new[] { "00437", "00120", "00000" }, Table.Display[..3]);
        // A name that fits is drawn at 0.75; a name too wide is scaled down into 0.1 to 0.74.
        Assert.Equal(0.75f, Table.Scale[0]);
        Assert.InRange(Table.Scale[1], 0.1f, 0.74f);
        Assert.Equal(10, Table.Display.Length);

        Press(Keys.B);
        RunUntil(() => State == "Title");
        // Backing out of the table lands on the menu, not on Press Start.
        Assert.False(Get<bool>("Press_Start"));
    }

    [Fact]
    public void TheProfileCheckRefusesAGuestAndOpensSignInForNoProfile()
    {
        // A guest profile is refused with an error, and no data is loaded.
        Gamer.SignedInGamers[PlayerIndex.One].IsGuest = true;
        ToTitle();
        Press(Keys.Enter);
        RunUntil(() => State == "Title" && !Get<error>("Error").Show);
        Assert.Equal("Guest Profile", Get<error>("Error").Title);
        Assert.True(Get<bool>("Press_Start"));
        Assert.False(Get<bool>("DataLoaded"));

        // With no profile, sign-in opens and leaves a non-guest gamer in the slot.
        Gamer.SignedInGamers[PlayerIndex.One] = null;
        Press(Keys.Enter);
        RunUntil(() => State == "Title");
        Assert.True(Get<bool>("Press_Start"));
        Assert.False(Gamer.SignedInGamers[PlayerIndex.One].IsGuest);
    }

    [Fact]
    public void ASaveThatDoesNotParseIsReportedCorrupt()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
        // A save that cannot be parsed gives a "Save Corrupt" error and a return to Press Start.
        File.WriteAllText(SaveFile, "not xml");
        ToTitle();
        Press(Keys.Enter);
        RunUntil(() => Get<error>("Error").Title != null && !Get<error>("Error").Show);
        Assert.Equal("Save Corrupt", Get<error>("Error").Title);
        Assert.True(Get<bool>("Press_Start"));
    }

    [Fact]
    public void TheMenuWrapsAndMusicTogglesItsCategory()
    {
        ToMenu();
        // Up from item 0 wraps to 6, and Down wraps back.
        Press(Keys.Up);
        Assert.Equal(6, Get<int>("Menu_Selection"));
        Press(Keys.Down);
        Assert.Equal(0, Get<int>("Menu_Selection"));

        // The category's private _volume array is read by reflection to check the music volume.
        float[] volume = (float[])typeof(AudioCategory).GetField("_volume", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Get<AudioCategory>("Volume"));
        for (int ix = 0; ix < 4; ix++) Press(Keys.Down);
        Press(Keys.A);
        Assert.False(Get<bool>("Music_Is_On"));
        Assert.Equal(0f, volume[0]);
        Press(Keys.A);
        Assert.True(Get<bool>("Music_Is_On"));
        Assert.Equal(1f, volume[0]);
    }

    [Fact]
    public void TheCatalogSlidesWithWrapAndZooms()
    {
        ToMenu();
        // Item 5 is set directly; the catalog opens at image 27.
        Set("Menu_Selection", 5);
        Press(Keys.A);
        RunUntil(() => State == "SDG");
        sdg catalog = Get<sdg>("SDG");
        Assert.Equal(27, catalog.Image);

        // From image 53, Right wraps to 0 and Left wraps back to 53.
        catalog.Image = 53;
        Press(Keys.Right);
        RunUntil(() => catalog.Move_Duration == 0);
        Assert.Equal(0, catalog.Image);
        Press(Keys.Left);
        RunUntil(() => catalog.Move_Duration == 0);
        Assert.Equal(53, catalog.Image);

        // A zooms fully in, B starts zooming out at once, and Escape leaves the catalog for the
        // title.
        Press(Keys.A);
        RunUntil(() => catalog.Zoom_Timer == catalog.Zoom_Timer_Max);
        Press(Keys.B);
        Assert.False(catalog.Is_Zoomed);
        RunUntil(() => catalog.Zoom_Timer == 0);
        Assert.Equal("SDG", State);
        Press(Keys.Escape);
        RunUntil(() => State == "Title");
    }
}
