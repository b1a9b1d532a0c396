/*
 * Pins the rules behind the features with worked inputs, using the same Session helpers. EatAt
 * sets the player's Scale field and transform scale together, then feeds the player one spawned
 * creature. Theories pass typed PlayerPrefs values to Start, so int keys such as ENDING and float
 * keys such as Money go through the matching setter. Paths that depend on the network, the ad
 * result or billing are switched through static fields on Application, Advertisement and OpenIAB
 * before the tap.
 */
using System;
using OnePF;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the features rest on.</summary>
public class RuleTests : Session
{
    /// <summary>The player eats a 0.3 creature after being set to a scale, as growth would have left it.</summary>
    ManControl EatAt(float scale)
    {
        var man = Get<ManControl>("Man");
        man.Scale = scale;
        man.transform.localScale = new Vector3(scale, scale, 1);
        // The creature is spawned at (1, 0) and collided with the player at once.
        Run("collide Man " + Spawn(0, 1, 0));
        return man;
    }

    [Theory]
    [InlineData(0, 300, 150)]
    [InlineData(1, 900, 450)]
    [InlineData(2, 1800, 900)]
    [InlineData(3, 5400, 2700)]
    public void Game_over_pays_by_the_ending_multiplier_and_after_a_revive_only_the_rest(int ending, int first, int rest)
    {
        // Worked numbers: 1000 points pay 0.3 each at ENDING 0, giving 300, and the payout rises
        // to 3×, 6× and 18× that for ENDING 1 to 3.
        var gm = Play(("ENDING", ending));
        gm.Score = 1000;
        Die();
        Assert.Equal("MONEY : " + first, gm.Final_Message.text);
        // After the revive the score rises to 1500 and only the extra 500 is paid: 150 at ENDING
        // 0, shown after the earlier sum in brackets. Money holds both amounts.
        Run("wait 2", "tap Final_AD", "wait 1");
        gm.Score = 1500;
        Run("send Man GameOver");
        Assert.Equal("MONEY : (" + first + ") + " + rest, gm.Final_Message.text);
        Assert.Equal(first + rest, PlayerPrefs.GetFloat("Money"), 1);
    }

    [Fact]
    public void Revive_needs_the_network_and_a_watched_ad_and_comes_once()
    {
        Play();
        Die();
        Run("wait 2");
        // With no network the tap prints no 'ads:' line. A skipped ad keeps the final screen, and
        // only a finished ad revives the player.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.DoesNotContain("ads:", Run("tap Final_AD"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Advertisement.result = ShowResult.Skipped;
        Run("tap Final_AD");
        Assert.True(Find("Final_GUI").activeSelf);
        Advertisement.result = ShowResult.Finished;
        Run("tap Final_AD");
        Assert.False(Find("Final_GUI").activeSelf);
        // The revive has been used, so at the next game over Final_AD can no longer be tapped.
        Run("wait 2", "send Man GameOver");
        Assert.Contains("Final_AD is not active and interactable", Run("tap Final_AD"));
    }

