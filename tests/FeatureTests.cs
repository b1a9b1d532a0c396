/*
 * Drives each game feature end to end through the Session helpers. Start loads a scene from
 * cleared PlayerPrefs seeded with typed values. Run feeds host commands and returns what they
 * printed, and Find and Get look objects up by name or by '#' plus an id. Assertions read
 * component state and the host's printed markers such as 'scene:', 'social:', 'ads:' and
 * 'billing:', which show where a tap led outside the scene. Tests that need a running chapter use
 * Play, Spawn and Die, so their timings start after Play's one-second wait and chapter tap.
 */
using System.Linq;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a feature of the game, played through the scenes as the program joins them.</summary>
public class FeatureTests : Session
{
    [Fact]
    public void Intro_unlocks_by_ending_saves_sound_and_opens_its_screens()
    {
        // ENDING is stored as the int 1, which enables the triple-coin button but not the sixfold
        // one; the Extra test shows the same value opening only the bad ending.
        Start("scIntro", ("ENDING", 1));
        Assert.True(Get<Button>("B_CoinX3").interactable);
        Assert.False(Get<Button>("B_CoinX6").interactable);

        // Starting from empty prefs, the first tap stores Audio 1, shows the Sound0 sprite and
        // pauses the audio listener; the second tap swaps the sprite back to Sound1.
        Run("tap B_Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Audio"));
        Assert.Equal("Intro_B_Sound0", Get<Image>("B_Sound").sprite.name);
        Assert.True(AudioListener.pause);
        Run("tap B_Sound");
        Assert.Equal("Intro_B_Sound1", Get<Image>("B_Sound").sprite.name);

