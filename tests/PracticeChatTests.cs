/*
 * Plays the practice jumps, the mood-dependent chat and the messaging panel with timed engine runs
 * and direct callback calls. The practice test opens the four jump buttons in a fixed order, then
 * fills the progress bar with fourteen taps. The player's choice there sets GameManager.isAngry,
 * which the chat test sets directly to pick the controller that shows. The chat test checks
 * message timing, bells and the push-up moves up to the cinema state. The panel test records when
 * each of its seven bubbles finishes and where the bells fall.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using State = GameManager.GameState;

[Collection("Engine")]
public class PracticeChatTests
{
    [Fact]
    public void PracticeGoesThroughTheJumpsInOrderThenFillsTheBarAndTheChoiceGoesToTheMap()
    {
        Scene.Boot();
        var s = Scene.Make<PracticeScene>("Practice");
        Scene.Make<TransitionMove>("Girl").transform.SetParent(s.startAnimation.transform);
        // The scene's start: an empty bar in its frame, hidden buttons, only the full jump open.
        s.progressBar.transform.SetParent(new GameObject("Bar").transform);
        s.progressBar.fillAmount = 0;
        // The down buttons, their callbacks and the clips go in the order full, left, right, side;
        // the tap buttons and their callbacks use full, right, left, side.
        Button[] down = { s.fullJumpDownBtn, s.leftJumpDownBtn, s.rightJumpDownBtn, s.sideJumpDownBtn };
        UnityAction[] jumps = { s.FullJumpDownBtnCallBack, s.LeftJumpDownBtnCallBack, s.RightJumpDownBtnCallBack, s.SideJumpDownBtnCallBack };
        GAF.Core.GAFMovieClip[] clips = { s.fullJump, s.leftJump, s.rightJump, s.sideJump };
        GameObject[] taps = { s.fullJumpBtn, s.rightJumpBtn, s.leftJumpBtn, s.sideJumpBtn };
        Action[] tapped = { s.FullJumpBtnCallBack, s.RightJumpBtnCallBack, s.LeftJumpBtnCallBack, s.SideJumpBtnCallBack };
        for (int i = 0; i < 4; i++)
        {
            // Each down button gets its callback here; only the full jump starts interactable.
            down[i].onClick.AddListener(jumps[i]);
            down[i].interactable = i == 0;
            down[i].gameObject.SetActive(false);
            taps[i].SetActive(false);
        }
        s.hand.SetActive(false);
        s.levelCompleteBtn.SetActive(false);

        // After 6.6 seconds the start animation has been destroyed and the hand points at the
        // buttons.
        Engine.Run(6.6f);
        Assert.True(s.startAnimation == null);
        Assert.False(s.blackScreen.activeSelf);
        Assert.True(s.hand.activeSelf && down[3].gameObject.activeSelf);

        // The left button is not yet interactable, so this click leaves the bar at 0 and the
        // voice-over as the last one-shot.
        Engine.Click(down[1].gameObject);
        Assert.Equal(0, s.progressBar.fillAmount);
        Assert.Equal(SoundManager.Instance.scene4StartVoiceOver, SoundManager.Instance.oneshot.lastOneShot);
        for (int i = 0; i < 4; i++)
        {
            // Each button takes two clicks. The second runs its jump: it locks the button, shows
            // only that jump's clip and makes the next button interactable.
            Engine.Click(down[i].gameObject);
            Assert.True(down[i].interactable);
            Engine.Click(down[i].gameObject);
            Assert.False(down[i].interactable);
            Assert.True(clips[i].gameObject.activeSelf);
            Assert.Single(clips, c => c.gameObject.activeSelf);
            if (i < 3) Assert.True(down[i + 1].interactable);
        }
        Assert.False(s.hand.activeSelf || down[0].gameObject.activeSelf);

        // A jump button shows every second; the player taps each one.
        Engine.Run(2.5f);
        // The bar grows by 0.075 per tap; 14 × 0.075 = 1.05, which the Image fill holds at 1, and
        // the complete button shows about a second later.
        for (int n = 0; n < 14; n++)
        {
            Assert.Equal(n * 0.075f, s.progressBar.fillAmount, 3);
            Assert.False(s.levelCompleteBtn.activeSelf);
            // Taps whichever jump button is showing; if none were showing, FindIndex would give -1
            // and the index would throw.
            tapped[Array.FindIndex(taps, t => t.activeSelf)]();
            Engine.Run(1);
        }
        Assert.Equal(1, s.progressBar.fillAmount);
        Engine.Run(1.1f);
        Assert.True(s.levelCompleteBtn.activeSelf);
        Assert.DoesNotContain(taps, t => t.activeSelf);

        // Completing hides the bar; the congratulations popup comes within 0.6 seconds.
        s.LevelCompleteBtnCallBack();
        Assert.False(s.progressBar.gameObject.activeInHierarchy);
        Engine.Run(0.6f);
        Assert.Equal(State.CongratulationsPopup, GameManager.Instance.currentState);

        // Choice 2 sets the angry mood, and the map follows between 7.9 and 8.1 seconds later;
        // choice 1 afterwards clears it and plays the not-angry voice-over.
        s.Choice2BtnCallBack();
        Assert.True(GameManager.Instance.isAngry);
        Engine.Run(7.9f);
        Assert.Equal(State.CongratulationsPopup, GameManager.Instance.currentState);
        Engine.Run(0.2f);
        Assert.Equal(State.MapScreen, GameManager.Instance.currentState);
        s.Choice1BtnCallBack();
        Assert.False(GameManager.Instance.isAngry);
        Assert.Equal(SoundManager.Instance.scene4NotAngryVoiceOver, SoundManager.Instance.oneshot.lastOneShot);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ChatOpensTheChatOfTheMoodThenMessagesEveryFiveSecondsThenTheCinema(bool angry)
    {
        Scene.Boot();
        GameManager.Instance.isAngry = angry;
        var chat = Scene.Make<ChatScene>("Chat");
        Scene.Make<TransitionMove>("Girl").transform.SetParent(chat.startAnim.transform);
        foreach (GameObject go in new[] { chat.chattingControllerAngry, chat.chattingControllerNotAngry })
        {
            go.SetActive(false);
            // Each controller's three messages are filled with a disabled move that ends at (0,
            // 100, 0), so a bubble rises only when its move runs.
            var c = go.AddComponent<ChattingController>();
            c.messagesForMovie = new GameObject[3];
            Scene.Fill(c, typeof(TransitionScale));
            foreach (GameObject m in c.messagesForMovie)
            {
                m.SetActive(false);
                var move = m.AddComponent<TransitionMove>(); // the push-up move waits off
                move.enabled = false;
                move.end = new Vector3(0, 100, 0);
            }
            // Message 0 is the girl's, so it rings no bell; message 1 does.
            c.girlMsgNumber = new[] { 0 };
            c.startMapLevel = 2;
        }
        GameObject on = angry ? chat.chattingControllerAngry : chat.chattingControllerNotAngry;
        GameObject[] messages = on.GetComponent<ChattingController>().messagesForMovie;

        // The black screen lifts between 8.9 and 9.1 seconds, and only the controller for the mood
        // shows.
        Engine.Run(8.9f);
        Assert.True(chat.blackScreen.activeSelf);
        Engine.Run(0.2f);
        Assert.False(chat.blackScreen.activeSelf);
        Assert.True(on.activeSelf);
        Assert.Single(new[] { chat.chattingControllerAngry, chat.chattingControllerNotAngry }, g => g.activeSelf);
        Assert.True(messages[0].activeSelf);
        Assert.False(messages[1].activeSelf);
        // The girl's message rings no bell; the boy's does.
        Assert.Equal(SoundManager.Instance.scene5StartVoiceOver, SoundManager.Instance.oneshot.lastOneShot);
        // The next message comes 5 seconds later.
        Engine.Run(5);
        Assert.True(messages[1].activeSelf);
        Assert.Equal(SoundManager.Instance.mobileBell, SoundManager.Instance.oneshot.lastOneShot);
        // A shown bubble rises at the first push-up after it shows and stays up through the next.
        Vector3 up = new Vector3(0, 100, 0);
        Engine.Run(1.1f);
        Assert.Equal(up, messages[0].transform.localPosition);
        Assert.Equal(Vector3.zero, messages[1].transform.localPosition);
        Engine.Run(4);
        Assert.Equal(up, messages[0].transform.localPosition);
        Assert.NotEqual(up, messages[1].transform.localPosition);

        // The last message shows, and the cinema state follows between 3.7 and 3.9 seconds later.
        Engine.Run(3.7f);
        Assert.True(messages[2].activeSelf);
        Assert.NotEqual(State.CinemaScene, GameManager.Instance.currentState);
        Engine.Run(0.2f);
        Assert.Equal(State.CinemaScene, GameManager.Instance.currentState);
    }

    [Fact]
    public void MessagingPanelPopsBubblesOneAfterAnotherWithBellsThenTheCongratulations()
    {
        Scene.Boot();
        GameObject panel = Scene.Prefab("Messages");
        // The panel's tweens are filled in, then its tween-end callbacks wired by hand in the
        // order the scene uses.
        var p = Scene.Fill(panel.AddComponent<MessagingPanel>());
        AudioSource sound = SoundManager.Instance.oneshot;
        // As the scene holds them: the background slides in as it shows, the bubbles wait off,
        // and the tween-end events are wired.
        TransitionScale[] bubbles = { p.msg1Tween, p.msg2Tween, p.msg3Tween, p.msg4Tween, p.msg5Tween, p.msg6Tween, p.msg7Tween };
        UnityAction[] ends = { p.Message1PopCallback, p.Message2PopCallback, p.Message3PopCallback, p.Message4PopCallback, p.Message5PopCallback, p.Message6PopCallback, p.EndScene };
        string log = "";
        var popped = new List<float>();
        p.bgTween.onFinished.AddListener(p.BGTweenEndedCallback);
        for (int i = 0; i < 7; i++)
        {
            int n = i + 1;
            bubbles[i].onFinished.AddListener(ends[i]);
            // Each bubble's end appends its number to the log and records the time.
            bubbles[i].onFinished.AddListener(() => { log += n; popped.Add(Time.time); });
            bubbles[i].enabled = false;
        }
        panel.SetActive(true);

        // Steps until the popup state or 30 seconds of game time. A bell is logged as "b", then
        // another one-shot is played so the same bell is not logged again on later steps.
        float end = Time.time + 30;
        while (GameManager.Instance.currentState != State.CongratulationsPopup && Time.time < end)
        {
            Engine.Step();
            if (sound.lastOneShot == SoundManager.Instance.mobileBell)
            {
                log += "b";
                sound.PlayOneShot(null);
            }
        }

        // Seven bubbles with bells after bubbles 1, 2, 4 and 6 only.
        Assert.Equal("1b2b34b56b7", log);
        // Bubbles finish 2.8 ± 0.05 seconds apart, and the popup comes about 1.5 seconds after the
        // last.
        for (int i = 1; i < 7; i++) Assert.InRange(popped[i] - popped[i - 1], 2.75f, 2.85f);
        Assert.InRange(Time.time - popped[6], 1.45f, 1.55f);
    }
}