    [Fact]
    public void Creatures_eat_smaller_or_equal_ones_and_flee_a_larger_player_or_chase_it()
    {
        var gm = Play();
        // A slot 1 creature that eats a slot 0 one reaches 0.53. When a same-slot twin then
        // collides with it, the larger one survives and reaches 0.58.
        string big = Spawn(1, 3, 3), small = Spawn(0, 3, 4), twin = Spawn(1, 3, 5);
        Run("collide " + big + " " + small);
        Assert.Null(Find(small));
        Assert.Equal(0.53f, Find(big).GetComponent<Man_Other>().Scale, 3);
        Run("collide " + twin + " " + big);
        Assert.Null(Find(twin));
        Assert.Equal(0.58f, Find(big).GetComponent<Man_Other>().Scale, 3);

        var other = Find(Spawn(0, 1, 0)).GetComponent<Man_Other>();
        // Before the player has eaten, the creature at x = 1 chases, so its velocity points left
        // toward the player; leaving the trigger returns it to Idle.
        gm.currentClass = 3;
        Run("stay Man #" + other.gameObject.id, "wait 0.1");
        Assert.Equal(OthersState.Chase, other.oState);
        Assert.True(other.GetComponent<Rigidbody2D>().velocity.x < 0);
        Run("exit Man #" + other.gameObject.id);
        Assert.Equal(OthersState.Idle, other.oState);
        gm.currentClass = 0;
        // After one meal the player is at 0.33, larger than the creature, which now runs away with
        // a positive x velocity.
        EatAt(0.3f);
        gm.currentClass = 3;
        Run("stay Man #" + other.gameObject.id, "wait 0.1");
        Assert.Equal(OthersState.RunAway, other.oState);
        Assert.True(other.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void Level_bands_lead_to_level_6_whose_chance_phase_evolves_into_the_next_chapter()
    {
        var gm = Play();
        // One meal from 0.49 crosses into level 1. One meal from 2.095 crosses into level 6, where
        // the speed is 600 and the music stops.
        ManControl man = EatAt(0.49f);
        Assert.Equal(1, man.Level);
        man = EatAt(2.095f);
        Assert.Equal(6, man.Level);
        Assert.Equal(600f, man.Speed_Move);
        Assert.False(gm.GetComponent<AudioSource>().isPlaying);
        // Ten seconds at level 6 start the evolution, with the camera following faster at 5. Five
        // more seconds finish it: class 1, level 0, follow speed 3, the Man4 sprite and collider,
        // a scale back near 0.3 and the next chapter screen.
        Run("wait 10");
        Assert.Equal(ManState.Evolve, man.mState);
        Assert.Equal(5f, man.CM.Speed_Follow);
        string printed = Run("wait 5");
        Assert.Contains("ACHIEVEMENT_EVOLVE1_ID at 100%", printed);
        Assert.Equal(1, man.Class);
        Assert.Equal(0, man.Level);
        Assert.Equal(ManState.Idle, man.mState);
        Assert.Equal(3f, man.CM.Speed_Follow);
        Assert.Equal("Man4", man.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(man.Col_Man3.enabled);
        Assert.True(man.Col_Man4.enabled);
        Assert.InRange(man.transform.localScale.x, 0.29f, 0.31f);
        Assert.Equal("chapter01", gm.Chapter_Image.sprite.name);
        Run("tap Chapter_GUI");
        Assert.Equal("BGM1", gm.GetComponent<AudioSource>().clip.name);
        // The next chapter's creatures all have a scale between 0.1 and 0.7.
        Assert.All(gm.man_Others, o => Assert.InRange(o.GetComponent<Man_Other>().Scale, 0.1f, 0.7f));
    }

    [Theory]
    [InlineData(0, false, 2, "scEndingTrue", "ACHIEVEMENT_ENDING_TRUE_ID")]
    [InlineData(1, false, 3, "scEndingTrue", "ACHIEVEMENT_ENDING_TRUE_ID")]
    [InlineData(0, true, 1, "scEndingBad", "ACHIEVEMENT_ENDING_BAD_ID")]
    [InlineData(2, true, 3, "scEndingBad", "ACHIEVEMENT_ENDING_BAD_ID")]
    public void After_the_last_form_the_ending_fits_the_revive_and_is_recorded(int before, bool revived, int after, string scene, string achievement)
    {
        // ENDING acts as bits here. A run without a revive adds 2 (true ending) and a run with one
        // adds 1 (bad ending), so 0 → 2, 1 → 3, 0 → 1 and 2 → 3.
        var gm = Play(("ENDING", before));
        // Class 6 makes this evolution the last one, so an ending scene loads instead of a
        // chapter.
        Get<ManControl>("Man").Class = 6;
        gm.flag_Revive = revived;
        EatAt(2.095f);
        string printed = Run("wait 15");
        Assert.Equal(after, PlayerPrefs.GetInt("ENDING"));
        Assert.Contains("scene: " + scene, printed);
        Assert.Contains(achievement + " at 100%", printed);
    }

    [Theory]
    [InlineData("B_Magnet", "INDEX_MAGNET", 3, 14000f)]
    [InlineData("B_Magnet", "INDEX_MAGNET", 999, 3002000f)]
    [InlineData("B_Repulsion", "INDEX_REPULSION", 2, 44000f)]
    [InlineData("B_Burst", "INDEX_BURST", 0, 90000f)]
    public void A_skill_costs_its_default_plus_an_upgrade_a_level_and_is_refused_a_coin_short(string button, string key, int level, float price)
    {
        // Prices: magnet 5000 + 3000 a level (level 3: 14000, level 999: 3002000), repulsion 30000
        // + 7000 a level (level 2: 44000), burst 90000 to buy. One coin short changes neither the
        // level nor the money.
        Start("scMoneyKit", (key, level), ("Money", price - 1));
        Run("tap " + button);
        Assert.Equal(level, PlayerPrefs.GetInt(key));
        Assert.Equal(price - 1, PlayerPrefs.GetFloat("Money"));
        Start("scMoneyKit", (key, level), ("Money", price));
        string printed = Run("tap " + button);
        Assert.Equal(level + 1, PlayerPrefs.GetInt(key));
        Assert.Equal(0f, PlayerPrefs.GetFloat("Money"));
        // The magnet's 1000 achievement appears only when the new level reaches 1000, so only the
        // level 999 row expects it.
        Assert.Equal(level + 1 >= 1000, printed.Contains("YOUR_ACHIEVEMENT_MAGNET_1000_ID"));
    }

    [Theory]
    [InlineData(4.2, "11 mins left", false)]
    [InlineData(16.0, "Free 26000 Coins", true)]
    public void The_free_coins_ad_counts_down_15_minutes_from_the_last_one(double minutes, string label, bool offered)
    {
        // LASTDATE is stored as a UTC string. 4.2 minutes ago leaves 10.8, shown as 11 mins, while
        // 16 minutes is past the 15 minute wait and offers the coins.
        Start("scMoneyKit", ("AD", 1), ("LASTDATE", DateTime.UtcNow.AddMinutes(-minutes).ToString()));
        Assert.Equal(label, Find("B_MovieAD").GetComponentInChildren<Text>().text);
        Assert.Equal(offered, Get<Button>("B_MovieAD").interactable);
    }

    [Theory]
    [InlineData(0f, 12f, "Background1", "Background7", 0f, 40f)]
    [InlineData(-12f, 12f, "Background0", "Background8", -40f, 40f)]
    public void Leaving_the_centre_tile_moves_the_far_row_or_corner_beside_the_tile_entered(float x, float y, string entered, string moved, float toX, float toY)
    {
        Play();
        // Tiles sit 20 units apart around the centre tile, Background4. Leaving up to (0, 12)
        // enters Background1 and moves Background7 from the bottom row to y = 40. Leaving to (-12,
        // 12) enters the corner Background0 and moves the opposite corner, Background8, to (-40,
        // 40).
        Find("Man").transform.position = new Vector3(x, y, 0);
        Run("exit Man Background4");
        Assert.Equal(entered, Get<BackgroundManager>("BackgroundManager").Loop_Background[4].name);
        Assert.Equal(new Vector3(toX, toY, 1), Find(moved).transform.position);
    }

    [Theory]
    [InlineData(0, 3, "coin_item_3", 80000f, "")]
    [InlineData(1, 1, "coin_item_21", 0f, "YOUR_ACHIEVEMENT_ID_2")]
    public void A_paid_purchase_of_tab_t_item_i_buys_product_20t_plus_i(int tab, int item, string sku, float coins, string achievement)
    {
        Start("scMoneyKit");
        Run("tap TB_" + tab, "tap TB_" + tab + "_" + item);
        // OpenIAB.paid makes billing succeed. Tab 0 item 3 buys coin_item_3 and adds 80000 coins,
        // while tab 1 item 1 buys coin_item_21, adds no coins and completes YOUR_ACHIEVEMENT_ID_2.
        OpenIAB.paid = true;
        string printed = Run("tap #" + Get<PanelDetailControl>("PanelDetail").B_Purchase.gameObject.id);
        Assert.Contains("billing: " + sku + " paid", printed);
        Assert.Contains(achievement, printed);
        Assert.Equal(coins, PlayerPrefs.GetFloat("Money"));
    }
}
