/*
 * Drives the Menu scene through the Play harness to check the decorative ball and its goal payout,
 * the settings controls and the preferences they save, the store links and the promo button. Each
 * check starts a fresh Play, which restarts the scene. It then sends text commands through Run or
 * Next and reads component state, PlayerPrefs values or the printed text that Next returns.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuBallKicksAndScoresMoney()
    {
        Play play = new Play("Menu");
        Rigidbody ball = Play.Body("Ball");
        MenuShooting shooting = Play.Get<MenuShooting>("Ball");
        // The trails start off and are both on 0.02 s after the kick.
        Assert.False(shooting.trail[0].enabled);
        // The argument -3,0,-3 is expected to give positive x and a larger positive z, so the ball
        // is pushed against the passed vector, not along it.
        play.Run("click Ball ShotNormalDirection -3,0,-3");
        Assert.True(ball.velocity.x > 0 && ball.velocity.z > ball.velocity.x);
        play.Run("wait 0.02");
        Assert.True(shooting.trail[0].enabled && shooting.trail[1].enabled);

        Vector3 before = ball.velocity;
        // The random shot can only be checked for a gain in z, since its exact velocity varies.
        play.Run("click Ball ShotRandomDirection 0,0,-1");
        Assert.True(ball.velocity.z > before.z);

        // Money is preset to 100 so the payout is the difference, which must be between 2 and 9
        // inclusive and printed exactly in the HUD line over MenuGoal.
        string printed = play.Next("pref Money 100", "touch MenuGoal OnTriggerEnter Ball");
        int earned = PlayerPrefs.GetInt("Money") - 100;
        Assert.InRange(earned, 2, 9);
        Assert.Contains($"HUD text ${earned} over MenuGoal", printed);
        // The net turns red on a goal and is white again 1.3 s later.
        Material net = Play.Get<Renderer>("MenuGoal").sharedMaterial;
        Assert.Equal(Color.red, net.color);
        play.Run("wait 1.3");
        Assert.Equal(Color.white, net.color);
    }

    [Fact]
    public void SettingsShowAndSaveTheChoices()
    {
        // The prefs are written while another scene runs, so Menu reads them when it loads. Sound
        // 0 shows as off, the unset Music shows as on, Quality 3 reads "High" and Control 2
        // selects only the second toggle.
        Play play = new Play("Practice").Run("pref Sound 0", "pref Quality 3", "pref Control 2", "scene Menu");
        Assert.False(Play.Get<Toggle>("SoundToggle").isOn);
        Assert.True(Play.Get<Toggle>("MusicToggle").isOn);
        Assert.Equal("High", Play.Text("QualityText"));
        Assert.True(Play.Get<Toggle>("Control2Toggle").isOn && !Play.Get<Toggle>("Control1Toggle").isOn);
        play.Run("click SettingsManager NextQualityText");
        Assert.True(Play.Text("QualityText") == "Fantastic" && PlayerPrefs.GetInt("Quality") == 4);
        // A second Next at Fantastic (4) changes nothing, so the quality stops at its top value.
        play.Run("click SettingsManager NextQualityText");
        Assert.True(Play.Text("QualityText") == "Fantastic" && PlayerPrefs.GetInt("Quality") == 4);

        // From a fresh start Prev shows Easy and Next then saves Medium as 2.
        play = new Play("Menu").Run("click SettingsManager PrevQualityText");
        Assert.Equal("Easy", Play.Text("QualityText"));
        play.Run("click SettingsManager NextQualityText");
        Assert.True(Play.Text("QualityText") == "Medium" && PlayerPrefs.GetInt("Quality") == 2);

        // Each switch saves 1 for true and 0 for false under its own key.
        foreach (string setting in new[] { "Sound", "Music", "AutoGas" })
        {
            play.Run($"click SettingsManager {setting} false");
            Assert.Equal(0, PlayerPrefs.GetInt(setting));
            play.Run($"click SettingsManager {setting} true");
            Assert.Equal(1, PlayerPrefs.GetInt(setting));
        }

        // Selecting a control saves its number and keeps the two toggles exclusive.
        play.Run("click SettingsManager SelectControl2");
        Assert.True(PlayerPrefs.GetInt("Control") == 2 && Play.Get<Toggle>("Control2Toggle").isOn && !Play.Get<Toggle>("Control1Toggle").isOn);
        play.Run("click SettingsManager SelectControl1");
        Assert.True(PlayerPrefs.GetInt("Control") == 1 && Play.Get<Toggle>("Control1Toggle").isOn && !Play.Get<Toggle>("Control2Toggle").isOn);

        // NextControl changes the label from TILT to ARROW on the next click.
        play.Run("click SettingsManager NextControl");
        Assert.Equal("TILT", Play.Text("ControlText"));
        play.Run("click SettingsManager NextControl");
        Assert.Equal("ARROW", Play.Text("ControlText"));
    }

    [Fact]
    public void MoreGamesAndRateUsOpenTheStore()
    {
        Play play = new Play("Menu");
        Assert.Contains("open market://search?q=pub:" + Scenes.Publisher, play.Next("click MenuManager MoreGames"));
        // RateUs also saves Rated as 1 and swaps MenuPanel0 for MenuPanel12.
        Assert.Contains("open market://details?id=com.example.carsoccer", play.Next("click MenuManager RateUs"));
        Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
        Assert.True(Play.Shown("MenuPanel12") && !Play.Shown("MenuPanel0"));
    }

    [Fact]
    public void PromoButtonShowsTheDownloadedImageAndLink()
    {
        // Before the download finishes, the publisher text shows and there is no sprite. After
        // 0.05 s a 4×2 sprite replaces the text and the light animation appears.
        Play play = new Play("Menu");
        Assert.Equal(Scenes.Publisher, Play.Text("Download_Button_Publisher_Text"));
        Assert.Null(Play.Get<Image>("Download_Button").sprite);
        play.Run("wait 0.05");
        Sprite sprite = Play.Get<Image>("Download_Button").sprite;
        Assert.True(sprite.rect.width == 4 && sprite.rect.height == 2);
        Assert.False(Play.Get<Text>("Download_Button_Publisher_Text").enabled);
        Assert.True(Play.Shown("Download_Light_Animation"));
        Assert.Contains("open market://details?id=com.example.promo", play.Next("click Download_Button ButtonClick"));

        play = new Play("Practice");
        // With no network the image never loads, and the button falls back to the publisher search
        // link.
        Application.internetReachability = NetworkReachability.NotReachable;
        play.Run("scene Menu", "wait 0.1");
        Assert.Null(Play.Get<Image>("Download_Button").sprite);
        Assert.Contains("open market://search?q=pub:" + Scenes.Publisher, play.Next("click Download_Button ButtonClick"));

        play = new Play("Practice");
        // The scene is loaded outside Run so Image can be changed before any time passes. Pointing
        // it at the link address leaves the button with no sprite and the text still visible.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        DownloadBitly promo = Play.Get<DownloadBitly>("Download_Button");
        promo.Image = promo.Link;
        play.Run("wait 0.1");
        Assert.Null(Play.Get<Image>("Download_Button").sprite);
        Assert.True(Play.Get<Text>("Download_Button_Publisher_Text").enabled);
    }
}
