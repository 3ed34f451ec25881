/*
 * Plays the Menu and Match scenes to check what lasts across scene loads: the one Ads object keeps
 * its banner, interstitial and video working in every scene, and releasing R reloads a match back
 * to its start.
 */
using UnityEngine;
using Xunit;

public class EverySceneTests
{
    [Fact]
    public void OneAdsObjectShowsTheAdsAndReloadsThemOnEachScene()
    {
        Play play = new Play("Menu");
        Assert.Contains("banner shown at the Top", play.Printed);
        Ads first = Ads.GetInstance();
        Assert.Matches("banner destroyed at the Top\\s+banner shown at the Bottom", play.Next("click Ads ChangeBannerPosition 0"));
        Assert.Contains("banner hidden at the Bottom", play.Next("click Ads HideBanner"));
        Assert.Matches("interstitial shown\\s+interstitial loaded", play.Next("click Ads ShowInterstitialFirst"));
        Assert.Contains("video shown: video", play.Next("click Ads ShowVideoFirst"));

        // Loading Match must keep the same live Ads instance, rebuild the banner at its last
        // position (Bottom), load a new interstitial and leave no second object named Ads.
        string printed = play.Next("scene Match");
        Assert.Same(first, Ads.GetInstance());
        Assert.True(first);
        Assert.Matches("banner destroyed at the Bottom\\s+banner shown at the Bottom", printed);
        Assert.Contains("interstitial loaded", printed);
        Assert.Single(EngineLoop.Objects, g => g.name == "Ads");
    }

    [Fact]
    public void ReleasingRReloadsTheScene()
    {
        Play play = new Play("Match").Run("click CanvasController ResumeGame", "wait 2", "touch AwayGate OnTriggerEnter Ball(Clone)", "wait 0.6");
        Assert.Equal("1", Play.Text("HomeScore"));
        play.Run("key R", "wait 0.1", "release R", "wait 0.02");
        Assert.Equal("0", Play.Text("HomeScore"));
        Assert.True(Play.Shown("TapToStart"));
    }
}
