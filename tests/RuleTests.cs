/*
 * Checks the refusals and limits behind the jobs, driving a fresh game through the Play helpers
 * and asserting what is not printed or not changed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void Givers_BusyOnesCannotGiveAndFinishedOnesStayHidden()
    {
        // Once Filip's quest is done his marker stays hidden and e on him starts nothing. While
        // Ania's quest is running, Bartek at 30 degrees does not start his.
        Run("look 1500 0", "e", "wait 1.1", "key Q", "wait 1.1");
        Assert.False(Active("Marker Filip"));
        Assert.DoesNotContain("Dialogue: Filip", Run("e"));
        Run("look -1500 0", "e");
        Assert.DoesNotContain("startBartek", Run("look 300 0", "e"));
        Assert.False(Active("Marker Filip"));
        Assert.Equal(1, CrackJam.Instance.QuestsCompleted);
    }

    [Fact]
    public void Jokes_WrongKeyIsIgnored()
    {
        Run("look 300 0", "e");
        var before = Text("Joke");
        Run("type z");
        Assert.Equal(before, Text("Joke"));
    }

    [Fact]
    public void Pistol_NeedsGunToZoomZoomToShootAndAFreeBullet()
    {
        // Zooming without the pistol leaves the view at 60, and with the pistol a click before
        // zooming fires nothing. With every pooled bullet already active, a shot still plays, logs
        // no error and leaves the pool at five.
        Run("rclick", "wait 0.6");
        Assert.Equal(60f, Camera.main.fieldOfView);
        Run("look 600 0", "e", "look -150 0", "e", "wait 1.5");
        Assert.DoesNotContain("pew", Run("click"));
        Run("rclick", "wait 0.6");
        foreach (var bullet in Pool.singleton.pooledItems) bullet.SetActive(true);
        var output = Run("click");
        Assert.Contains("[sound] pew plays once", output);
        Assert.DoesNotContain("Error", output);
        Assert.Equal(5, Pool.singleton.pooledItems.Count);
    }

    [Fact]
    public void Dialog_IdOutOfRangeShowsNothing()
    {
        // Id 2 is out of bounds, so only the bounds message is printed and the bubble stays empty.
        Get<DialogController>("Zenek").ShowDialog(2);
        Assert.Contains("CurrentDIalogId out of bounds!", Run("wait 0.1"));
        Assert.Equal("", Text("Zenek says"));
    }

    [Fact]
    public void Look_PitchStopsStraightUpAndStraightDown()
    {
        var head = Get<Head>("Head").transform;
        // Pitch is clamped: 120 degrees up stops at 270, which is straight up, and 240 degrees
        // down from there stops at 90, straight down.
        Run("look 0 1200");
        Assert.Equal(270, head.eulerAngles.x, 1);
        Run("look 0 -2400");
        Assert.Equal(90, head.eulerAngles.x, 1);
    }

    [Fact]
    public void StealCode_LaptopCountsOnce()
    {
        // Using the same laptop twice leaves the count at 1/3, with two laptops still to go.
        Run("look 1800 0", "e", "look -150 0", "e", "wait 1.5", "e", "wait 1.5");
        Assert.Equal("Steal code from the laptops: 1/3", Text("Instructions"));
        Assert.Equal(2, CrackJam.Instance.LaptopsToStealCodeFrom);
    }

    [Fact]
    public void Yoga_PressesDuringPoseChangeAreIgnored()
    {
        Run("look 2100 0", "e", "key Space 5");
        var yoga = Get<YogaManager>("Yoga");
        Run("wait 1");
        float draining = yoga.yogaProgress;
        // While the pose is changing, presses do not stop the progress from draining and do not
        // advance the pose.
        Run("key Space 3");
        Assert.True(yoga.yogaProgress < draining);
        Assert.Equal(0, yoga.currentPose);
    }

    [Fact]
    public void Timer_StopsAtGoal()
    {
        var timer = Get<Timer>("SleepTimer");
        // With a goal of 299 s, the timer stops at 4:59s and reports reaching the goal only once.
        timer.goal = 299;
        var output = Run("menu SleepTimer TimerResume", "wait 2");
        Assert.Equal("4:59s", Text("SleepTimer"));
        Assert.Contains("Timer reached goal!", output);
        Assert.DoesNotContain("Timer reached goal!", Run("wait 1"));
    }

    [Fact]
    public void LockedPlayer_DoesNotMoveOrKick()
    {
        Run("look 1500 0", "e");
        Assert.DoesNotContain("hard swing", Run("w 0.5", "f"));
        Assert.Equal(0, player.transform.position.magnitude, 2);
    }

    [Fact]
    public void Sound_UnknownNameWarnsAndPlaysNothing()
    {
        SoundManager.Instance.PlaySFXOneShot("nothing");
        var output = Run("wait 0.01");
        Assert.Contains("Warning: SoundManager: no sound named nothing", output);
        Assert.DoesNotContain("[sound]", output);
    }
}