        // More Games prints no marker here, so the check is that the start button's audio source
        // is playing.
        Run("tap B_MoreGames");
        Assert.True(Get<AudioSource>("B_Start").isPlaying);
        Assert.Contains("social: leaderboards", Run("tap B_Leaderboard"));
        Assert.Contains("social: achievements", Run("tap B_Achievement"));
        Assert.Contains("scene: scExtra", Run("tap B_Extra"));
        // Start is called again because B_Extra has already left the intro scene; it also clears
        // PlayerPrefs.
        Start("scIntro");
        Assert.Contains("scene: scMoneyKit", Run("tap B_Start"));
    }

    [Fact]
    public void Skill_shop_upgrades_buys_chooses_pays_an_ad_and_resets()
    {
        // Money is passed as 40000f because Start calls SetFloat only for a float value; an int
        // would be written with SetInt instead.
        Start("scMoneyKit", ("Money", 40000f));
        Assert.Equal("40000", Get<MKManager>("MKManager").T_Coin.text);
        // The magnet upgrade costs 5000 plus 3000 a level, so Lv1 shows 8000 and Lv2 shows 11000,
        // as RuleTests checks up to level 999.
        Assert.Equal("Lv1 8000", Find("B_Magnet").GetComponentInChildren<Text>().text);
        Assert.Equal("BUY 30000", Find("B_Repulsion").GetComponentInChildren<Text>().text);
        // The repulsion toggle stays disabled until the skill is bought.
        Assert.False(Get<Toggle>("TB_Repulsion").interactable);

        // Upgrading reports the new magnet level, 2, to the leaderboard and leaves 40000 - 8000 =
        // 32000 coins.
        Assert.Contains("social: score 2 reported to YOUR_LEADERBOARD_MAGNET_ID", Run("tap B_Magnet"));
        Assert.Equal("Lv2 11000", Find("B_Magnet").GetComponentInChildren<Text>().text);
        // Buying repulsion for 30000 leaves 2000 coins, stores the skill as owned and saves it as
        // the last selected skill, index 1.
        Run("tap B_Repulsion");
        Assert.Equal("2000", Get<Text>("T_Coin").text);
        Assert.Equal(1, PlayerPrefs.GetInt("INDEX_REPULSION"));
        Assert.Equal(1, PlayerPrefs.GetInt("INDEX_LASTSELECTED"));
        Assert.True(Get<Toggle>("TB_Repulsion").isOn);
        // Burst costs more than the 2000 left, so the tap changes nothing and INDEX_BURST stays 0.
        Run("tap B_Burst");
        Assert.Equal(0, PlayerPrefs.GetInt("INDEX_BURST"));

        // Selecting the magnet toggle switches the stored selection back to index 0.
        Run("tap TB_Magnet");
        Assert.Equal(0, PlayerPrefs.GetInt("INDEX_LASTSELECTED"));

        // A finished ad raises the coins from 2000 to 25000 and starts a 15 minute wait shown on
        // the button, which stays disabled while the wait runs.
        Assert.Contains("ads: an ad plays", Run("tap B_MovieAD"));
        Assert.Equal("25000", Get<Text>("T_Coin").text);
        Assert.Equal("15 mins left", Find("B_MovieAD").GetComponentInChildren<Text>().text);
        Assert.False(Get<Button>("B_MovieAD").interactable);

        // Reset clears the coins and returns each skill to its starting level: magnet 1, repulsion
        // unowned.
        Run("tap B_Reset");
        Assert.Equal("0", Get<Text>("T_Coin").text);
        Assert.Equal(1, PlayerPrefs.GetInt("INDEX_MAGNET"));
        Assert.Equal(0, PlayerPrefs.GetInt("INDEX_REPULSION"));
    }

    [Fact]
    public void Coin_store_shows_tabs_and_details_and_a_purchase_comes_back_unpaid()
    {
        Start("scMoneyKit");
        Assert.False(Find("Panel1").activeSelf);
        // The tabs are exclusive: opening panel 1 hides panel 0.
        Run("tap TB_1");
        Assert.True(Find("Panel1").activeSelf);
        Assert.False(Find("Panel0").activeSelf);

        Run("tap TB_1_2");
        Assert.True(Find("PanelDetail").activeSelf);
        Assert.Equal("Item 1_2", Get<CellControl>("CellControl").Panel_T_Title.text);
        // The detail panel's purchase button has the same name, TB_1_2, as the item toggle, so it
        // is tapped by '#' plus its id rather than by name.
        Button purchase = Get<PanelDetailControl>("PanelDetail").B_Purchase;
        Assert.Equal("TB_1_2", purchase.name);

        // With billing unpaid the host prints product coin_item_22, which is tab 1 item 2 as 20 ×
        // 1 + 2. After 0.2 s the button is enabled again with its Purchase label, and no coins are
        // added.
        Assert.Contains("billing: coin_item_22 not paid", Run("tap #" + purchase.gameObject.id));
        Run("wait 0.2");
        Assert.True(purchase.interactable);
        Assert.Equal("Purchase", purchase.GetComponentInChildren<Text>().text);
        Assert.Equal(0f, PlayerPrefs.GetFloat("Money"));

        // The scrollbar is invisible at rest, shows at half alpha when the view scrolls, and fades
        // back to zero within a second.
        Scrollbar bar = Get<ScrollViewControl>("ScrollView").scrollBar;
        Assert.Equal(0f, bar.colors.normalColor.a);
        Run("send ScrollView scrollViewValueChanged");
        Assert.Equal(0.5f, bar.colors.normalColor.a);
        Run("wait 1");
        Assert.Equal(0f, bar.colors.normalColor.a);
    }

    [Fact]
    public void Play_opens_the_chapter_and_a_tap_starts_it_with_its_music_and_creatures()
    {
        Start("scGame");
        // The chapter screen is checked after 1.5 s, when its image has reached full alpha.
        Run("wait 1.5");
        Assert.True(Find("Chapter_GUI").activeSelf);
        Assert.Equal("chapter00", Get<GameManager>("GameManager").Chapter_Image.sprite.name);
        Assert.Equal(1f, Get<GameManager>("GameManager").Chapter_Image.color.a);

        // Tapping the chapter screen hides it, starts play with the chapter's music and places 16
        // creatures, each between 8 and 33 units from the origin.
        Run("tap Chapter_GUI", "wait 1.5");
        var gm = Get<GameManager>("GameManager");
        Assert.False(Find("Chapter_GUI").activeSelf);
        Assert.Equal(GameState.Play, gm.gState);
        Assert.Equal("BGM0", gm.GetComponent<AudioSource>().clip.name);
        Assert.Equal(16, Engine.objects.Count(o => o.GetComponent<Man_Other>() != null));
        Assert.All(gm.man_Others, o => Assert.InRange(Vector2.Distance(o.transform.position, Vector2.zero), 8f, 33f));
    }

    [Fact]
    public void Play_steers_by_keys_and_joystick_and_the_camera_follows()
    {
        // Play has already waited a second and tapped the chapter screen, so the chapter is
        // running before any input arrives.
        Play();
        // Holding the right axis for one second moves the player about 2.5 units. The camera
        // trails at between 1 and 2.4. After three more seconds it sits within 0.05 behind the
        // player, at its fixed z of -10.
        Run("axis 1 0", "wait 1", "axis 0 0");
        Transform man = Find("Man").transform;
        Assert.InRange(man.position.x, 2.4f, 2.6f);
        Assert.InRange(Find("MainCamera").transform.position.x, 1f, 2.4f);
        Run("wait 3");
        Assert.InRange(Find("MainCamera").transform.position.x, man.position.x - 0.05f, man.position.x);
        Assert.Equal(-10f, Find("MainCamera").transform.position.z);

        // A 60 pixel drag on the touch panel moves the player about another 2.5 units in a second,
        // the same speed as the keys. Releasing stops the player at once.
        Run("press TouchPanel 300 300", "drag TouchPanel 360 300", "wait 1");
        Assert.InRange(man.position.x, 4.9f, 5.2f);
        Run("release TouchPanel");
        float x = man.position.x;
        Run("wait 1");
        Assert.Equal(x, man.position.x);
        // Moving up for one second gives y ≈ 2.5. At timeScale 0.5 the next second adds only about
        // 1.25, reaching 3.7 to 3.8.
        Run("axis 0 1", "wait 1");
        Assert.InRange(man.position.y, 2.4f, 2.6f);
        Time.timeScale = 0.5f;
        Run("wait 1");
        Assert.InRange(man.position.y, 3.7f, 3.8f);
    }

    [Fact]
    public void Play_eating_a_creature_scores_grows_and_recolours()
    {
        Play();
        // The slot 0 creature is spawned one unit to the right and collided directly, so no
        // movement is needed.
        string small = Spawn(0, 1, 0);
        Run("collide Man " + small);
        var man = Get<ManControl>("Man");
        Assert.Null(Find(small));
        // Eating it scores 450 and grows the player to 0.33, both in the Scale field and in the
        // transform.
        Assert.Equal(450, Get<GameManager>("GameManager").Score);
        Assert.Equal(0.33f, man.Scale, 3);
        Assert.Equal(0.33f, man.transform.localScale.x, 3);
        // Red moves 0.15 of the way from 180 toward 255: 180 + 75 × 0.15 = 191.25, about 0.75 as a
        // colour channel.
        Assert.Equal((180 + 75 * 0.15f) / 255f, man.GetComponent<SpriteRenderer>().color.r, 3);
        // The score label lags the score, so it is read after a 0.1 s wait.
        Run("wait 0.1");
        Assert.Equal("SCORE : 450", Get<Text>("Text_Score").text);
    }

    [Fact]
    public void Play_magnet_pulls_a_creature_in_range_while_the_gauge_drains_and_regrows()
    {
        Play();
        // The stay command keeps the creature inside the player's trigger, so the magnet can act
        // on it while B_Skill is held.
        string near = Spawn(0, 1.5f, 0);
        Run("stay Man " + near, "press B_Skill", "wait 0.5");
        // Half a second of pull moves the creature from 1.5 toward the player and drains the gauge
        // to about 0.8. One second after release the gauge has refilled to about 0.84.
        Assert.True(Find(near).transform.position.x < 1.45f);
        Transform gauge = Find("Image_SkillPoint").transform;
        Assert.InRange(gauge.localScale.x, 0.78f, 0.84f);
        Run("release B_Skill", "wait 1");
        Assert.InRange(gauge.localScale.x, 0.82f, 0.86f);
        // Holding space for 3 s drains the gauge to near zero, and by then the magnet's particle
        // system is no longer playing.
        Run("key down space", "wait 3");
        Assert.InRange(gauge.localScale.x, 0f, 0.05f);
        Assert.False(Get<ManControl>("Man").PS_Magnet.isPlaying);
    }

    [Fact]
    public void Play_pause_resume_and_sound()
    {
        // Audio starts at 2 here; the pause screen's sound button stores 1 and shows the Sound0
        // sprite.
        var gm = Play(("Audio", 2));
        // Pausing sets timeScale to 0; Resume restores 1 and the Play state.
        Run("tap B_Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find("Pause_GUI").activeSelf);
        Run("tap Pause_Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Audio"));
        Assert.Equal("Play_B_Sound0", Get<Image>("Pause_Sound").sprite.name);
        Run("tap B_Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameState.Play, gm.gState);
        // Sending OnApplicationPause true, as Unity does when the app is sent to the background,
        // puts the game in the Pause state.
        Run("send GameManager OnApplicationPause true");
        Assert.Equal(GameState.Pause, gm.gState);
    }

    [Fact]
    public void Play_game_over_pays_coins_revives_by_an_ad_and_goes_to_the_menu()
    {
        var gm = Play();
        // A score of 1000 at ENDING 0 pays 300 coins, which are shown on the final screen and
        // added to Money.
        gm.Score = 1000;
        Die();
        Assert.True(Find("Final_GUI").activeSelf);
        Assert.Equal("MONEY : 300", gm.Final_Message.text);
        Assert.Equal(300f, PlayerPrefs.GetFloat("Money"));

        // After the ad the final screen closes, the player is Idle again and time runs at normal
        // speed.
        Run("wait 0.5", "tap Final_AD", "wait 2");
        Assert.False(Find("Final_GUI").activeSelf);
        Assert.Equal(ManState.Idle, Get<ManControl>("Man").mState);
        Assert.Equal(1f, Time.timeScale);

        // A second GameOver reopens the final screen so that its rank and menu buttons can be
        // tapped.
        Assert.Contains("social: leaderboards", Run("send Man GameOver", "tap B_Rank"));
        Assert.Contains("scene: scIntro", Run("tap B_MainMenu"));
    }

    [Fact]
    public void Background_tiles_follow_the_player()
    {
        Play();
        // With the player still at the origin, exiting the centre tile leaves Background8 at (20,
        // -20).
        Run("exit Man Background4");
        Assert.Equal(new Vector3(20, -20, 1), Find("Background8").transform.position);
        // 4.2 s of rightward movement carries the player into Background5. The left column's
        // Background3 then moves to x = 40 beside it, and only the new centre's circle collider is
        // enabled.
        Run("axis 1 0", "wait 4.2", "axis 0 0", "exit Man Background4");
        var bm = Get<BackgroundManager>("BackgroundManager");
        Assert.Equal("Background5", bm.Loop_Background[4].name);
        Assert.Equal(new Vector3(40, 0, 1), Find("Background3").transform.position);
        Assert.True(Get<CircleCollider2D>("Background5").enabled);
        Assert.False(Get<CircleCollider2D>("Background4").enabled);
    }

    [Fact]
    public void True_ending_runs_its_sequence_and_shows_its_menu()
    {
        Start("scEndingTrue");
        // The sequence starts when the man reports his move animation finished. The waits add up
        // to 6.1, 10.6, 26.1 and 67.1 s, the points at which the cosmos fades in, the layers reach
        // 0.3 scale and the final menu appears.
        Run("send Man didFinishedMoveAnimation", "wait 6.1");
        Image cosmos = Get<Image>("Image_Cosmos");
        Assert.True(cosmos.color.a > 0);
        Run("wait 4.5");
        Assert.Equal(0.3f, cosmos.rectTransform.localScale.x);
        Assert.Equal(0.3f, Find("Image_Background0").transform.localScale.x);
        Run("wait 15.5");
        Assert.Equal(0.3f, Find("Image_Background1").transform.localScale.x);
        Assert.Equal(0.3f, Find("Image_Molecules").transform.localScale.x);
        Assert.False(Find("Final_GUI").activeSelf);
        Run("wait 41");
        Assert.True(Find("Final_GUI").activeSelf);
        // By the end the man is at 0.125 scale, and Replay goes to the skill shop.
        Assert.Equal(0.125f, Find("Man").transform.localScale.x);
        Assert.Contains("scene: scMoneyKit", Run("tap B_Replay"));
    }

    [Fact]
    public void Bad_ending_zooms_out_and_the_other_eats_the_man()
    {
        Start("scEndingBad");
        // Six seconds after the camera animation starts, the orthographic size has reached 10.
        Run("send Man cameraAnimation", "wait 6");
        Assert.Equal(10f, Get<Camera>("MainCamera").orthographicSize);
        // When the other creature eats the man, he is destroyed and the final screen opens.
        Run("collide ManOther Man");
        Assert.Null(Find("Man"));
        Assert.True(Find("Final_GUI").activeSelf);
        Assert.Contains("social: leaderboards", Run("tap B_Rank"));
        Assert.Contains("scene: scIntro", Run("tap B_MainMenu"));
    }

    [Fact]
    public void Extra_replays_each_ending_once_seen()
    {
        // ENDING 1 marks only the bad ending. The sixfold button refuses the tap with the host's
        // not-interactable message, which Run accepts because it contains no 'exception:'.
        Start("scExtra", ("ENDING", 1));
        Assert.Contains("is not active and interactable", Run("tap B_CoinX6"));
        Assert.Contains("scene: scEndingBad", Run("tap B_CoinX3"));
        // ENDING 3 marks both endings, so the sixfold button opens the true ending.
        Start("scExtra", ("ENDING", 3));
        Assert.Contains("scene: scEndingTrue", Run("tap B_CoinX6"));
        Start("scExtra");
        Assert.Contains("scene: scIntro", Run("tap B_Back"));
    }

    [Fact]
    public void Social_signs_in_and_shows_reported_scores_and_achievements()
    {
        // Signing in happens when the intro loads, so it shows up in Start's output.
        Assert.Contains("social: signed in", Start("scIntro"));
        // This is the full path from the intro: shop, play, loading wait, chapter wait and chapter
        // tap.
        Run("tap B_Start", "tap B_Play", "wait 0.2", "wait 1", "tap Chapter_GUI");
        Get<GameManager>("GameManager").Score = 700;
        Die();
        Run("tap B_MainMenu");
        // The 700 score from the death is reported as the total record, and the first game over
        // completes its achievement.
        Assert.Contains("YOUR_LEADERBOARD_ID_TOTAL_RECORD: 700", Run("tap B_Leaderboard"));
        Assert.Contains("YOUR_ACHIEVEMENT_ID_GAME_OVER_FIRST: complete", Run("tap B_Achievement"));
    }

    [Fact]
    public void Loading_fades_in_a_loading_picture_intro_tiles_scroll_and_objects_tap_to_scenes()
    {
        Start("scMoneyKit");
        Image loading = Get<Image>("Loading");
        // The loading picture is one of three sprites, Loading0 to Loading2.
        Assert.Matches("^Loading[012]$", loading.sprite.name);
        // Play fades the loading image in, and the scene changes 0.2 s later.
        Run("tap B_Play");
        Assert.True(loading.color.a > 0);
        Assert.Contains("scene: scGame", Run("wait 0.2"));

        Start("scIntro");
        var loop = Get<Loop_Sprite>("Loop_Sprite");
        // Tapping Blink speeds the tile loop to 3.5, which falls back to 0.5 within 0.3 s.
        Run("tap Blink");
        Assert.Equal(3.5f, loop.LoopSpeed);
        Run("wait 0.3");
        Assert.Equal(0.5f, loop.LoopSpeed);
        // After 40 s the first tile has been destroyed, and the two remaining tiles sit 20 units
        // apart from left to right.
        Run("wait 40");
        Assert.Null(Find("Tile0"));
        Assert.Equal(loop.L_SpriteTr.position.x + 20, loop.R_SpriteTr.position.x, 3);
        Assert.Contains("scene: scMoneyKit", Run("tap Title"));
        Assert.Contains("scene: scIntro", Run("tap B_Back"));
    }
}
