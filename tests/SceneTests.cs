using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Drives the scene that the start builds, a key a frame through its UnityEventString.
public class SceneTests
{
    /// <summary>
    /// With no keys, only Build runs, so the scripts have had Start but no Update.
    /// </summary>
    private static Scene Run(params string[] keys)
    {
        Scene scene = Scene.Build();
        foreach (string key in keys)
            scene.keyEvent.Invoke(key);
        return scene;
    }

    private static GameObject[] Shown(Scene scene, string prefab)
    {
        return scene.Shown().Where(o => o.name == prefab + "(Clone)").ToArray();
    }

    /// <summary>
    /// Only x and y are compared, and the 0.01 tolerance absorbs float rounding.
    /// </summary>
    private static bool At(GameObject shown, float x, float y)
    {
        return Math.Abs(shown.transform.position.x - x) < 0.01f && Math.Abs(shown.transform.position.y - y) < 0.01f;
    }

    [Fact]
    public void DRaisesTheSelectedStepAndTellsChuck()
    {
        Scene scene = Run("d");

        Assert.EndsWith("edit.ck", scene.chuck.runningFile);
        GameObject raised = Assert.Single(Shown(scene, "rainPitch1"));
        Assert.True(At(raised, -295, 150));
        Assert.Equal(3.75f, raised.transform.localScale.x);
        // The 15 pitch-0 rests plus the one raised step make all 16 steps.
        Assert.Equal(15, Shown(scene, "rainPitch0").Length);
        Assert.DoesNotContain(Shown(scene, "rainPitch0"), rest => At(rest, -295, 160));
        Assert.Equal(1, scene.chuck.ints["editPitch"]);
        Assert.Equal(0, scene.chuck.ints["currentWeather"]);
        Assert.Equal(0, scene.chuck.ints["currentEdit"]);
        Assert.Equal(new[] { "editHappened" }, scene.chuck.events);
    }

    /// <summary>
    /// Both keys move the cursor off the edge of the grid, and the expected coordinates sit on the
    /// far side, at the last column or the bottom row.
    /// </summary>
    [Theory]
    [InlineData("left", -145, 160)]
    [InlineData("up", -295, -102.5)]
    public void CursorWrapsRoundTheGrid(string key, float x, float y)
    {
        Scene scene = Run(key);

        // The cursor is found by its x scale of 3; in the edit test the raised selected step shows
        // 3.75.
        GameObject selected = Assert.Single(scene.Shown(), o => o.transform.localScale.x == 3f);
        Assert.Equal("rainPitch0(Clone)", selected.name);
        Assert.True(At(selected, x, y));
    }

    [Fact]
    public void TwoSelectsThunderAtStepZeroAndPitchesStayInRange()
    {
        Scene scene = Run("right", "2");

        GameObject selected = Assert.Single(scene.Shown(), o => o.transform.localScale.x == 3f);
        Assert.Equal("thunderPitch0(Clone)", selected.name);
        Assert.True(At(selected, -75, 160));
        Assert.Equal(1, scene.chuck.ints["currentWeather"]);
        Assert.Equal(0, scene.chuck.ints["currentEdit"]);

        // Lowering from pitch 0 keeps editPitch at 0 and leaves all 16 thunder rests in place.
        scene.keyEvent.Invoke("a");
        Assert.Equal(0, scene.chuck.ints["editPitch"]);
        Assert.Equal(16, Shown(scene, "thunderPitch0").Length);

        // Four raises from pitch 0 stop at 3, and the clone of the raised step sits 10 below the
        // top row.
        scene = Run("2", "d", "d", "d", "d");
        Assert.Equal(3, scene.chuck.ints["editPitch"]);
        Assert.True(At(Assert.Single(Shown(scene, "thunderPitch3")), -75, 150));
    }

    [Fact]
    public void CloudAndFlashFollowThePlayingStep()
    {
        // Rain step 15 at pitch 1, playing a quarter of the way toward step 0, a rest.
        Scene scene = Run("up", "left", "d");
        scene.chuck.ints["currentRainIdx"] = 15;
        scene.chuck.floats["cloudPercent"] = 0.25f;
        scene.keyEvent.Invoke("");

        // The expected cloud sits a quarter of the way from step 15 toward step 0: x = -145 + 0.25
        // * -150 = -182.5 and y = -52.5 + 0.25 * 272.5 = 15.625.
        Assert.Contains(Shown(scene, "cloud"), cloud => At(cloud, -145 + 0.25f * (-295 + 145), -52.5f + 0.25f * (220 + 52.5f)));
        Assert.True(At(Assert.Single(Shown(scene, "flash")), -145, -97.5f));

        // Step 0 is a rest, so no flash shows.
        scene.chuck.ints["currentRainIdx"] = 0;
        scene.keyEvent.Invoke("");
        Assert.Empty(Shown(scene, "flash"));
    }

    [Fact]
    public void PlayViewClosesTheUmbrellaOfThePlayingPitch()
    {
        Scene scene = Run("d", "d", "p");

        Assert.Empty(Shown(scene, "rainPitch0"));
        Assert.True(At(Assert.Single(Shown(scene, "rainPitch2")), -231.25f, -70));
        Assert.True(At(Assert.Single(Shown(scene, "closed")), -231.25f, 30));
        Assert.Equal(10, Shown(scene, "umbrella").Length);

        // A rest closes none, and keys don't edit while playing.
        scene.chuck.ints["currentRainIdx"] = 1;
        scene.keyEvent.Invoke("d");
        scene.keyEvent.Invoke("right");
        Assert.Empty(Shown(scene, "closed"));
        // The count stays at the 2 events from the two "d" edits, because these keys edited
        // nothing while playing.
        Assert.Equal(2, scene.chuck.events.Count);

        // After "e", step 0 is back at the top-left as both raised and selected, at scale 3.75.
        scene.keyEvent.Invoke("e");
        Assert.Empty(Shown(scene, "umbrella"));
        GameObject step0 = Assert.Single(Shown(scene, "rainPitch2"));
        Assert.True(At(step0, -295, 150));
        Assert.Equal(3.75f, step0.transform.localScale.x);
        Assert.Equal(15, Shown(scene, "rainPitch0").Length);
    }

    [Fact]
    public void OrbiterTurnsRoundItsAxisEachFrame()
    {
        Scene scene = Run();
        scene.rotateAround.rotationSpeed = 90 / Time.deltaTime;
        scene.keyEvent.Invoke("");

        Vector3 position = scene.rotateAround.transform.position;
        Assert.Equal(0, position.x, 3);
        Assert.Equal(-4.5f, position.y, 3);
        Assert.Equal(-20, position.z, 3);
    }
}
