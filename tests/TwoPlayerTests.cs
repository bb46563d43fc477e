/*
 * Runs two players in a single process with Session(2). Lines starting with 1 or 2 go to that
 * player, and the wait lines carry no number. Lobby takes both players into the lobby, and Battle
 * builds on it: player 1 hosts, player 2 joins, and the countdown runs to the battle. The tests
 * check each screen, the shared log, the server's room list, and each player's own statics. They
 * show that player 1, as master, runs the battle while player 2 mirrors it.
 */
using System.IO;
using PhotonServer;
using Xunit;

namespace Tests
{
    public class TwoPlayerTests
    {
        static Session Lobby()
        {
            var g = new Session(2);
            g.Do("1 click multi_btn", "2 click multi_btn", "wait 0.2");
            return g;
        }

        /// <summary>Player 1 finds no game and hosts one, player 2 finds it; the battle starts after the countdown.</summary>
        static Session Battle()
        {
            var g = Lobby();
            g.Do("1 click findgame_btn", "wait 0.2", "2 click findgame_btn", "wait 4.5");
            return g;
        }

        [Fact]
        public void MultiplayerPassesTheVersionCheckUnlessTheConfigHoldsANewerVersion()
        {
            // PARSE_CONFIG points the Session at this file, which holds the version that the lobby
            // compares against.
            var config = Path.GetTempFileName();
            File.WriteAllText(config, "version=1.2.0\n");
            var g = new Session(parse: config);
            // Version 1.2.0 lets the player into the lobby, where the name is shown.
            Assert.Contains("name_txt: Guest", g.Do("click multi_btn", "wait 0.2", "show"));

            File.WriteAllText(config, "version=1.3\n");
            g = new Session(parse: config);
            var screen = g.Do("click multi_btn", "wait 0.2", "show");
            Assert.Contains("New version (1.3) launched", screen);
            // With 1.3 the version message appears in place of the lobby.
            Assert.DoesNotContain("name_txt", screen);
        }

        [Fact]
        public void LobbyShowsTheSavedNameAndCountsAndKeepsANameOfThreeOrMore()
        {
            var g = Lobby();
            var screen = g.Show(1);
            // A new player gets the name Guest followed by digits.
            Assert.Matches(@"name_txt: Guest\d+", screen);
            Assert.Contains("Ping: 33", screen);
            Assert.Contains("Players: 2", screen);
            Assert.Contains("Games: 0", screen);

            // A two-letter name leaves the login button showing, so it is refused.
            Assert.Contains("login_btn", g.Do("1 click name_btn", "1 type name_input Al", "1 click login_btn", "1 show"));
            screen = g.Do("1 type name_input Alice", "1 click login_btn", "1 show");
            Assert.DoesNotContain("login_btn", screen);
            Assert.Contains("name_txt: Alice", screen);
            // The accepted name is saved in prefs, so a new Session on the same folder shows it in
            // the lobby.
            Assert.Contains("name_txt: Alice", new Session(prefs: g.Prefs).Do("click multi_btn", "wait 0.2", "show"));
        }

        [Fact]
        public void ACreatedGameIsListedUnderItsHostAndJoinedFromTheList()
        {
            var g = Lobby();
            // Player 1 takes a name and creates a game, which other players see listed under that
            // name.
            g.Do("1 click name_btn", "1 type name_input Alice", "1 click login_btn", "1 click gotogame_btn", "wait 0.2");
            Assert.Contains("room_name: Alice", g.Show(2));
            var screen = g.Show(1);
            Assert.Contains("player1: Alice", screen);
            Assert.Contains("Please wait for player to join.", screen);
            Assert.Contains("name_txt", g.Do("1 click leave_btn", "wait 0.2", "1 show"));
            // Once the host leaves, the room is gone from player 2's list.
            Assert.DoesNotContain("room_name", g.Show(2));

            // Player 2 joins by clicking the cloned list entry for the room.
            g.Do("1 click gotogame_btn", "wait 0.2", "2 click room_btn(Clone)", "wait 0.2");
            Assert.Contains("player2: Guest", g.Show(1));
            Assert.Contains("Game will start in 4 secs.", g.Show(2));
            // A full room is closed and hidden on the server, so no third player can find it.
            Assert.False(Server.Current.rooms[0].open || Server.Current.rooms[0].visible);
            // After the 4 second countdown the emoji bar shows, so the battle is running.
            Assert.Contains("emoji0", g.Do("wait 4", "2 show"));
        }

