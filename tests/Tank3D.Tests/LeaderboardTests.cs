/*
 * Exercises the menu's leaderboard screen, its top-bar rank, the reward news popup and the
 * connection error path against a game server that this process starts afresh for each test. The
 * constructor and Dispose bracket every test with Stop and Start. Tests that feed data by hand
 * stop the server first, so no reply overwrites what they set. Server replies arrive in real time,
 * so WaitFor pumps Engine frames until a condition holds, while Game.Wait advances game time.
 * Remaining reads the board's private countdown by reflection, which lets a test tell when a
 * period switch has landed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Each test starts with a fresh game server in this process (one that has seen no participant) and
/// stops it after.</summary>
public class LeaderboardTests : IDisposable
{
    public LeaderboardTests()
    {
        // Stopping first clears any server still running in the process, so the one started next
        // has seen no participant; Start's result is asserted so that a false result fails the
        // test at once.
        GameServer.Stop();
        Assert.True(GameServer.Start());
    }

    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so every test ends
    /// with the server stopped.
    /// </summary>
    public void Dispose() { GameServer.Stop(); }

    /// <summary>Runs frames until the server's reply has done its work (it arrives in real time, not game time).</summary>
    static void WaitFor(Func<bool> done)
    {
        // The 10 s limit is wall-clock time, since the reply does not depend on game time; the
        // final assert turns a timeout into a failure instead of letting the test read stale UI.
        var clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < 10) Engine.Frame();
        Assert.True(done());
    }

    static double Remaining(LeaderboardViewHandler board)
    {
        // GetField looks the field up by the name as spelled here; if that field is renamed,
        // GetField returns null and the GetValue call throws.
        return (double)typeof(LeaderboardViewHandler).GetField("remaningSecs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(board);
    }

    [Fact]
    public void MenuLoadsTheMonthlyLeaderboard()
    {
        // The prepare action runs before the menu loads; with a fresh server this player is the
        // only participant, so 700 KP ranks in the top 1%.
        var menu = Game.Menu(() => ServerPreference.AddKP(700));
        // The rank text stays empty until the server's reply has been applied, so a non-empty text
        // is the signal that the load is done.
        WaitFor(() => menu.position.text != "");
        Assert.Equal("TOP\n1%", menu.position.text);
        Assert.Equal("1 PARTICIPANTS", Game.Text("Leaderboard/participants"));
        // Bar1 is the anchor; Bar2 is the top 1% bracket's.
        Assert.True(Game.Get<Transform>("Leaderboard/Bar2/Self").gameObject.activeSelf);
        Assert.Equal("700", Game.Text("Leaderboard/Bar2/Self/KillVal"));
        // Bar6 is the lowest bracket, and its Other marker shows 0 points.
        Assert.Equal("0", Game.Text("Leaderboard/Bar6/Other/KillVal"));
        var board = Game.Get<LeaderboardViewHandler>("Leaderboard");
        // The 2-second tolerance allows for the time that passes between the reply landing and
        // this read.
        Assert.Equal(Constants.MonthlyTimer, Remaining(board), 2.0);
        string clock = Game.Text("Leaderboard/timer");
        Assert.EndsWith(" MINUTES REMAINING.", clock);
        // The clock redraws on the minute of the screen's own start, so two minutes hold a redraw a minute after the load.
        Game.Wait(120);
        Assert.NotEqual(clock, Game.Text("Leaderboard/timer"));
    }

    [Fact]
    public void PeriodButtonsShowThatPeriodAndBackCloses()
    {
        var menu = Game.Menu();
        WaitFor(() => menu.position.text != "");
        Game.Press("MainMenu", "OnLeaderboardPressed");
        // The one-second wait lets the open animation finish before Shown is checked.
        Game.Wait(1);
        Assert.True(Game.Shown(menu.Leaderboard));
        var board = Game.Get<LeaderboardViewHandler>("Leaderboard");
        Game.Press("Leaderboard", "OnDailyPressed");
        // The countdown resets to the daily length only once the daily reply has landed, so this
        // doubles as the wait for it; the pressed period's tab then has its collider off so it
        // cannot be pressed again.
        WaitFor(() => Math.Abs(Remaining(board) - Constants.DailyTimer) < 1);
        Assert.False(Game.Get<Collider>("Tab1").enabled);
        Game.Press("Leaderboard", "OnWeeklyPressed");
        WaitFor(() => Math.Abs(Remaining(board) - Constants.WeeklyTimer) < 1);
        // Switching to weekly turns the daily tab's collider back on and turns the weekly one's
        // off.
        Assert.True(Game.Get<Collider>("Tab1").enabled);
        Assert.False(Game.Get<Collider>("Tab2").enabled);
        // Escape closes the leaderboard overlay.
        Game.Key(KeyCode.Escape);
        Game.Wait(1);
        Assert.False(Game.Shown(menu.Leaderboard));
    }

    [Fact]
    public void RewardNewsShowsInThePopupAndOkCloses()
    {
        Game.Menu();
        var popup = Game.Get<AnimateTweenUsingPositionArray>("rewardPopUp");
        // The title fills in when the reward news reaches the popup; the extra second lets the
        // show animation finish before Shown is checked.
        WaitFor(() => Game.Text("rewardPopUp/Title") != "");
        Game.Wait(1);
        Assert.True(Game.Shown(popup));
        Assert.Equal("MONTHLY REWARD", Game.Text("rewardPopUp/Title"));
        Assert.True(Game.Get<Transform>("rewardPopUp/CashGold").gameObject.activeSelf);
        Assert.Equal("50", Game.Text("rewardPopUp/CashGold/Gold"));
        // Cash is shown with a thousands separator, so 5000 reads 5,000.
        Assert.Equal("5,000", Game.Text("rewardPopUp/CashGold/Cash"));
        // The first OK moves to the next news item, a new-month notice without the cash and gold
        // panel; the second OK closes the popup.
        Game.Press("rewardPopUp", "OnOKPressed");
        Game.Wait(1);
        Assert.Equal("NEW MONTH", Game.Text("rewardPopUp/Title"));
        Assert.False(Game.Get<Transform>("rewardPopUp/CashGold").gameObject.activeSelf);
        Game.Press("rewardPopUp", "OnOKPressed");
        Game.Wait(1);
        Assert.False(Game.Shown(popup));
    }

    [Fact]
    public void WhenTheServerGoesDownTheLeaderboardReportsItsError()
    {
        // The server is stopped so that the listener below can take its port.
        GameServer.Stop();
        // Takes the menu's request and answers nothing until it drops it, then nothing listens.
        var port = new TcpListener(IPAddress.Loopback, 9090);
        port.Start();
        var menu = Game.Menu();
        Game.Press("MainMenu", "OnLeaderboardPressed");
        Game.Wait(1);
        Assert.True(Game.Shown(menu.ConnectingScreen));
        // AcceptSocket blocks until the menu's request connects, then the connection is closed
        // unanswered; stopping the listener leaves any later connection refused.
        port.AcceptSocket().Close();
        port.Stop();
        // The error text is set when the request fails, and by then the connecting screen must be
        // gone.
        WaitFor(() => menu.errorScreen.messageText.text != "");
        Game.Wait(1);
        Assert.True(Game.Shown(Game.Get<AnimateTweenUsingPositionArray>("errorScreen")));
        Assert.Equal("Please connect to internet.", menu.errorScreen.messageText.text);
        Assert.False(Game.Shown(menu.ConnectingScreen));
    }

    [Fact]
    public void BracketsPlaceThePointsOnTheBarsAndTheTopBar()
    {
        // With no server running, the hand-fed brackets below stay on screen.
        GameServer.Stop();
        var menu = Game.Menu();
        var board = Game.Get<LeaderboardViewHandler>("Leaderboard");
        // count is the player's own points: 3000 meets the 3000 top-5% threshold but not the 5000
        // top-1% one, so the rank reads 5%.
        var brackets = new LeaderBoard { count = 3000, Top1Percent = 5000, Top5Percent = 3000, Top20Percent = 1000, Top50Percent = 500 };
        menu.SetupTopBarLeaderboardPosition(brackets);
        Assert.Equal("TOP\n5%", menu.position.text);
        // The second argument is the seconds left, as the countdown test shows. The player's
        // marker goes on Bar3 showing their 3,000, while the other bars show the thresholds: Bar2
        // the top-1% 5,000 and Bar5 the top-50% 500.
        board.SetupLeaderboard(brackets, 9999, null, 3, new List<LeaderBoardNewsBo>());
        Assert.Equal("5,000", Game.Text("Leaderboard/Bar2/Other/KillVal"));
        Assert.Equal("3,000", Game.Text("Leaderboard/Bar3/Self/KillVal"));
        Assert.Equal("500", Game.Text("Leaderboard/Bar5/Other/KillVal"));
        Assert.Equal("0", Game.Text("Leaderboard/Bar6/Other/KillVal"));
        // With the Self marker on Bar3 the bars sit 120 apart; once the marker leaves Bar3
        // (below), Bar3 moves up to -140.
        Assert.Equal(-70, Game.Get<Transform>("Leaderboard/Bar2").localPosition.y, 3);
        Assert.Equal(-190, Game.Get<Transform>("Leaderboard/Bar3").localPosition.y, 3);

        // 100 points fall below the 500 top-50% threshold, so the player lands in the last
        // bracket: the rank reads 100% and the marker moves to Bar6.
        brackets.count = 100;
        menu.SetupTopBarLeaderboardPosition(brackets);
        Assert.Equal("TOP\n100%", menu.position.text);
        board.SetupLeaderboard(brackets, 9999, null, 3, new List<LeaderBoardNewsBo>());
        Assert.False(Game.Get<Transform>("Leaderboard/Bar3/Self").gameObject.activeSelf);
        Assert.Equal("100", Game.Text("Leaderboard/Bar6/Self/KillVal"));
        Assert.Equal(-140, Game.Get<Transform>("Leaderboard/Bar3").localPosition.y, 3);
    }

    [Fact]
    public void CountdownShowsDaysHoursMinutesAndReloadsThePeriodAtItsEnd()
    {
        var menu = Game.Menu();
        WaitFor(() => menu.position.text != "");
        var board = Game.Get<LeaderboardViewHandler>("Leaderboard");
        // 86460 seconds is 86400 + 60, one day and one minute.
        board.SetupLeaderboard(new LeaderBoard(), 86460, null, 2, new List<LeaderBoardNewsBo>());
        Assert.Equal("1 DAYS, 1 MINUTES REMAINING.", Game.Text("Leaderboard/timer"));
        // 61 seconds shows as 1 minute; leftover seconds are not shown.
        board.SetupLeaderboard(new LeaderBoard(), 61, null, 2, new List<LeaderBoardNewsBo>());
        Assert.Equal("1 MINUTES REMAINING.", Game.Text("Leaderboard/timer"));
        // When the 61 seconds run out the board reloads its period, and period 2 comes back with
        // the weekly length.
        WaitFor(() => Remaining(board) > 0 && Math.Abs(Remaining(board) - Constants.WeeklyTimer) < 1);
    }

    [Fact]
    public void NewsShowsThePanelOfItsCategory()
    {
        // No server runs, so only the news passed to SetUp drives the popup.
        GameServer.Stop();
        Game.Menu();
        var popup = Game.Get<RewardPopupHandler>("rewardPopUp");
        // Category 3 shows the RP panel, which displays the news item's gold value.
        popup.SetUp(new LeaderBoardNewsBo { newscategory = 3, gold = 40 }, () => { });
        Assert.True(Game.Get<Transform>("rewardPopUp/RP").gameObject.activeSelf);
        Assert.Equal("40", Game.Text("rewardPopUp/RP/RP"));
        // Category 1 with an item id shows the gun panel instead of the plain cash-and-gold one,
        // and unlocks that gun.
        popup.SetUp(new LeaderBoardNewsBo { newscategory = 1, gold = 10, cash = 20, itemid = 4 }, () => { });
        Assert.False(Game.Get<Transform>("rewardPopUp/RP").gameObject.activeSelf);
        Assert.True(Game.Get<Transform>("rewardPopUp/CashGoldGun").gameObject.activeSelf);
        Assert.False(Game.Get<Transform>("rewardPopUp/CashGold").gameObject.activeSelf);
        Assert.True(Constants.getIsGunUnLocked(4));
        // Category 1 with cash only shows the cash-only panel.
        popup.SetUp(new LeaderBoardNewsBo { newscategory = 1, cash = 300 }, () => { });
        Assert.True(Game.Get<Transform>("rewardPopUp/Cash").gameObject.activeSelf);
        Assert.Equal("300", Game.Text("rewardPopUp/Cash/Cash"));
    }
}
