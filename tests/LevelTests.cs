/*
 * Drives a grid puzzle level with simulated frames, key presses and button calls, then checks
 * figure cells, world positions, named children, console lines and active scenes. The constructor
 * redirects console output, sets the scene counter, builds a level and runs half a second of
 * frames before any test code. The helpers all read that shared state. Figures gives ice and fire
 * cells with their validity flags as one string. Count tallies exact console lines, and Children
 * counts named objects under the pan.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's scene and clock are one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    readonly StringWriter _output = new StringWriter();
    readonly Level _level;

    public LevelTests()
    {
        // xUnit creates a new instance for each test, so Count sees only what that test's level
        // printed.
        Console.SetOut(_output);
        // The counter is a private static field, so it is set by reflection. Tests that need
        // another value call SetSceneCounter again before pressing keys.
        SetSceneCounter(1);
        _level = Scenes.Level();
        // Half a second of frames lets the start-up checks pass: figures sit on their cells and
        // the board has turned.
        PlayerLoop.Run(0.5f);
    }

    /// <summary>
    /// The target is null because the field is static. If the field name changes, GetField returns
    /// null and this line throws.
    /// </summary>
    static void SetSceneCounter(int value) => typeof(GameManager).GetField("_sceneCounter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);

    /// <summary>
    /// Splits on single spaces, so "right down" sends two keys in that order. The optional level
    /// targets a second level built later in a test.
    /// </summary>
    void Keys(string keys, Level level = null) => keys.Split(' ').ToList().ForEach((level ?? _level).Key);

    /// <summary>
    /// Ices come first, then fires, each written as cell then flag, for example "(1, 1)True". Order
    /// follows the level's arrays, so index 0 in assertions is the first entry.
    /// </summary>
    string Figures => string.Join(" ", _level.Ices.Select(i => $"{i.IcePosition}{i.IsInputValid}").Concat(_level.Fires.Select(f => $"{f.FirePosition}{f.IsEnemyValid}")));

    /// <summary>
    /// Only whole-line matches count, so "sound Icee" twice means two separate prints.
    /// </summary>
    int Count(string line) => _output.ToString().Split(Environment.NewLine).Count(l => l == line);

    /// <summary>
    /// Only direct children of the pan are counted, matched by exact object name.
    /// </summary>
    int Children(string name) => Enumerable.Range(0, _level.Pan.childCount).Count(i => _level.Pan.GetChild(i).gameObject.name == name);

    [Fact]
    public void LevelStartSnapsFiguresToTheirCellsAndTurnsTheBoard()
    {
        Assert.Equal("(1, 1)True (3, 1)True (0, 4)True (4, 4)True", Figures);
        // Cell (1, 1) shows at (1.5, 3.5) and cell (4, 4) at (4.5, 0.5). So world x is cell x plus
        // 0.5, and world y is 4.5 minus cell y.
        Assert.Equal("(1.5, 3.5, 0)", _level.Ices[0].Ice.transform.position.ToString());
        Assert.Equal("(4.5, 0.5, 0)", _level.Fires[1].Fire.transform.position.ToString());
        Assert.Equal(12, _level.Grid.transform.childCount);
        // A full turn reads as 360 rather than 0, compared to three decimal places.
        Assert.Equal(360, _level.Board.localEulerAngles.z, 3);
    }

    [Fact]
    public void KeysAndButtonsMoveEachIceOneCellLeavingBlackees()
    {
        // Each key is held for a single frame. The half second on the line after the button call
        // lets the moves play out before positions are read.
        PlayerLoop.Run(PlayerLoop.FrameTime, KeyCode.RightArrow);
        PlayerLoop.Run(PlayerLoop.FrameTime, KeyCode.LeftArrow);
        _level.Manager.MobileInput(3);
        PlayerLoop.Run(0.5f);
        Assert.Equal("(2, 1)True (4, 1)True (1, 4)True (4, 3)True", Figures);
        Assert.Equal("(2.5, 3.5, 0)", _level.Ices[0].Ice.transform.position.ToString());
        // The pan's first child sits at (1.5, 3.5), the cell the first ice started on.
        Assert.Equal("(1.5, 3.5, 0)", _level.Pan.GetChild(0).localPosition.ToString());
        Assert.Equal(2, Count("sound Icee"));
        Assert.Equal(2, Count("sound Spikes"));
        // Keys calls the level's Key directly without running frames, and the figures update at
        // once.
        Keys("3 left");
        Assert.Equal("(1, 0)True (3, 0)True (1, 4)True (3, 2)True", Figures);
        Assert.Equal(6, Children("Blackee"));
        // After a move to the left the ice sprite is flipped horizontally.
        Assert.True(_level.Ices[1].Ice.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void FiresChaseTheNearestIceAndDieOnBlackees()
    {
        Keys("up");
        // Each fire steps one cell toward its nearest ice: (0, 4) to (1, 4) and (4, 4) to (3, 4).
        Assert.Equal("(1, 2)True (3, 2)True (1, 4)True (3, 4)True", Figures);
        Keys("right down");
        // Both fires may share cell (2, 3).
        Assert.Equal("(2, 1)True (4, 1)True (2, 3)True (2, 3)True", Figures);
        Keys("down");
        // The first ice left (2, 2) during "right down", so both fires stepping onto it become
        // invalid, with one crush sound and one blood object each.
        Assert.Equal("(2, 0)True (4, 0)True (2, 2)False (2, 2)False", Figures);
        Assert.Equal(2, Count("sound Crush"));
        Assert.Equal(2, Children("Blood"));
        Assert.False(_level.Fires[0].Fire.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void AFireInACornerCellDies()
    {
        Keys("up left");
        // The first fire ends on corner (0, 4) and is invalid, while the second, at (2, 4), stays
        // valid.
        Assert.Equal("(0, 2)True (2, 2)True (0, 4)False (2, 4)True", Figures);
    }

    [Theory]
    [InlineData("up up", "(1, 3)False (3, 3)False (1, 3)True (3, 3)True")]
    [InlineData("down down", "(1, -1)False (3, -1)False (1, 3)True (3, 3)True")]
    [InlineData("right left", "(1, 1)False (3, 1)False (1, 3)True (3, 3)True")]
    public void CaughtLeavingTheGridOrOnABlackeeIsGameOver(string keys, string figures)
    {
        Keys(keys);
        // Each case ends with both ices invalid: caught by a fire, moved off the grid to y = -1,
        // or back onto the cells they left.
        Assert.Equal(figures, Figures);
        Assert.Equal(2, Count("Game over"));
        // The game-over panel appears only after up to half a second of frames, and the level
        // reloads as Production1 within a further second.
        Assert.False(_level.Panels[1].activeSelf);
        PlayerLoop.Run(0.5f);
        Assert.True(_level.Panels[1].activeSelf);
        Assert.Equal(1, Count("scene Production1"));
        PlayerLoop.Run(1);
        Assert.Equal(2, Count("scene Production1"));
    }

    [Theory]
    [InlineData(1, "Production2")]
    [InlineData(5, "Production1")]
    public void KillingEveryFireWinsAndLoadsTheNextLevel(int counter, string next)
    {
        // A counter of 1 leads to Production2 and a counter of 5 leads back to Production1.
        SetSceneCounter(counter);
        Keys("up right down down");
        Assert.Equal(1, Count("Success"));
        Assert.False(_level.Panels[0].activeSelf);
        Keys("down");
        // The extra key leaves every figure where the winning move put it, the same final cells as
        // the chase test.
        Assert.Equal("(2, 0)True (4, 0)True (2, 2)False (2, 2)False", Figures);
        // The win panel and animation follow the key press without frames, but the scene only
        // changes after two seconds.
        Assert.True(_level.Panels[0].activeSelf);
        Assert.True(_level.Indians[0].activeSelf);
        Assert.Contains("Win", _level.Indians[0].GetComponent<Animator>().triggers);
        Assert.Equal("Production1", SceneManager.GetActiveScene().name);
        PlayerLoop.Run(2);
        Assert.Equal(next, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LoadFirstSceneLoadsProduction1AfterASecondAndStartsTheLevelsOver()
    {
        SetSceneCounter(3);
        Keys("first");
        Assert.Equal(1, Count("scene Production1"));
        PlayerLoop.Run(0.5f);
        Assert.Equal(2, Count("scene Production1"));
        var level = Scenes.Level();
        PlayerLoop.Run(0.5f);
        Keys("up right down down", level);
        PlayerLoop.Run(3);
        // Winning the rebuilt level goes to Production2, so loading the first scene also reset the
        // counter from 3.
        Assert.Equal("Production2", SceneManager.GetActiveScene().name);
    }
}
