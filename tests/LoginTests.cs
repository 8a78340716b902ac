/*
 * Drives the logins scene through taps and typing, and checks the result through PlayerPrefs, the
 * message text and the log. Post calls the catalogue server's account pages directly, to set up an
 * account or to check one. Each Catalogue.Run restarts the scene, so one test can make a second
 * attempt after the first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoginTests
{
    static string Message => Catalogue.Get<TextMesh>("trasparente/testo8").text;
    static float Y(string quad) => GameObject.Find(quad).transform.position.y;
    /// <summary>
    /// True once the log shows a failed load of the game scene, which is how these tests see that
    /// entry to the game was asked for.
    /// </summary>
    static bool GameAsked => Catalogue.Printed("Scene 'gioco_100' couldn't be loaded");

    /// <summary>
    /// Typed text goes to the last tapped field, so each Tap must come before its Type.
    /// </summary>
    static void Fill(string name, string password)
    {
        Host.Tap("LOGIN");
        Host.Type(name);
        Host.Tap("PASS");
        Host.Type(password);
    }

    static string Post(string page, params string[] fields)
    {
        var form = new WWWForm();
        // Fields come as name and value pairs, so an odd count throws on fields[i + 1].
        for (int i = 0; i < fields.Length; i += 2) form.AddField(fields[i], fields[i + 1]);
        return new WWW(Catalogue.Url + "DataBaseTest/" + page, form).text;
    }

    [Fact]
    public void LoggingInBringsTheKeptDataAndAWrongPasswordIsRefused()
    {
        // The kept data is a first value of 5, then 149 zeros (150 values in all), then one more
        // field, each closed by '#'. After login the first value lands in dati_0 and the extra
        // field in tempo_base_data.
        string dati = "#5#" + string.Concat(Enumerable.Repeat("0#", 149)) + "2026-12-14#";
        Assert.Equal("OK", Post("aggiungiGiocatore.php", "login", "ANNA", "password", "chiave"));
        Assert.Equal("OK", Post("salvaDati.php", "login", "ANNA", "password", "chiave", "dati", dati));
        Catalogue.Run("logins", "frames:3");
        // The name is typed in lower case while the account is upper case, and the later success
        // shows that the two still match.
        Fill("anna", "sbagliata");
        Host.Tap("CONFERMA_LOGIN");
        Host.Frame();
        Assert.Equal("ATTENDERE", Message);
        // The first frame after the tap shows the waiting text and the second shows the refusal.
        Host.Frame();
        Assert.Equal("LOGIN ERROR", Message);
        Host.Tap("PASS");
        Host.Type("x");
        // The password pref holds the characters as typed, and tapping PASS again appends to them.
        Assert.Equal("sbagliatax", PlayerPrefs.GetString("password"));
        Catalogue.Run("logins", "frames:3");
        Fill("anna", "chiave");
        Host.Tap("CONFERMA_LOGIN");
        Host.Frames(2);
        Assert.Equal(5, PlayerPrefs.GetInt("dati_0"));
        Assert.Equal("2026-12-14", PlayerPrefs.GetString("tempo_base_data"));
        Assert.Equal(1, PlayerPrefs.GetInt("logins_corretto"));
        Assert.True(GameAsked);
    }

    [Fact]
    public void RegisteringMakesTheAccountAndLogsInButNotTwice()
    {
        Catalogue.Run("logins", "frames:3");
        Host.Tap("REGISTRATI");
        Fill("mario", "segreta");
        Host.Frame();
        // The register button keeps this y until the second password is typed, then moves to
        // -0.28.
        Assert.Equal(30.46f, Y("REGISTRA_LOGIN"));
        Host.Tap("PASS2");
        Host.Type("segreta");
        Host.Frame();
        Assert.Equal(-0.28f, Y("REGISTRA_LOGIN"));
        Host.Tap("REGISTRA_LOGIN");
        Host.Frames(4);
        // The server now accepts a login for the new account, and its reply starts with this
        // prefix.
        Assert.Equal("OK  #0#", Post("login.php", "login", "MARIO", "password", "segreta").Substring(0, 7));
        // A new account gets the same fresh values that a guest gets.
        Assert.Equal(1, PlayerPrefs.GetInt("dati_0"));
        Assert.Equal(99, PlayerPrefs.GetInt("dati_2"));
        Assert.True(GameAsked);
        Catalogue.Run("logins", "frames:3");
        Host.Tap("REGISTRATI");
        Fill("mario", "altra");
        Host.Tap("PASS2");
        Host.Type("altra");
        Host.Frame();
        Assert.True(Host.Tap("REGISTRA_LOGIN"));
        Host.Frames(2);
        Assert.Equal("NOME GIA IN USO", Message);
        // This holds only because the second Run starts a fresh log, since the first registration
        // did ask for the game.
        Assert.False(GameAsked);
    }

    [Fact]
    public void AGuestEntersWithFreshData()
    {
        Catalogue.Run("logins", "frames:3");
        Host.Tap("GUEST");
        Assert.Equal("OSPITE", PlayerPrefs.GetString("nickname"));
        Assert.Equal("OSPITE", PlayerPrefs.GetString("password"));
        Assert.Equal(new[] { 1, 99, 99, 0, 0 }, Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetInt("dati_" + i)));
        // The -1 default shows that dati_149 was written, so all 150 values from index 0 to 149
        // are set.
        Assert.Equal(0, PlayerPrefs.GetInt("dati_149", -1));
        Assert.True(GameAsked);
    }

    [Fact]
    public void BackLeavesTheRegistration()
    {
        Catalogue.Run("logins", "frames:3");
        Host.Tap("REGISTRATI");
        Host.Frame();
        Assert.Equal(-0.04f, Y("PASS2"));
        Host.Tap("BACK");
        Host.Frame();
        Assert.Equal(30.46f, Y("PASS2"));
        Assert.Equal(-0.28f, Y("REGISTRATI"));
    }

    [Fact]
    public void WithTheServerDownTheServerErrorShows()
    {
        // Program.Run is called directly so that the unused port from Catalogue.Down takes the
        // place of the catalogue server.
        Program.Run("--server", Catalogue.Down, "logins", "frames:3");
        Assert.Equal("ERRORE DEL SERVER", Message);
    }
}
