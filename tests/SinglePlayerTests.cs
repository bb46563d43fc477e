/*
 * Drives the single-player game through Session one input line at a time, then checks the printed
 * screen, the log of sounds and score reports, and game statics read by reflection. Most tests
 * begin with Battle, which leaves an easy battle one second in. Some set state straight through
 * those statics, such as DFE.instance.freeVersion or a boss's hit points, and then let a short
 * wait show the result. Each Session writes its prefs folder, platform and config to process-wide
 * environment variables, and the assembly turns off test parallelization.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class SinglePlayerTests
    {
        /// <summary>
        /// Takes an existing Session so that a test can pick its platform first, or start a second
        /// battle on the same run after returning to the title. With none given, it builds a
        /// default one.
        /// </summary>
        internal static Session Battle(Session g = null)
        {
            g = g ?? new Session();
            g.Do("click single_btn", "click easy_btn", "wait 1");
            return g;
        }

        [Fact]
        public void TitleShowsTheStartButtonsAndNoLeaderboardOffIPhone()
        {
            // The default Session passes no platform, and the title then has no leaderboard
            // button.
            var screen = new Session().Show();
            Assert.Contains("single_btn: Single Player", screen);
            Assert.Contains("multi_btn: Multiplayer", screen);
            Assert.DoesNotContain("score_btn", screen);
        }

        [Fact]
        public void FreeEditionPlaysEasyOnlyAndOffersTheFullVersion()
        {
            // A default Session is the free edition, so only easy mode starts a battle.
            var g = new Session();
            var screen = g.Do("click single_btn", "show");
            Assert.Contains("des: Only easy mode in free version", screen);
            Assert.Contains("normal_btn: Normal (grey)", screen);
            screen = g.Do("click normal_btn", "show");
            Assert.Contains("popup_txt: Please update to full version", screen);
            // No modeInfo means the greyed button opened the popup and did not start a battle.
            Assert.DoesNotContain("modeInfo", screen);
            Assert.DoesNotContain("popup_txt", g.Do("click ok_btn", "show"));
            // Cancel on the hard mode popup closes it in the same way as ok does.
            Assert.DoesNotContain("popup_txt", g.Do("click hard_btn", "click cancel_btn", "show"));
            Assert.Contains("single_btn", g.Do("click back_btn", "show"));
        }

        [Fact]
        public void AbyssLevelOnceTheTestClearsTheGateGivesTheComputerAStrongerBoss()
        {
            var g = new Session();
            // Static gives back the live object, so setting freeVersion through it changes the
            // running game. It has to happen before single_btn, because the asserted description
            // text is the one for the full edition.
            var dfe = g.Static("DFE", "instance");
            dfe.freeVersion = false;
            Assert.Contains("des: Please select a difficulty", g.Do("click single_btn", "show"));
            Assert.Contains("modeInfo: Abyss Mode(00:00:01)", g.Do("click abyss_btn", "wait 1", "show"));
            // Boss hit points and enemy income are read directly, since the screen does not print
            // them.
            Assert.Equal(4500f, (float)dfe.bossB.mhp);
            Assert.Equal(650, (int)dfe.rightIncome);
        }

        [Fact]
        public void EasyBattleRunsItsRoundsAndBothSidesRecruitMarchAndFight()
        {
            var g = Battle();
            // One second in: the round timer shows 3 and each side has its first unit, A17 for the
            // left and B17 for the right.
            var screen = g.Show();
            Assert.Contains("time: 3", screen);
            Assert.Contains("leftIncome: 600", screen);
            Assert.Contains("modeInfo: Easy Mode(00:00:01)", screen);
            Assert.Contains("A17(Clone)", screen);
            Assert.Contains("B17(Clone)", screen);
            Assert.Equal(1, Session.Count(g.Log.ToString(), "sound: timer"));

            // The round ends at 5 s: income is paid and the left buys 600 / 20 newbies, one every 0.1 s.
            screen = g.Do("wait 8", "show");
            Assert.Contains("sound: cheer", g.Log.ToString());
            // The timer sound count goes from 1 to 4 over these 8 seconds.
            Assert.Equal(4, Session.Count(g.Log.ToString(), "sound: timer"));
            // Session.Count counts occurrences that do not overlap, so this is 30 left newbies on
            // the screen.
            Assert.Equal(30, Session.Count(screen, "A6(Clone)"));
            Assert.Contains("leftMoney: 0", screen);
            Assert.Contains("leftIncome: 720", screen);
            Assert.Contains("leftPopulation: 50", screen);
            // The pattern matches B0 to B16 but not B17, so it proves the right side has recruited
            // a different unit.
            Assert.Matches(@"B([0-9]|1[0-6])\(Clone\)", screen);

            screen = g.Do("wait 20", "show");
            Assert.Contains("sound: die", g.Log.ToString());
            // Fewer than 30 newbies after the fighting means dead units leave the scene.
            Assert.True(Session.Count(screen, "A6(Clone)") < 30, "the dead are removed");
            // The pool's static dictionary is keyed by prefab path. A melee entry means a
            // projectile was returned to it.
            Assert.True(g.Static("GameObjectPool", "pool").ContainsKey("Prefabs/melee"), "projectiles go back to the pool");
        }

        [Fact]
        public void SlotClickRecruitsThatUnitAndMovesTheSign()
        {
            var g = Battle();
            // Choosing slot 3 before the round pays out makes the left buy A13 in place of
            // newbies.
            var screen = g.Do("click bn3", "wait 6", "show");
            Assert.Contains("A13(Clone)", screen);
            Assert.DoesNotContain("A6(Clone)", screen);
            // The sign moves to the chosen slot's x position, -270.
            Assert.Equal(-270f, (float)g.Static("DFE", "instance").sign.transform.position.x);
        }

        [Fact]
        public void DraggingASlotShowsItsStatsAndHelpOpensAndCloses()
        {
            var g = Battle();
            // Dragging a slot opens its tooltip with its name, cost and icon.
            var screen = g.Do("drag bn5 10 0", "wait 1", "show");
            Assert.Contains("Ninja", screen);
            Assert.Contains("Cost: 45 gold 1 supply", screen);
            Assert.Contains("tipsicon: [icon12]", screen);
            screen = g.Do("click help_btn", "show");
            // Opening help hides the tooltip.
            Assert.DoesNotContain("Ninja", screen);
            Assert.Contains("howto_txt", screen);
            Assert.DoesNotContain("howto_txt", g.Do("click close_btn", "show"));
        }

        [Fact]
        public void WinReportsTheScoreAndTheLeaderboardShowsItOnIPhone()
        {
            var g = Battle(new Session(platform: "IPhonePlayer"));
            // Hits the right boss for 5000 in one call from the test. A short wait then lets the
            // game show the win.
            g.Static("DFE", "instance").bossB.hit(1f, 5000);
            var screen = g.Do("wait 0.1", "show");
            Assert.Contains("win_txt: You win!", screen);
            // Score reporting only happens on the IPhonePlayer platform that this Session sets.
            Assert.Contains("score 1 reported to level0", g.Log.ToString());
            screen = g.Do("click win_btn", "show");
            Assert.Contains("score_btn: Leaderboard", screen);
            // Going back to the title removes every cloned unit.
            Assert.DoesNotContain("(Clone)", screen);
            Assert.Contains("level0: 1", g.Do("click score_btn"));
        }

        [Fact]
        public void LosingShowsTheLosePanelAndQuitLeavesNoBattleBehind()
        {
            var g = Battle();
            // Same direct hit, on the left boss, which gives a loss. Nothing is reported to the
            // leaderboard.
            g.Static("DFE", "instance").bossA.hit(-1f, 5000);
            var screen = g.Do("wait 0.1", "show");
            Assert.Contains("lose_txt", screen);
            Assert.DoesNotContain("win_txt", screen);
            Assert.DoesNotContain("reported", g.Log.ToString());
            screen = g.Do("click lose_btn", "show");
            Assert.Contains("single_btn", screen);
            Assert.DoesNotContain("(Clone)", screen);
            // Battle(g) starts a second battle on the same run, and quit_btn has to clear it as
            // well.
            Assert.DoesNotContain("(Clone)", Battle(g).Do("click quit_btn", "show"));
        }

        [Fact]
        public void CameraPansZoomsWithinBoundsFollowsAndRemembersItsMode()
        {
            var g = Battle();
            var camera = g.Static("GameCamera", "instance");
            float x = camera.transform.position.x;
            // Drags the pointer 100 pixels left. The camera's x must grow and its freeTime must
            // start, which pauses following.
            g.Do("mouse 480 320 380 320", "wait 1");
            Assert.True((float)camera.transform.position.x > x + 1, "the map pans");
            Assert.True((float)camera.freeTime > 0, "following pauses");
            // Each zoom gets 3 seconds to settle before the pixels per meter are read.
            Assert.Contains("zoom 100 px/m", g.Do("scroll -20", "wait 3", "show"));
            Assert.Contains("zoom 300 px/m", g.Do("pinch 500", "wait 3", "show"));
            // Twelve seconds let freeTime run out so that following starts again.
            g.Do("wait 12");
            Assert.True((float)camera.transform.position.x > -5, "Auto follows the left's front unit");

            Assert.Contains("camera_btn: Manual", g.Do("click camera_btn", "show"));
            // A new Session on the same prefs folder reads the saved camera mode back at startup.
            var again = new Session(prefs: g.Prefs);
            Assert.Contains("camera_btn: Manual", again.Show());
            Assert.False((bool)again.Static("GameCamera", "instance").follow);
        }

        [Fact]
        public void SoundButtonMutesAndUnmutes()
        {
            var g = new Session();
            // Muting happens on the title, before the battle's sounds would begin.
            Assert.Contains("sound_btn: [sound_off]", g.Do("click sound_btn", "show"));
            g.Do("click single_btn", "click easy_btn", "wait 4.5");
            // At 4.5 s the round has not ended, so muting is the only thing hiding sd_game and
            // timer.
            Assert.DoesNotContain("sd_game", g.Log.ToString());
            Assert.DoesNotContain("timer", g.Log.ToString());
            Assert.Contains("sound_btn: [sound_on]", g.Do("click sound_btn", "show"));
            g.Do("wait 1");
            // One more second passes the round end at 5 s, so the cheer is logged once sound is
            // back on.
            Assert.Contains("sound: cheer", g.Log.ToString());
        }

        [Fact]
        public void LinkPrintsItsAddressAndEscapeEndsTheRun()
        {
            var g = new Session();
            Assert.Contains("open http://www.studio.example", g.Do("click link_btn"));
            // Holding Escape makes Run return false, and Alive stays false because Do combines the
            // results with AND.
            g.Do("hold Escape");
            Assert.False(g.Alive);
        }
    }
}
