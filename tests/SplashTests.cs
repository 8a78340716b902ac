/*
 * Runs the splash scene and checks it after 60 frames: the logo when the server answers, or a
 * connection-error image and text when it is down. In both cases the scene moves on to inizio 100
 * frames later.
 */
using UnityEngine;
using Xunit;

public class SplashTests
{
    [Fact]
    public void TheLogoFadesInScaledToItsProportionsThenTheMenuLoads()
    {
        Catalogue.Run("azienda", "frames:60");
        var quad = GameObject.Find("Quad");
        Assert.Equal("logo_azienda.jpg 1024x512", quad.GetComponent<Renderer>().material.mainTexture.ToString());
        // The 1024x512 logo keeps its 2:1 proportion, giving 20.64 by 10.32.
        Assert.Equal(20.64f, quad.transform.localScale.x, 2);
        Assert.Equal(10.32f, quad.transform.localScale.y, 2);
        Assert.Equal("", Catalogue.Get<TextMesh>("testo_3d(Clone)").text);
        Host.Frames(100);
        Assert.Equal("inizio", Host.Scene);
    }

    [Fact]
    public void WithTheServerDownTheSplashShowsTheConnectionErrorAndGoesOn()
    {
        Program.Run("--server", Catalogue.Down, "azienda", "frames:60");
        Assert.Equal("no_connection", GameObject.Find("Quad").GetComponent<Renderer>().material.mainTexture.name);
        Assert.Equal("Errore di connessione\ncollegarsi a una Rete", Catalogue.Get<TextMesh>("testo_3d(Clone)").text);
        Host.Frames(100);
        Assert.Equal("inizio", Host.Scene);
    }
}