        [Fact]
        public void OnlineBattleIsRunByTheMasterAndMirroredOnTheOtherPlayer()
        {
            var g = Battle();
            var screen = g.Show(2);
            // Player 2's screen shows the opponent's name with its win count, a flag and a
            // platform icon.
            Assert.Matches(@"playerName: Guest\d+ \(win:0\)", screen);
            Assert.Contains("countryFlag: [", screen);
            Assert.Contains("platformIcon: [platform_web]", screen);
            Assert.Contains("A17(Clone)", screen);

            g.Do("2 click bn3", "wait 9");
            // Player 2 plays the right side: its slot 3 gives B13 on player 1's screen.
            Assert.Contains("B13(Clone)", g.Show(1));
            Assert.Contains("leftIncome: 600", g.Show(2));

            g.Do("2 click emoji4", "wait 0.2");
            Assert.Contains("stamp: [stamp4]", g.Show(1));
            Assert.Contains("stamp: [stamp4]", g.Show(2));
            // A stamp is shown on both screens and disappears after 2 seconds. Sending it again
            // shows it again.
            Assert.DoesNotContain("stamp: [stamp4]", g.Do("wait 2", "2 show"));
            Assert.Contains("stamp: [stamp4]", g.Do("2 click emoji4", "wait 0.2", "1 show"));

            g.Do("wait 15");
            Assert.Contains("2 sound: die", g.Log.ToString());
            // Each player's statics live in that player's own load context, so this is player 2's
            // copy of the right boss.
            var copy = g.Static("DFE", "instance", 2).bossB;
            copy.hit(1f, 5000);
            // A hit on the copy leaves its hp above zero. The same hit on player 1's boss ends the
            // battle on both screens.
            Assert.True((float)copy.hp > 0, "only the master deals damage");
            g.Static("DFE", "instance", 1).bossB.hit(1f, 5000);
            g.Do("wait 0.2");
            Assert.Contains("win_txt", g.Show(1));
            Assert.Contains("lose_txt", g.Show(2));
            // Only the winner's win count goes up.
            Assert.Equal(1, (int)g.Static("PlayerData", "win", 1));
            Assert.Equal(0, (int)g.Static("PlayerData", "win", 2));
            Assert.Contains("name_txt", g.Do("1 click win_btn", "wait 0.2", "1 show"));
            // After the win button the player is back in the lobby and can host again.
            Assert.Contains("leave_btn", g.Do("1 click gotogame_btn", "wait 0.2", "1 show"));
        }

        [Fact]
        public void LostServerShowsReconnectAndLeavingTheLobbyReturnsToTheTitle()
        {
            var g = new Session();
            // The net down and net up lines cut and restore the server.
            g.Do("click multi_btn", "wait 0.2", "net down", "wait 0.2");
            Assert.Contains("reconnect_btn", g.Show());
            // While the server is down, reconnecting fails and the button stays.
            Assert.Contains("reconnect_btn", g.Do("click reconnect_btn", "wait 0.2", "show"));
            g.Do("net up", "click reconnect_btn", "wait 0.2");
            Assert.Contains("name_txt", g.Show());
            Assert.Contains("single_btn", g.Do("click leaveLobby_btn", "wait 0.2", "show"));
            Assert.Contains("name_txt", g.Do("click multi_btn", "wait 0.2", "show"));
        }

        [Fact]
        public void DebugPanelServerTimeAndSupportLogger()
        {
            var g = Lobby();
            // Holding M opens the debug panel, which shows the network state, the region and the
            // time offset.
            var screen = g.Do("1 hold M", "1 show");
            Assert.Contains("State: JoinedLobby", screen);
            Assert.Contains("Region: local", screen);
            Assert.Contains("Time Offset: ", screen);
            // Any click on a name that does not exist prints "nothing named", so this proves the
            // fetch control exists.
            Assert.DoesNotContain("nothing named", g.Do("1 click fetch"));
            Assert.NotNull(g.Static("UnityEngine.GameObject", "Find").Invoke(null, new object[] { "PunSupportLogger" }));
        }
    }
}
