/*
 * Plays the mobile activity in one test: the locked phone and its blinking-key rounds, then the
 * home and message panels, the text-matching drag game, and the gift popup, waiting clip and map.
 * Each stage is entered by calling the scene's callbacks or by engine drags, with timed runs
 * between them. A dress-up scene is made as well, because the test checks its panels as the phone
 * opens and closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class MobileActivityTests
{
    [Fact]
    public void PhoneUnlocksWithFourKeysThenTextsMatchThenGiftWaitingClipAndMap()
    {
        Scene.Boot();
        var dress = Scene.Make<DressUpForparty>("DressUp");
        var m = Scene.Make<MobileActivityScene>("Mobile", typeof(TransitionScale));
        Scene.Make<TransitionMove>("Texts").transform.SetParent(m.mobileTextActivityPanel.transform);
        m.endText = "See you!";
        // As the scene starts: keys dark, panels and gifts hidden.
        for (int i = 0; i < 10; i++) m.blinkingNumbers[i].name = i.ToString();
        foreach (GameObject go in m.blinkingNumbers) go.SetActive(false);
        foreach (GameObject go in m.gifts) go.SetActive(false);
        foreach (GameObject go in new[] { m.mobileLockPanel, m.mobileHomePanel, m.mobileMessagesPanel, m.mobileTextActivityPanel, m.handIcon, dress.dressUpPanel })
            go.SetActive(false);
        Engine.Step();
        Assert.False(m.giftPopUp.activeSelf);

        m.MobileBtnCallBack();
        Assert.True(m.mobileLockPanel.activeSelf && m.mobile_Normal.activeSelf);
        Assert.False(m.mobile_Vibrating.activeSelf || m.mobileHand.activeSelf);
        Assert.Equal(SoundManager.Instance.ohNoItsLocked, SoundManager.Instance.oneshot.lastOneShot);
        // The player taps the blinking keys: three taps fail, four open the phone.
        Round(m, 3);
        Assert.Equal("Try Again!!!", m.lockScreenText.text);
        Assert.True(m.mobileLockPanel.activeSelf);
        Round(m, 4);
        // After a full round of four taps the lock text is four characters long and the phone
        // opens.
        Assert.Equal(4, m.lockScreenText.text.Length);
        Assert.False(m.mobileLockPanel.activeSelf);
        Assert.True(m.mobileHomePanel.activeSelf);

        m.MessgeIconBtnCallBack();
        Assert.False(m.mobileHomePanel.activeSelf || dress.dressUpPanel.activeSelf);
        Assert.True(m.mobileMessagesPanel.activeSelf && dress.mobileActivity.activeSelf);

        m.ContactIconBtnCallBack();
        Assert.True(m.mobileTextActivityPanel.activeSelf && m.mobileMessagesPanel2.activeSelf);
        Assert.False(m.mobileMessagesPanel.activeSelf);
        Engine.Run(0.7f);
        Assert.True(m.handIcon.activeSelf);
        // Five slots sit at x = 0, 100, 200, 300, 400 and y = 500; text i must land on slot i.
        var texts = new MobileActivityText[5];
        for (int i = 0; i < 5; i++)
        {
            var slot = new GameObject("Slot" + i);
            slot.AddComponent<Image>();
            slot.AddComponent<BoxCollider2D>();
            slot.AddComponent<TransitionRotate>();
            slot.transform.position = new Vector3(100 * i, 500, 0);
            texts[i] = Scene.Make<MobileActivityText>("Text" + i);
            texts[i].gameObject.AddComponent<Image>();
            texts[i].gameObject.AddComponent<BoxCollider2D>();
            texts[i].gameObject.AddComponent<Rigidbody2D>();
            texts[i].itemToCollideWith = slot;
        }
        Engine.Step();
        // Text 0 dropped on slot 1's place is a mismatch: it returns to the origin with no sprite,
        // and the first drag already hides the hand hint.
        Engine.Drag(texts[0].gameObject, new Vector3(100, 500, 0));
        Assert.False(m.handIcon.activeSelf);
        Assert.Equal(Vector3.zero, texts[0].transform.position);
        Assert.Null(texts[0].GetComponent<Image>().sprite);
        // Each text is then dropped on its own slot; the last match colours the text and its slot
        // and turns its collider off.
        for (int i = 0; i < 5; i++) Engine.Drag(texts[i].gameObject, new Vector3(100 * i, 500, 0));
        Assert.Equal(texts[4].yellowSprite, texts[4].GetComponent<Image>().sprite);
        Assert.Equal(texts[4].otheSprite, texts[4].itemToCollideWith.GetComponent<Image>().sprite);
        Assert.False(texts[4].GetComponent<BoxCollider2D>().enabled);
        // The text panel closes 2 seconds later; after 4.5 more seconds the phone closes and
        // dress-up shows again.
        Engine.Run(2);
        Assert.False(m.mobileTextActivityPanel.activeSelf);
        Assert.True(dress.mobileActivity.activeSelf);
        Engine.Run(4.5f);
        Assert.False(dress.mobileActivity.activeSelf || m.mobileMessagesPanel2.activeSelf);
        Assert.True(dress.dressUpPanel.activeSelf);

        m.LevelCompleteBtnCallBack();
        Assert.True(m.giftPopUp.activeSelf);
        m.GiftButtonClicked();
        Assert.True(m.openGiftBox.activeSelf);
        Assert.False(m.closeGiftBox.activeSelf);
        // Opening the gift shows exactly one of gifts 0 to 3.
        Assert.InRange(Array.FindIndex(m.gifts, g => g.activeSelf), 0, 3);
        Engine.Run(3.1f);
        Assert.False(m.bg.activeSelf);
        Assert.True(m.waitingClip.gameObject.activeSelf);
        // While the waiting clip plays the music is at half volume; it is back to 1 by the time
        // the map state comes.
        Assert.Equal(0.5f, SoundManager.Instance.BGM.volume);
        Engine.Run(1);
        Assert.False(m.giftPopUp.activeSelf);
        Assert.Equal(m.endText, m.endScreenText.GetComponent<Text>().text);
        Engine.Run(5);
        Assert.Equal(GameManager.GameState.MapScreen, GameManager.Instance.currentState);
        Assert.Equal(1f, SoundManager.Instance.BGM.volume);
    }

    /// <summary>One round of four blinking keys, the first taps of which the player follows.</summary>
    static void Round(MobileActivityScene m, int taps)
    {
        // Each of the 450 steps taps the key that is lit, while taps remain; taps-- runs only when
        // a key is lit, so unlit frames spend no tap.
        for (int f = 0; f < 450; f++)
        {
            Engine.Step();
            GameObject key = Array.Find(m.blinkingNumbers, k => k.activeSelf);
            if (key != null && taps-- > 0) m.NumberBtnCallBack(key);
        }
    }
}
