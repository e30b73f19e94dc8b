/*
 * Drives the game end to end through the play program's Room and Keyboard. Each test gets a
 * freshly built room from its field initializer and types lines that Keyboard turns into one key
 * or mouse move per frame. It steps Application.RunFrame at a fixed 1/32 s so that timed effects
 * land on exact frame counts. Assertions read what a player would see through Room.Seen, or the
 * transforms, colliders and renderers that commands move or turn off. Helpers chain into longer
 * routes, from facing the door to standing inside facing the TV, the cabinet or the paper.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the stand-in's objects and frames are static: one room at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the room as play/ builds it and plays it at a fixed frame step, typing as a player does.
public class PlayTests
{
    /// <summary>
    /// A power of two, so repeated addition stays exact: Play's default 0.1 s runs frames at 0,
    /// 1/32, 2/32 and 3/32, four in all, and 2 s runs exactly 64.
    /// </summary>
    const float Step = 1f / 32;
    /// <summary>
    /// xUnit makes a new instance for every test, so this rebuilds the scene before each one,
    /// clearing objects, coroutines, time, input and Keyboard's queue; a test that calls Room.Build
    /// again leaves this field on the first player.
    /// </summary>
    readonly Player player = Room.Build();

    // types a line, then plays on for that many seconds
    static void Play(string line, float seconds = 0.1f)
    {
        // Type queues one entry per character or {…} key, plus Return unless the line ends with a
        // {…} key, so the loop below runs one frame each: "MOVE" takes five frames, "{MOUSE 0 -6}"
        // one, and Play("") presses Return alone.
        Keyboard.Type(line);
        while (!Keyboard.Idle)
        {
            Frame();
        }
        for (float time = 0; time < seconds; time += Step)
        {
            Frame();
        }
    }

    static void Frame()
    {
        // Keyboard must set this frame's input before RunFrame, since RunFrame types
        // Input.inputString into the selected field and the scripts' Update reads the keys held.
        Keyboard.NextFrame();
        Application.RunFrame(Step);
    }

    /// <summary>
    /// First throws when no graphic has that name, so a misspelt name fails the test instead of
    /// reading as hidden.
    /// </summary>
    static string Seen(string name) => Room.Seen(UnityEngine.Object.FindObjectsOfType<Graphic>().First(graphic => graphic.name == name));
    static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().First(component => component.name == name);
    /// <summary>
    /// The room builds one input field, playerInput, so the first one found is the line being
    /// typed.
    /// </summary>
    static string Typed => UnityEngine.Object.FindObjectsOfType<InputField>()[0].text;

    // from facing the door to facing it again with the key
    static void TakeKey()
    {
        Play("{MOUSE 0 -6}");
        // MOVE gets 2 s so that the mat has finished sliding off the key before TAKE acts on what
        // is in view.
        Play("MOVE", 2);
        Play("TAKE");
        Play("{MOUSE 0 6}");
    }

    // ends facing the TV
    static void Inside()
    {
        // With -18 mouse units giving a quarter turn, 36 is a half turn, from facing +z to facing
        // the house at negative z.
        Play("{MOUSE 36 0}");
        TakeKey();
        // After 2.5 s the hallway, not the door, is in view, so ENTER moves the player to the
        // hallway's spot at z -30, facing the TV at z -35.
        Play("USE KEY", 2.5f);
        Play("ENTER");
    }

    // ends facing the secret vault
    static void AtVault()
    {
        Inside();
        // +18 turns the view from -z to -x, toward the cabinet at x -5.
        Play("{MOUSE 18 0}");
        Play("OPEN");
    }

    static void CarryingPaper()
    {
        Inside();
        // -18 turns the view from -z to +x, toward the paper at x 5; the last +18 turns back to
        // the TV.
        Play("{MOUSE -18 0}");
        Play("TAKE");
        Play("{MOUSE 18 0}");
    }

    [Fact]
    public void StartScreenClosesOnSpaceAndFadesOutAfter15Seconds()
    {
        Assert.Equal("Press Space to start.", Seen("StartScreenText"));
        Play(" ");
        Assert.Equal("", Seen("StartScreen"));
        // Rebuilding resets Time.time to 0, so the 15 s fade is timed on a start screen that Space
        // never closed.
        Room.Build();
        // {MOUSE 0 0} moves nothing; it is a line that adds no Return, so time passes without a
        // command being submitted.
        Play("{MOUSE 0 0}", 14.5f);
        Assert.Equal("(shown)", Seen("StartScreen"));
        Play("{MOUSE 0 0}", 1.5f);
        Assert.Equal("", Seen("StartScreen"));
        Assert.Equal("", Seen("StartScreenText"));
    }

    [Fact]
    public void MouseTurnsTheViewAndHoldsThePitchBetweenMinus70And80()
    {
        Play("{MOUSE -18 0}");
        // A quarter turn: forward swings from +z to -x.
        Assert.Equal(-1, Find<Camera>("camera").transform.forward.x, 3);
        // Pitch is clamped: 100 units down stops with forward.y at -sin 80°, and 100 back up from
        // there passes level and stops at +sin 70°.
        Play("{MOUSE 0 -100}");
        Assert.Equal(-MathF.Sin(80 * MathF.PI / 180), Find<Camera>("camera").transform.forward.y, 3);
        Play("{MOUSE 0 100}");
        Assert.Equal(MathF.Sin(70 * MathF.PI / 180), Find<Camera>("camera").transform.forward.y, 3);
    }

    [Fact]
    public void ThingInViewIsHighlighted()
    {
        Play("{MOUSE 36 0}");
        Assert.Equal("FRONT DOOR", Seen("highlighted"));
    }

    [Fact]
    public void HelpListsTheCommandsAndALineWithoutOneIsInvalid()
    {
        Play("HELP");
        Assert.StartsWith("Commands: Inspect, Taste, Activate, Take, Strike, Enter,", Seen("output"));
        Play("XYZZY");
        Assert.Equal("Your text is invalid.", Seen("output"));
    }

    [Fact]
    public void PredictorCompletesCommandWordsThenCarriedNames()
    {
        Play("INS{TAB}");
        Assert.Equal("INSPECT", Seen("autosuggest"));
        Assert.Equal("INSPECT", Typed);
        Play("");
        CarryingPaper();
        Play("USE PA{TAB}");
        Assert.Equal("USE PAPER", Typed);
    }

    [Fact]
    public void UpBringsBackTheLastCommand()
    {
        Play("DANCE");
        Play("{UP}");
        Assert.Equal("DANCE", Typed);
    }

    [Fact]
    public void EscapeHeldThreeSecondsQuits()
    {
        // After the {ESC} frame, Keyboard holds Escape on every idle frame, so it stays down for
        // the whole 3.5 s.
        Play("{ESC}", 3.5f);
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void InspectTheThingInViewOrACarriedItem()
    {
        Play("{MOUSE 36 0}");
        TakeKey();
        // TakeKey's MOVE slid the mat to positive z, so a half turn with a slight downward look
        // puts it back in view.
        Play("{MOUSE 36 -3}");
        Play("EXAMINE");
        Assert.Equal("This was the mat where you found a key underneath.", Seen("output"));
        Play("INSPECT KEY");
        Assert.Equal("This thing should have a description.", Seen("output"));
    }

    [Fact]
    public void CommandsOnAThingSayWhenNothingHasBeenInView()
    {
        // In a fresh room the player faces +z, and every thing stands at negative z, so no command
        // has a thing to act on.
        foreach (string command in new[] { "INSPECT", "ACTIVATE", "ENTER", "STRIKE", "TASTE" })
        {
            Play(command);
            Assert.Equal("You need something to actually " + command.ToLower() + "!", Seen("output"));
        }
        Play("TAKE");
        Assert.Equal("You cannot take this. Please don't. It's so dumb.", Seen("output"));
    }

    [Fact]
    public void UsingACarriedItemAloneActivatesItOnTheThingInView()
    {
        Play("{MOUSE 36 0}");
        TakeKey();
        Play("USE KEY", 2.5f);
        Assert.Equal("HALLWAY", Seen("highlighted"));
    }

    [Fact]
    public void TakeCarriesAnItemOnceAndRefusesTheRest()
    {
        Play("{MOUSE 36 0}");
        Play("{MOUSE 0 -6}");
        Play("MOVE", 2);
        Play("TAKE");
        Assert.Equal("KEY\n", Seen("inventory_names"));
        Assert.False(Find<Renderer>("KEY").enabled);
        Play("TAKE KEY");
        Assert.StartsWith("You already have this!", Seen("output"));
        Play("{MOUSE 0 6}");
        Play("TAKE");
        Assert.Equal("You cannot take this. Please don't. It's so dumb.", Seen("output"));
        Assert.Equal("KEY\n", Seen("inventory_names"));
    }

    [Fact]
    public void EnterMovesIntoALocationAndRefusesTheRest()
    {
        Inside();
        // ENTER moved the player to the hallway's playerSpot, built at z -30.
        Assert.Equal(-30, player.transform.position.z);
        Assert.Equal("TV", Seen("highlighted"));
        Play("GO IN");
        Assert.Equal("Please don't enter the TV", Seen("output"));
    }

    [Fact]
    public void StrikeTasteAndDance()
    {
        Play("{MOUSE 36 0}");
        TakeKey();
        Play("STRIKE");
        Assert.Equal("With your disgusing tendril fist, you violently thud against the FRONT DOOR.", Seen("output"));
        Play("HIT DOOR WITH KEY");
        Assert.Equal("Wow! You use the force of KEY against the FRONT DOOR.", Seen("output"));
        Play("DANCE");
        Assert.StartsWith("You feel the rhythm", Seen("output"));
        Play("TASTE KEY");
        Assert.Equal("It tastes bland because you never gave this a taste", Seen("output"));
    }

    [Fact]
    public void FrontDoorOpensWithTheKeyOnly()
    {
        Play("{MOUSE 36 0}");
        // Without the key, 3 s of OPEN leaves the door where it was, still in view.
        Play("OPEN DOOR", 3);
        Assert.Equal("FRONT DOOR", Seen("highlighted"));
        TakeKey();
        Play("OPEN DOOR WITH KEY", 2.5f);
        Assert.Equal("HALLWAY", Seen("highlighted"));
    }

    [Fact]
    public void WelcomeMatSlidesAwayFromTheKeyAndItsTextsChange()
    {
        // from here quarter steps don't add up to exactly 10 more
        Find<Transform>("WELCOME MAT").position = new Vector3(0, 0, -1.999f);
        Play("{MOUSE 36 0}");
        Play("{MOUSE 0 -6}");
        Assert.Equal("WELCOME MAT", Seen("highlighted"));
        Play("MOVE", 2);
        Assert.Equal("KEY", Seen("highlighted"));
        Assert.InRange(Find<Transform>("WELCOME MAT").position.z, 8, 8.5f);
        // The mat now lies at z 8 or more, behind the player, so a half turn with a slight
        // downward look finds it again.
        Play("{MOUSE 36 3}");
        Play("MOVE");
        Assert.Equal("You don't need to shift the mat anymore, since you found what you need.", Seen("output"));
    }

    [Fact]
    public void DrawerSlidesOpenAndItsTextsChange()
    {
        Inside();
        Play("{MOUSE 0 -4}");
        Play("OPEN", 1);
        Assert.InRange(Find<Transform>("moveable_Drawer").position.x, 2.5f, 2.6f);
        Play("OPEN");
        Assert.Equal("The drawer is empty, having nothing but disappoinment.", Seen("output"));
    }

    [Fact]
    public void TvShowsTheSecretChannelOn97()
    {
        Inside();
        Play("TURN TV TO 97");
        Assert.Equal("(shown)", Seen("channel"));
    }

    [Fact]
    public void PaperUnwrinklesWhenUsed()
    {
        Inside();
        Play("{MOUSE -18 0}");
        Play("USE");
        Assert.Equal("(shown)", Seen("unwrinkledPaper"));
        Assert.False(Find<Renderer>("PAPER").enabled);
    }

    [Fact]
    public void CabinetOpensOnTheSecretVaultWhichOpensOn1372()
    {
        AtVault();
        Assert.Equal("SECRET VAULT", Seen("highlighted"));
        Play("OPEN 1372");
        Assert.Equal("GUN", Seen("highlighted"));
        Assert.False(Find<Collider>("SECRET VAULT").enabled);
    }

    [Fact]
    public void InspectingTakingOrTastingTheGunFadesTheEndScreenIn()
    {
        foreach (string command in new[] { "INSPECT", "TAKE", "TASTE" })
        {
            // Each command starts from its own room, where the end screen is still clear, as the
            // next assertion checks.
            Room.Build();
            AtVault();
            Play("OPEN 1372");
            Assert.Equal("", Seen("endScreen"));
            Play(command, 1.5f);
            Assert.Equal("You found the gun.", Seen("endScreenText"));
        }
    }

    [Fact]
    public void FirstCommandWordInTheLibraryWinsAndOnlyWholeWordsCount()
    {
        Inside();
        Play("{MOUSE 18 0}");
        Play("TAKE A LOOK");
        Assert.Equal("This thing should have a description.", Seen("output"));
        Play("TASTE CABINET");
        Assert.Equal("It tastes bland because you never gave this a taste", Seen("output"));
    }

    [Fact]
    public void WithACarriedItemUsesItOnTheThingInViewWhereNamingItAloneUsesTheItem()
    {
        CarryingPaper();
        Play("USE PAPER");
        Assert.Equal("", Seen("channel"));
        Play("TURN TV USING PAPER");
        Assert.Equal("(shown)", Seen("channel"));
    }

    [Fact]
    public void VaultStaysLockedOnAnotherCode()
    {
        AtVault();
        Play("OPEN 1234", 1);
        Assert.StartsWith("As you shake the lock", Seen("output"));
        Assert.Equal("SECRET VAULT", Seen("highlighted"));
    }

    [Fact]
    public void TvWithNeither97NorThePaperOnlyFlashes()
    {
        Inside();
        Play("TURN TV");
        Assert.StartsWith("The TV flashes color", Seen("output"));
        Assert.Equal("", Seen("channel"));
    }

    [Fact]
    public void CarriedPaperDoesNotUnwrinkle()
    {
        CarryingPaper();
        Play("INSPECT PAPER");
        Assert.Equal("", Seen("unwrinkledPaper"));
    }

    [Fact]
    public void EscapeReleasedSoonerPlaysOn()
    {
        // Escape is down for 2 s only: typing DANCE first gives a frame with Escape released
        // before the D, so the 3 s hold never completes.
        Play("{ESC}", 2);
        Play("DANCE", 3);
        Assert.True(Application.isPlaying);
    }
}
