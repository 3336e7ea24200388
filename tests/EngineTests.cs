/*
 * Checks engine-facing helpers against Unity's static state: fast-forward time scaling, layer
 * numbers and masks, explicit UI navigation, and adding custom steps to the player loop. Each test
 * calls a helper and then reads the global it changes, such as Time.timeScale or the current
 * player loop. That is why these tests cannot run side by side. The player-loop test saves the
 * loop first and restores it in a finally block, so later tests see it unchanged.
 */
using System;
using System.Linq;
using Platypus.Core;
using Torveria.Util;
using UnityEngine;
using UnityEngine.LowLevel;
using UnityEngine.UI;
using Xunit;

public class EngineTests
{
    /// <summary>
    /// Empty marker types: PlayerLoopUtil uses the generic argument as the system's type, which is
    /// how the test finds and removes the inserted steps.
    /// </summary>
    private struct FirstStep { }
    private struct SecondStep { }

    [Fact]
    public void FastForwardStopsOnlyAtItsTarget()
    {
        // Starting fast-forward sets the time scale to 100 and the fixed step to 0.01.
        FastForward.FastForwardTo("boss");
        Assert.True(FastForward.IsFastForwarding);
        Assert.Equal(100f, Time.timeScale);
        Assert.Equal(0.01f, Time.fixedDeltaTime);

        // A stop trigger with a different name is ignored, so fast-forward keeps running.
        FastForward.TriggerStop("checkpoint");
        Assert.True(FastForward.IsFastForwarding);

        // Only the matching name ends fast-forward, and both time values go back to normal speed
        // (1 and 1/60).
        FastForward.TriggerStop("boss");
        Assert.False(FastForward.IsFastForwarding);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f / 60f, Time.fixedDeltaTime);
    }

    [Fact]
    public void FastForwardToNullLeavesTheTimeScale()
    {
        Time.timeScale = 0.5f;
        // A null target does not start fast-forward, and the time scale set just before is left
        // alone.
        FastForward.FastForwardTo(null);

        Assert.False(FastForward.IsFastForwarding);
        Assert.Equal(0.5f, Time.timeScale);
        // Stop runs at the end because Time and the fast-forward state are shared across the whole
        // test run.
        FastForward.Stop();
    }

    [Fact]
    public void LayersComeFromTheProjectSettings()
    {
        Assert.Equal(0, Layers.Default);
        Assert.Equal(4, Layers.Water);
        Assert.Equal(8, Layers.Player);
        Assert.Equal(15, Layers.PlayerShotNoFruit);
        // 0x500 is (1 << 8) | (1 << 10), so this checks that Player is layer 8 and that Enemy must
        // be layer 10.
        Assert.Equal(0x500, Layers.GetMask(Layers.Player, Layers.Enemy));
        Assert.Equal(0, Layers.GetMask());
        Assert.Equal(-1, LayerMask.NameToLayer("NoSuchLayer"));
        // An unknown layer gives -1, and 1 << -1 in C# shifts by 31 (the count is masked to five
        // bits), which yields int.MinValue.
        Assert.Equal(int.MinValue, Layers.GetMask(-1));
    }

    [Fact]
    public void NavigationIsExplicitWithOnlyTheGivenLinks()
    {
        Selectable a = new Selectable();
        Selectable b = new Selectable();

        // The first argument is the target for up (or left) and the second for down (or right);
        // the other direction is left null.
        Navigation upDown = NavHelper.UpDown(a, b);
        Navigation leftRight = NavHelper.LeftRight(a, b);

        Assert.Equal(Navigation.Mode.Explicit, upDown.mode);
        Assert.Same(a, upDown.selectOnUp);
        Assert.Same(b, upDown.selectOnDown);
        Assert.Null(upDown.selectOnLeft);
        Assert.Equal(Navigation.Mode.Explicit, leftRight.mode);
        Assert.Same(a, leftRight.selectOnLeft);
        Assert.Same(b, leftRight.selectOnRight);
        Assert.Null(leftRight.selectOnUp);
    }

    [Fact]
    public void PlayerLoopStepsGoBeforeOrAfterATopLevelStageAndAreRemoved()
    {
        PlayerLoopSystem original = PlayerLoop.GetCurrentPlayerLoop();
        // Lists only the top-level stages of the current loop, read fresh on each call so every
        // change is visible.
        Type[] Stages() => PlayerLoop.GetCurrentPlayerLoop().subSystemList.Select(system => system.type).ToArray();
        try
        {
            bool ran = false;
            // The step must land directly before Update, and its delegate must run the given
            // action.
            PlayerLoopUtil.PrependSystem<FirstStep>(typeof(UnityEngine.PlayerLoop.Update), () => ran = true);
            // The step must land directly after PreLateUpdate.
            PlayerLoopUtil.AppendSystem<SecondStep>(typeof(UnityEngine.PlayerLoop.PreLateUpdate), () => { });
            Type[] stages = Stages();
            Assert.Equal(typeof(UnityEngine.PlayerLoop.Update), stages[Array.IndexOf(stages, typeof(FirstStep)) + 1]);
            Assert.Equal(typeof(UnityEngine.PlayerLoop.PreLateUpdate), stages[Array.IndexOf(stages, typeof(SecondStep)) - 1]);
            // Calls the stored delegate directly, because the test does not wait for a real frame.
            PlayerLoop.GetCurrentPlayerLoop().subSystemList.Single(system => system.type == typeof(FirstStep)).updateDelegate();
            Assert.True(ran);

            // A type that is not a top-level stage leaves the loop unchanged.
            PlayerLoopUtil.PrependSystem<FirstStep>(typeof(string), () => { });
            Assert.Equal(stages, Stages());

            PlayerLoopUtil.RemoveSystem<FirstStep>();
            Assert.DoesNotContain(typeof(FirstStep), Stages());
            // Removing FirstStep leaves SecondStep in place, so the loop has one more stage than
            // the saved original.
            Assert.Equal(original.subSystemList.Length + 1, Stages().Length);
        }
        finally
        {
            // Always restores the saved loop, even if an assertion fails.
            PlayerLoop.SetPlayerLoop(original);
        }
    }
}
