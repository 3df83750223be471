/*
 * Plays the scene through Play, which gives each test a freshly started game, its startup output
 * in started and the Player. Each test sends text commands through Run and checks the printed
 * lines and the state of objects found by name with Get, Text and Active. By the Play class
 * comment, yaw starts at 0 facing north and every 10 units of look turn one degree clockwise, so
 * look 900 faces east and look -450 turns 45 degrees anticlockwise. Each Run returns only what was
 * printed since the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of shared/jobs.md, played as a player plays it.</summary>
public class JobTests : Play
{
    [Fact]
    public void Start_LocksCursorCountsQuestsLoopsMusicAndFadesCoverOnAnyKey()
    {
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        // Nine quests in all, so one finished quest shows 11% and two show 22%, since 1/9 and 2/9
        // are 11.1% and 22.2%.
        Assert.Equal(9, CrackJam.Instance.QuestsToComplete);
        Assert.Contains("Progress: CrackJam Progress: 0%", started);
        Assert.Contains("[sound] elevator-music starts looping", started);
        var cover = Get<CanvasGroup>("Cover");
        // With no key, the cover stays fully opaque after two seconds. After a key its alpha is
        // between 0.3 and 0.7 at 0.5 s, and the cover is gone by 1.1 s, so the fade ends between
        // those times.
        Run("wait 2");
        Assert.Equal(1f, cover.alpha);
        Run("key Q", "wait 0.5");
        Assert.InRange(cover.alpha, 0.3f, 0.7f);
        Assert.Contains("Cover: (gone)", Run("wait 0.6"));
    }

    [Fact]
    public void Walk_MovesAlongFacingAtSpeedAndStopsOnRelease()
    {
        Run("w 0.2", "wait 0.5");
        // Assert.Equal with a precision of 1 rounds both sides to one decimal, so a z of about
        // 0.95 to 1.05 passes. The extra 0.5 s wait checks that the player stops once the key is
        // released.
        Assert.Equal(1.0, player.transform.position.z, 1);
        Assert.Equal(1.0, Get<Head>("Head").transform.position.z, 1);
        // look 900 turns 90 degrees clockwise to face east, so the same press now adds about 1 to
        // x and leaves z at 1.
        Run("look 900 0", "w 0.2", "wait 0.5");
        Assert.Equal(1.0, player.transform.position.z, 1);
        Assert.Equal(1.0, player.transform.position.x, 1);
    }

    [Fact]
    public void Look_TurnsHeadByMouse()
    {
        // 900 gives 90 degrees of yaw. A mouse y of -300 gives 30 degrees in eulerAngles.x, which
        // in Unity's convention tilts the view down.
        Run("look 900 -300");
        var angles = Get<Head>("Head").transform.eulerAngles;
        Assert.Equal(90, angles.y, 1);
        Assert.Equal(30, angles.x, 1);
    }

    [Fact]
    public void AimAndUse_ShowsNameNearAndUsesFartherButNotDisabled()
    {
        Assert.Contains("Aim: Ania", started);
        // After backing off for 0.1 s, Ania's name is no longer shown, yet e still starts her
        // quest, so use reaches farther than the name label.
        Run("s 0.1", "wait 0.2");
        Assert.Equal("", Text("Aim"));
        Assert.Contains("startAnia", Run("e"));
        // Facing 105 degrees, e must leave the player able to move.
        Run("look 1050 0", "e");
        Assert.True(player.CanMove);
    }

    [Fact]
    public void Kick_SwingsOpensDoorAndTurnsKickColliderOnForOneStep()
    {
        Run("look -900 0");
        Assert.Contains("[sound] hard swing plays once", Run("f"));
        bool seen = false;
        // Sampling every 0.01 s for 0.3 s catches the kick collider, which is on only briefly. It
        // must have been seen on and be off again at the end, and by then the door has swung to a
        // yaw of 90.
        for (int i = 0; i < 30; i++)
        {
            Run("wait 0.01");
            seen |= Active("KickCollider");
        }
        Assert.True(seen);
        Assert.False(Active("KickCollider"));
        Assert.Equal(90, Get<DoorController>("Door").transform.eulerAngles.y, 1);
    }

    [Fact]
    public void Talk_TypesFirstLineOutAndHidesItLater()
    {
        // Turning 120 degrees anticlockwise brings Zenek's talk target into aim.
        Assert.Contains("Aim: Talk", Run("look -1200 0"));
        Run("e", "wait 0.5");
        // The full line has 36 characters. Having 10 to 30 of them after 0.5 s shows the line is
        // typed out gradually, and it is complete by 1.1 s.
        Assert.InRange(Text("Zenek says").Length, 10, 30);
        Run("wait 0.6");
        Assert.Equal("Coffee machine is left of the crate.", Text("Zenek says"));
        // By 6.2 s after e the bubble's alpha is 0. menu then runs the context-menu command
        // ShowDialog-0 on Zenek, and the line appears again within 1.1 s.
        Run("wait 5.1");
        Assert.Equal(0, Get<CanvasGroup>("Bubble").alpha);
        Assert.Contains("Zenek says: Coffee machine", Run("menu Zenek ShowDialog-0", "wait 1.1"));
    }

    [Fact]
    public void Quests_StartHidesOthersAndFinishCountsAndShowsThem()
    {
        // At 150 degrees the player faces Filip. Starting his quest hides Ania's marker and
        // switches Filip's quest image to the question mark.
        var output = Run("look 1500 0", "e");
        var filip = Get<QuestGiver>("Filip");
        Assert.False(Active("Marker Ania"));
        Assert.Equal("question-mark", filip.questImage.sprite.name);
        Assert.Contains("Instructions: Sleep. Press a key to wake up.", output);
        Assert.Contains("Dialogue: Filip: You look tired. Take a nap.", output);
        Assert.Contains("[sound] voice-filip starts looping", output);
        // The voice loop and the dialogue end by 5.1 s, but the quest waits for a key. key Q then
        // shows the morning line and finishes the first of nine quests.
        output = Run("wait 5.1");
        Assert.Contains("[sound] voice-filip stops", output);
        Assert.Contains("Dialogue: (gone)", output);
        output = Run("key Q");
        Assert.Contains("Dialogue: Filip: Good morning!", output);
        Assert.Contains("Progress: CrackJam Progress: 11%", output);
        Assert.True(Active("Marker Ania"));
        Assert.False(filip.questImage.gameObject.activeSelf);
    }

    [Fact]
    public void Extinguisher_PickUpFinishesAndChainedQuestIsDoneByHittingBurningPerson()
    {
        // The first e uses Ania, whom the player faces at the start, and this makes Gasnica
        // active.
        Run("e");
        Assert.True(Active("Gasnica"));
        // Picking it up at 15 degrees takes less than 1.5 s. It puts an Extinguisher in inventory
        // slot 0 and shows Ania's next instruction.
        var output = Run("look 150 0", "e", "wait 1.5");
        Assert.False(Active("Gasnica"));
        Assert.True(Active("ExtinguisherHand"));
        Assert.Equal(ItemType.Extinguisher, InventoryManager.Instance.GetItemByIndex(0).itemType);
        Assert.Contains("Instructions: Click at Olek, he is burning.", output);
        Assert.Contains("[sound] voice-ania starts looping", output);
        // Turning 45 degrees anticlockwise to -30 degrees aims at Olek. One click puts out Fire,
        // and progress reaches 22% because the pickup and this chained quest each count.
        output = Run("look -450 0", "click", "wait 1");
        Assert.False(Active("Fire"));
        Assert.Contains("Progress: CrackJam Progress: 22%", output);
    }

    [Fact]
    public void Jokes_TypedLetterByLetterFreezePlayerUntilTheLast()
    {
        Run("look 300 0", "e");
        Assert.False(player.CanMove);
        for (int i = 0; i < 2; i++)
        {
            // Stripping the tags recovers the plain joke. After its first letter is typed, the
            // typed part is blue, the next letter green and the rest grey. Typing the remaining
            // letters finishes the joke, and the loop does this for two jokes.
            var joke = Regex.Replace(Text("Joke"), "<[^>]+>", "");
            Run("type " + joke[0]);
            Assert.Equal($"<color=blue>{joke[0]}</color><color=green>{joke[1]}</color><color=#808080>{joke.Substring(2)}</color>", Text("Joke"));
            Run("type " + joke.Substring(1));
        }
        // Only after the last letter of the second joke is the player free and the Joke object
        // hidden, with one quest counted.
        Assert.True(player.CanMove);
        Assert.False(Active("Joke"));
        Assert.Equal(1, CrackJam.Instance.QuestsCompleted);
    }

    [Fact]
    public void Lights_ZoomedPistolShootsBulletsAndTenthLampFinishes()
    {
        Run("look 600 0", "e");
        Assert.True(Active("GunCamera"));
        Run("look -150 0", "e", "wait 1.5");
        Assert.True(Active("Pistol"));
        // Zooming narrows the field of view from 60: it is between 35 and 50 after 0.25 s and
        // exactly 30 after 0.55 s.
        Run("rclick", "wait 0.25");
        Assert.InRange(Camera.main.fieldOfView, 35f, 50f);
        // look -900 131 turns back 90 degrees and raises the aim 13.1 degrees, the opposite sign
        // to the downward pitch in Look_TurnsHeadByMouse, to point at Lamp0.
        Run("wait 0.3", "look -900 131");
        Assert.Equal(30f, Camera.main.fieldOfView);
        Assert.Contains("[sound] pew plays once", Run("click"));
        // After a shot exactly one pooled bullet is active, and it spawns more than 0.5 units from
        // the head. Lamp0 is already out after the click, and the bullet is inactive again within
        // 0.3 s.
        var bullet = Pool.singleton.pooledItems.Single(b => b.activeSelf).transform;
        Assert.True(Vector3.Distance(bullet.position, Get<Head>("Head").transform.position) > 0.5f);
        Assert.False(Active("Lamp0"));
        Run("wait 0.3");
        Assert.False(bullet.gameObject.activeSelf);
        // The other nine lamps are 10 degrees apart to the right, and the tenth hit finishes the
        // quest.
        for (int i = 1; i < 10; i++) Run("look 100 0", "click", "wait 0.3");
        Assert.Equal(1, CrackJam.Instance.QuestsCompleted);
    }

    [Fact]
    public void Programming_HeadMovesToDeskAndKeysFillCode()
    {
        // After 2.5 s the head has moved to the desk, at 1.0 along x.
        Run("look 900 0", "e", "wait 2.5");
        Assert.Equal(1.0, Get<Head>("Head").transform.position.x, 1);
        Run("type hell");
        // Length / 32 == 1 means 32 to 63 characters, so four keys already show at least 32 of the
        // line's 35 characters. The fifth key completes the line and the quest.
        Assert.Equal(1, Text("Code").Length / 32);
        Run("type o");
        Assert.Equal("while (!done) { coffee++; code(); }", Text("Code"));
        Assert.Equal(1, CrackJam.Instance.QuestsCompleted);
        // The player stays frozen after the code is done and is free again within 1.1 s.
        Assert.False(player.CanMove);
        Run("wait 1.1");
        Assert.True(player.CanMove);
    }

    [Fact]
    public void Sabotage_ToasterLocksPlayerThenAddsItemFinishesAndDisables()
    {
        Run("look 1200 0", "e");
        // Every interactable named Podepnij toster is collected, so all of them can be checked as
        // enabled before the sabotage and disabled after it.
        var toasters = UnityEngine.Object.FindObjectsByType<AnimationInteractable>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
            .Where(t => t.GetName() == "Podepnij toster").ToList();
        Assert.All(toasters, t => Assert.True(t.enabled));
        // Using the toaster 15 degrees to the left locks the player for less than 1.5 s. It then
        // gives Ashes, finishes the quest and starts the smoke.
        Run("look -150 0", "e");
        Assert.False(player.CanMove);
        Run("wait 1.5");
        Assert.True(player.CanMove);
        Assert.Equal(ItemType.Ashes, InventoryManager.Instance.GetItemByIndex(0).itemType);
        Assert.Equal(1, CrackJam.Instance.QuestsCompleted);
        Assert.All(toasters, t => Assert.False(t.enabled));
        Assert.True(Active("Smoke"));
    }

    [Fact]
    public void Sleep_OverlayAndTimerUntilKeyAfterFirstSecond()
    {
        // The key Q straight after starting Filip's quest is ignored, so after 1 s the overlay is
        // opaque, the timer reads 4:58s and the player is still held.
        Run("look 1500 0", "e", "key Q");
        Run("wait 1");
        Assert.Equal(1f, Get<CanvasGroup>("SleepOverlay").alpha);
        Assert.Equal("4:58s", Text("SleepTimer"));
        Assert.False(player.CanMove);
        // The next key finishes the quest. The overlay is half faded 0.5 s later, and the player
        // can move by 1.1 s. The timer still reads 4:58s, so it stopped when the quest ended.
        Run("key Q", "wait 0.5");
        Assert.Equal(1, CrackJam.Instance.QuestsCompleted);
        Assert.InRange(Get<CanvasGroup>("SleepOverlay").alpha, 0.3f, 0.7f);
        Assert.False(player.CanMove);
        Run("wait 0.6");
        Assert.True(player.CanMove);
        Assert.Equal("4:58s", Text("SleepTimer"));
    }

    [Fact]
    public void StealCode_CountsLaptopsAndThirdFinishes()
    {
        Run("look 1800 0", "e");
        // Each laptop used adds one to the count of three on the instruction line, and the third
        // ends the quest.
        Assert.Equal("Steal code from the laptops: 0/3", Text("Instructions"));
        Run("look -150 0", "e", "wait 1.5");
        Assert.Equal("Steal code from the laptops: 1/3", Text("Instructions"));
        Run("look 300 0", "e", "wait 1.5");
        Assert.Equal("Steal code from the laptops: 2/3", Text("Instructions"));
        Run("look 300 0", "e", "wait 1.5");
        Assert.Equal(1, CrackJam.Instance.QuestsCompleted);
    }

    [Fact]
    public void Yoga_PressesStretchAndSpinPosesThenFinish()
    {
        // At 210 degrees the player faces the yoga spot. Three Space presses raise Stretch0 to a
        // local y of 0.6 to 0.8.
        Run("look 2100 0", "e");
        Assert.True(Active("Pose0"));
        Assert.True(Active("YogaInstruction"));
        Run("key Space 3");
        Assert.InRange(Get<Transform>("Stretch0").localPosition.y, 0.6f, 0.8f);
        // Two more presses and 2.5 s leave pose 0. Two presses on the next pose then put progress
        // between 0.25 and 0.35.
        Run("key Space 2", "wait 2.5");
        Assert.False(Active("Pose0"));
        Run("key Space 2", "wait 1");
        Assert.InRange(Get<YogaManager>("Yoga").yogaProgress, 0.25f, 0.35f);
        Run("key Space 5", "wait 2.5");
        // 25 presses on the spin pose turn Stretch2 more than 90 degrees from the identity
        // rotation. 30 more finish the set, hiding Yoga and its instruction.
        Run("key Space 25");
        Assert.True(Quaternion.Angle(Get<Transform>("Stretch2").rotation, Quaternion.identity) > 90);
        Run("key Space 30", "wait 2");
        Assert.Equal(1, CrackJam.Instance.QuestsCompleted);
        Assert.False(Active("Yoga"));
        Assert.False(Active("YogaInstruction"));
    }

    [Fact]
    public void End_LastQuestShowsEndImageFadesAndQuits()
    {
        // Starting at 8 of 9 makes Filip's quest the last one, so finishing it shows 100%.
        CrackJam.Instance.QuestsCompleted = 8;
        Assert.Contains("Progress: CrackJam Progress: 100%", Run("look 1500 0", "e", "wait 1.1", "key Q"));
        // Timed from the key: the end image is still empty at 4.8 s and shows end-screen by 5.1 s.
        // At 8.6 s the cover is opaque and there has been no quit, and the quit line is printed by
        // 9.2 s.
        Run("wait 4.8");
        Assert.Null(Get<UnityEngine.UI.Image>("EndImage").sprite);
        Assert.Contains("EndImage: [end-screen]", Run("wait 0.3"));
        Assert.DoesNotContain("Application.Quit", Run("wait 3.5"));
        Assert.Equal(1f, Get<CanvasGroup>("Cover").alpha);
        Assert.Contains("Application.Quit: the game ends.", Run("wait 0.6"));
    }

    [Fact]
    public void Timer_ContextMenuResetsStopsResumesAndTurns()
    {
        // The sleep timer waits at 5:00s until it is resumed. One second of running shows 4:58s
        // and stopping freezes it. Counting up after a resume shows 0:00s, and counting down after
        // a reset shows 5:00s again.
        Assert.Equal("5:00s", Text("SleepTimer"));
        Run("menu SleepTimer TimerResume", "wait 1");
        Assert.Equal("4:58s", Text("SleepTimer"));
        Run("menu SleepTimer TimerStop", "wait 1");
        Assert.Equal("4:58s", Text("SleepTimer"));
        Run("menu SleepTimer SetTimingUp", "menu SleepTimer TimerResume");
        Assert.Equal("0:00s", Text("SleepTimer"));
        Run("menu SleepTimer SetTimingDown", "menu SleepTimer TimerReset");
        Assert.Equal("5:00s", Text("SleepTimer"));
    }

    [Fact]
    public void Sound_LoopsStopByNameAndImpactPlaysAtContact()
    {
        // StopSFXLoop is called outside Run, so its stop line shows up in the output of the next
        // Run.
        SoundManager.Instance.StopSFXLoop("elevator-music");
        Assert.Contains("[sound] elevator-music stops", Run("wait 0.01"));
        // Walking 45 degrees to the left bumps into an object. The printed impact point is the
        // contact point, which Physics.Step puts midway between the centres of the two boxes.
        Run("look -450 0");
        Assert.Contains("[sound] collision impact plays once at (-1.17, 0.95, 1.17)", Run("w 0.5"));
    }

    [Fact]
    public void GameStates_RunHandlersRaiseEventsAndDuplicateIsDestroyed()
    {
        // The list records each state change in order, so every GameState value must be raised
        // once and in enum order.
        var states = new List<GameState>();
        GameManager.OnGameStateChanged += states.Add;
        GameManager.Instance.SetCrackGameProgress(0.5f);
        foreach (var state in Enum.GetValues<GameState>()) GameManager.Instance.UpdateGameState(state);
        Assert.Equal(Enum.GetValues<GameState>(), states);
        // Returning to MainMenu shows the cursor and resets progress from 0.5 to 0.
        GameManager.Instance.UpdateGameState(GameState.MainMenu);
        Assert.True(Cursor.visible);
        Assert.Equal(0, GameManager.Instance.GetCrackGameProgress());
        // A second GameManager is gone after one 0.01 s step, and ExitGame sets
        // Application.isQuitting.
        var second = new GameObject("Second").AddComponent<GameManager>();
        Run("wait 0.01");
        Assert.False(second);
        GameManager.Instance.ExitGame();
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void SceneParts_HeadTurnsToPlayerAndQuestFinisherEndsQuest()
    {
        // In one 0.01 s step the NPC head turns between 0.1 and 6.01 degrees. After 0.5 s more it
        // is within 1 degree of facing the player's head.
        var npcHead = Get<RotateTowards>("Zenek head").transform;
        var before = npcHead.rotation;
        Run("w 0.01");
        Assert.InRange(Quaternion.Angle(before, npcHead.rotation), 0.1f, 6.01f);
        Run("wait 0.5");
        var toPlayer = Quaternion.LookRotation(Get<Head>("Head").transform.position - npcHead.position);
        Assert.True(Quaternion.Angle(npcHead.rotation, toPlayer) < 1);
        // Using Ania, then the target 60 degrees to the left, plays the coffee sound within 1.5 s
        // and counts one quest.
        Run("e", "look -600 0", "e");
        Assert.Contains("[sound] coffee plays once", Run("wait 1.5"));
        Assert.Equal(1, CrackJam.Instance.QuestsCompleted);
    }
}
