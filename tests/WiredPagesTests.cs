/*
 * Pushes single pages through the send command with debugging on and checks each in turn. Credits
 * play music and scroll, and privacy follows without that music. The face and hand pages wait for
 * Space, then confirm with a check and a sound. The login page refuses an empty name and then sets
 * the typed one, and the realsense-missing page's Exit ends the run with no error printed.
 */
using Xunit;

public class WiredPagesTests
{
    private const string Pages = "Scene/Pages/";

    [Fact]
    public void CreditsPrivacyRecognitionLoginAndRealsenseMissingPagesRunWhenPushed()
    {
        // Each page is left through its own Back or by waiting out its confirmation before the
        // next is pushed, so each show lists the login stack plus one page.
        string output = Play.Run("send " + Pages + "CreditsPage Push\nwait 2\nshow\nclick " + Pages + "CreditsPage/Back\nwait 1\n"
            + "send " + Pages + "PrivacyPage Push\nwait 1\nshow\nclick " + Pages + "PrivacyPage/Back\nwait 1\n"
            + "send " + Pages + "FaceRecognitionPage Push\nwait 1.5\nshow\nkey Space\nshow\nwait 2.5\n"
            + "send " + Pages + "HandRecognitionPage Push\nwait 1.5\nkey Space\nshow\nwait 2.5\n"
            + "send " + Pages + "LoginPage Push\nwait 1.5\nkey Space\nwait 0.5\nclick " + Pages + "LoginPage/SubmitRegistration\nwait 0.5\nshow\n"
            + "type " + Pages + "LoginPage/UserNameRegistration Ada\nclick " + Pages + "LoginPage/SubmitRegistration\nshow\nwait 3\nshow\n"
            + "send " + Pages + "RealsenseMissingPage Push\nwait 1\nclick " + Pages + "RealsenseMissingPage/Exit\nwait 1\n", "--debugging");
        string[] shows = output.Split("> show");
        Assert.Contains("pages: HudPage > ExperimentLoginPage > CreditsPage\n", shows[1]);
        Assert.Contains("sounds: CreditsMusic", shows[1]);
        Assert.Contains("CreditsScroll = 102", shows[1]);
        Assert.Contains("pages: HudPage > ExperimentLoginPage > PrivacyPage\n", shows[2]);
        Assert.DoesNotContain("CreditsMusic", shows[2]);

        // The face waits for Space, confirms with its sound, then pops.
        Assert.Contains("pages: HudPage > ExperimentLoginPage > FaceRecognitionPage\n", shows[3]);
        Assert.DoesNotContain("Confirmation", shows[3]);
        Assert.Contains("FaceRecognitionPage/gesture image/Confirmation/Check", shows[4]);
        Assert.Contains("sounds: Confirmation", shows[4]);
        Assert.Contains("pages: HudPage > ExperimentLoginPage > HandRecognitionPage\n", shows[5]);
        Assert.Contains("HandRecognitionPage/gesture image/Confirmation/Check", shows[5]);

        // A new user: no submit with an empty name, then the typed name is confirmed and set.
        Assert.Contains("pages: HudPage > ExperimentLoginPage > LoginPage\n", shows[6]);
        // Before registering, the user reads Unknown Player and the submit button stays off while
        // the name is empty.
        Assert.Contains("user: Unknown Player ", shows[6]);
        Assert.Contains("LoginPage/SubmitRegistration (off)", shows[6]);
        Assert.Contains("UserNameConfirmation = \"Ada\"", shows[7]);
        Assert.Contains("pages: HudPage > ExperimentLoginPage\n", shows[8]);
        Assert.Contains("user: Ada ", shows[8]);

        Assert.DoesNotContain("error:", output);
        Assert.EndsWith("quit\n", output);
        // Nine pieces mean eight shows, and the Exit click quits, so the output ends with quit.
        Assert.Equal(9, shows.Length);
    }
}
