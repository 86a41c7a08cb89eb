/*
 * Checks each job through the scenes that Program's Scene class builds: the joystick in every
 * saved mode and under arrow keys, the alpha tap filter, the A* monster chasing around the wall or
 * walled off, the path Find returns, the spheres drawn along that path, and the tile pictures
 * given to blocks. Each test rebuilds its scene, but Input, PlayerPrefs, Gizmos and the singleton
 * instances carry over from test to test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The Unity stand-in's statics are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    // Pressed at (300, 150), 100 right of the base at (200, 150), then dragged to (380, 150).
    [Theory]
    [InlineData(JoytickMode.Static, 200, 200, 260)]
    [InlineData(JoytickMode.Dynamic1, 240, 320, 380)]
    [InlineData(JoytickMode.Dynamic2, 300, 300, 360)]
    [InlineData(JoytickMode.Dynamic3, 300, 320, 380)]
    public void JoystickFollowsTheTouchInItsSavedMode(JoytickMode mode, float pressedBaseX, float baseX, float thumbX)
    {
        // The mode is saved before the scene is built, so the control must read it when it starts,
        // as the next assertion checks.
        PlayerPrefs.SetInt("Joytick", (int)mode);
        var control = Scene.Joystick();
        Assert.Equal(mode, control.JoytickMode);
        Scene.Touch(control, new Vector2(300, 150), control.OnPointerDown);
        Assert.Equal(pressedBaseX, control.Joytick.anchoredPosition.x, 1);
        // Sixty frames is one second at the 1/60 deltaTime that Scene sets.
        for (int frame = 0; frame < 60; frame++)
        {
            Scene.Touch(control, new Vector2(380, 150), control.OnDrag);
        }
        Assert.Equal(baseX, control.Joytick.anchoredPosition.x, 1);
        // In every row thumbX is baseX plus 60, the Radius, so the thumb is expected to end on the
        // rim toward the finger.
        Assert.Equal(thumbX, control.Thumb.anchoredPosition.x, 1);
        Assert.Equal(1, control.Delta.magnitude, 3);
    }

    [Fact]
    public void JoystickTakesOneArrowAndFiresItsEvents()
    {
        var control = Scene.Joystick();
        var events = new List<string>();
        control.OnStartMove.AddListener(() => events.Add("start"));
        control.OnMove.AddListener(() => events.Add("move"));
        control.OnEndMove.AddListener(() => events.Add("end"));
        // Two arrows are held at once; the expected Delta is straight down, so only Down is taken.
        Input.keys.UnionWith(new[] { KeyCode.LeftArrow, KeyCode.DownArrow });
        Scene.Frame(control.gameObject);
        Assert.Equal(Vector2.down, control.Delta);
        // The base's (200, 150) plus 60 downwards gives (200, 90).
        Assert.Equal(new Vector2(200, 90), control.Thumb.anchoredPosition);
        Input.keys.Clear();
        Scene.Frame(control.gameObject);
        Scene.Touch(control, new Vector2(300, 150), control.OnPointerDown);
        Scene.Touch(control, new Vector2(300, 150), control.OnPointerUp);
        // Expected order: the arrow frame gives move, the keyless frame end, the press start and
        // move, and the release end twice.
        Assert.Equal(new[] { "move", "end", "start", "move", "end", "end" }, events);
    }

    [Fact]
    public void TapFilterLetsThroughOnlyOpaquePixels()
    {
        var filter = Scene.TapFilter();
        // The image spans x 350 to 450 around 400; x 375 falls in the left, opaque half and x 425
        // in the right, clear half, since the texture's columns 0 and 1 are the only ones set.
        Assert.True(filter.IsRaycastLocationValid(new Vector2(375, 300), null));
        Assert.False(filter.IsRaycastLocationValid(new Vector2(425, 300), null));
    }

    [Fact]
    public void MonsterCatchesThePlayerAroundTheWall()
    {
        var monster = Scene.Chase();
        // The frame limit makes a monster that never arrives fail the assertion instead of looping
        // forever.
        for (int frame = 0; frame < 250 && !Scene.Caught(monster); frame++)
        {
            Scene.Frame(monster.gameObject);
        }
        Assert.True(Scene.Caught(monster));
        Assert.Equal((1, 5), (monster.Row, monster.Coll));
    }

    [Fact]
    public void FindGivesAShortestPathFromGoalBackToStart()
    {
        Scene.Chase();
        var nodes = MapController.Instance.Nodes;
        // Around the wall in column 3: down two to row 3, right four, up two, which is 8 steps and
        // 9 nodes.
        var path = AStarPathFinding.Find(nodes[1, 1], nodes[1, 5], null);
        Assert.Equal(9, path.Count);
        // Find lists the path from goal back to start, so the goal comes first.
        Assert.Same(nodes[1, 5], path[0]);
        Assert.Same(nodes[1, 1], path[8]);
        // Each neighbouring pair must be one row or one column apart, never diagonal.
        Assert.All(path.Zip(path.Skip(1)), step => Assert.Equal(1, Math.Abs(step.First.Row - step.Second.Row) + Math.Abs(step.First.Coll - step.Second.Coll)));
    }

    [Fact]
    public void WithThePlayerWalledOffTheMonsterWalksOnItsOwn()
    {
        // Row 1 has ground in columns 1 to 3 and 5, split by the wall in column 4, so the player's
        // cell can't be reached.
        var monster = Scene.Chase(new[] { "#######", "#...#.#", "#######" });
        var nodes = MapController.Instance.Nodes;
        Assert.Empty(AStarPathFinding.Find(nodes[1, 1], nodes[1, 5], null));
        // It walks to the dead end at (1, 3), searches in vain there and turns back.
        for (int frame = 0; frame < 70; frame++)
        {
            Scene.Frame(monster.gameObject);
        }
        // An unreachable player leaves Paths empty rather than holding an old path.
        Assert.Empty(monster.Paths);
        Assert.InRange(monster.transform.position.x, 2.5f, 2.9f);
    }

    [Fact]
    public void GizmosDrawOneSpherePerPathCellInTheMonstersColour()
    {
        var monster = Scene.Chase();
        // Called directly to fill Paths without stepping frames.
        monster.FindPlayer();
        Gizmos.drawn.Clear();
        monster.gameObject.SendMessage("OnDrawGizmos");
        // One sphere per path cell, in Paths order, each raised 0.25 above its block.
        Assert.Equal(monster.Paths.Select(block => block.transform.position + new Vector3(0, 0.25f)), Gizmos.drawn.Select(sphere => sphere.center));
        Assert.All(Gizmos.drawn, sphere => Assert.Equal(monster.myColor, sphere.color));
    }

    [Fact]
    public void BlocksGetThePictureOfTheirTile()
    {
        Scene.Chase();
        var tiles = MapController.Instance.Tiles;
        // Chase adds Ground first and Wall second, so the corner (0, 0), a '#', takes tiles[1] and
        // (1, 1), a '.', takes tiles[0].
        Assert.Same(tiles[1].Img, MapController.Instance.GetBlockByRowColl(0, 0).GetComponent<SpriteRenderer>().sprite);
        Assert.Same(tiles[0].Img, MapController.Instance.GetBlockByRowColl(1, 1).GetComponent<SpriteRenderer>().sprite);
    }
}
