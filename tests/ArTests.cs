using System.Linq;
using UnityEngine;
using Xunit;

public class ArTests
{
    /// <summary>
    /// Null when no object has that path, for example before the model has loaded.
    /// </summary>
    static Transform Model => GameObject.Find("PlaneManager/riferimento_3d/oggetto_3d_base")?.transform;
    static string Material(string part) => Catalogue.Get<Renderer>("PlaneManager/riferimento_3d/oggetto_3d_base/" + part).sharedMaterial.name;
    /// <summary>
    /// A substring match on the last frame's GUI lines, so a label drawn in an earlier frame counts
    /// only if it is drawn again.
    /// </summary>
    static bool Drawn(string text) => GUI.Drawn.Any(g => g.Contains(text));

    // The first category's product, chosen in the menu, as far as the scene ar.
    static void Ar(int product = 0, params string[] options)
    {
        // Options go ahead of the server and scene arguments. A scene load takes effect only at
        // the end of a frame, so the loop below runs frames until Host.Scene reads ar.
        Program.Run(options.Concat(new[] { "--server", Catalogue.Url, "menu_principale", "frames:3", "tap:avvia", "frames:3", "tap:lista 0", "frames:6", "tap:lista " + product }).ToArray());
        while (Host.Scene != "ar") Host.Frame();
    }

    // Loaded and placed on the floor.
    static void Placed()
    {
        Ar();
        Host.Frames(8);
        // Host.Tap runs two frames, one with the finger down (Began) and one with it lifted
        // (Ended). Screen y counts from the bottom, so 400 becomes GUI y 1080 - 400 = 680.
        Host.Tap(960, 400);
        Host.Frame();
    }

    [Fact]
    public void TheBarShowsTheProductsAndTheModelLoadsWithItsFirstColours()
    {
        Ar();
        Host.Frame();
        Assert.True(Drawn("\"Modello in caricamento\""));
        Host.Frames(8);
        Assert.True(Drawn("divano_aria.jpg 400x200") && Drawn("divano_nuvola.jpg 300x200"));
        Assert.False(Drawn("Modello in caricamento"));
        // Before a tap on the floor the model is kept at height 5000, the same value the move test
        // expects after the model is hidden.
        Assert.Equal(5000, Model.position.y);
        Assert.Equal("seduta1", Material("seduta"));
        Assert.Equal("schienale1", Material("schienale"));
    }

    [Fact]
    public void ATapOnTheFloorPlacesTheModelAndTheButtonsShow()
    {
        Placed();
        var floor = Camera.main.ScreenPointToRay(new Vector3(960, 400, 0));
        // The ray meets the floor plane y = 0 at distance -origin.y / direction.y. For example,
        // origin.y 1.5 and direction.y -0.3 give a distance of 5.
        var expected = floor.GetPoint(-floor.origin.y / floor.direction.y);
        Assert.Equal(expected.z, Model.position.z, 3);
        Assert.Equal(0, Model.position.y, 3);
        Assert.True(Drawn("DrawTexture [1651.2,950.4 108x108] video"));
        Assert.True(Drawn("DrawTexture [1532.4,950.4 108x108] color"));
    }

    [Fact]
    public void DragTurnsPinchScalesTwistTurnsAndTheArrowsTurnAndScale()
    {
        Placed();
        // Eleven finger frames 20 px apart, then a release frame.
        Host.Drag(900, 500, 1100, 500);
        Assert.Equal(-50, Model.localEulerAngles.y, 2);
        // Two fingers at 960 ± h, with h going from 100 to 200 over the steps. The second pinch
        // runs h from 700 down to 50.
        Host.Pinch(960, 500, 200, 400);
        Assert.Equal(1.2f, Model.localScale.x, 3);
        Host.Frame();
        Host.Pinch(960, 500, 1400, 100);
        Assert.Equal(0.1f, Model.localScale.x, 3);
        Host.Frame();
        // The fingers stay 150 px either side of (960, 500) on a line that turns 3° each frame.
        // Eleven frames give 30° in all, which takes the yaw from -50 to the asserted -20.
        Host.Gesture(Enumerable.Range(0, 11).Select(k =>
        {
            float a = k * 3 * Mathf.Deg2Rad, dx = 150 * System.MathF.Cos(a), dy = 150 * System.MathF.Sin(a);
            return new[] { new Vector2(960 + dx, 500 + dy), new Vector2(960 - dx, 500 - dy) };
        }).ToArray());
        Assert.Equal(-20, Model.localEulerAngles.y, 1);
        // Host.Key holds the key for that many frames and reports GetKeyDown only in the first of
        // them.
        Host.Key(KeyCode.RightArrow, 2);
        Host.Key(KeyCode.UpArrow, 1);
        Host.Frame();
        Assert.Equal(-10, Model.localEulerAngles.y, 1);
        Assert.Equal(0.1f * 1.03f + 0.001f, Model.localScale.x, 4);
    }

    [Fact]
    public void InfoShowsTheModelsLinesUntilTappedAgain()
    {
        Placed();
        // x 1705 and GUI y 1080 - 75 = 1005 fall inside the 108-pixel square drawn at 1651.2,950.4
        // in the placement test.
        Host.Tap(1705, 75);
        Host.Frames(5);
        Assert.True(Drawn("\"\\nLarghezza 220 cm\\nProfondita 95 cm\\nAltezza 80 cm\\n\""));
        Host.Tap(1705, 75);
        Host.Frames(5);
        Assert.False(Drawn("Larghezza"));
    }

    [Fact]
    public void ColourListsThePartsAndASwatchRecoloursItsPart()
    {
        Placed();
        // GUI y 1005 at x 1586 falls inside the square drawn at 1532.4,950.4.
        Host.Tap(1586, 75);
        Host.Frames(4);
        Assert.True(Drawn("Label [1536,124.7 384x101.3] \"seduta\"") && Drawn("Label [1536,226 384x101.3] \"schienale\""));
        Host.Tap(1700, 905);
        Host.Frames(3);
        Assert.True(Drawn("texture_seduta_1.jpg 64x64") && Drawn("texture_seduta_2.jpg 64x64"));
        Assert.True(Drawn("cerchio 64x64 RGBA(0.784, 0.118, 0.118, 1)"));
        Host.Tap(288, 859);
        Host.Frame();
        Assert.True(Drawn("\"Materiale in caricamento\""));
        Host.Frames(3);
        Assert.Equal("seduta2", Material("seduta"));
        Host.Tap(96, 667);
        Host.Frames(3);
        Assert.Equal("seduta3", Material("seduta"));
        Host.Tap(1700, 804);
        Host.Frames(3);
        Host.Tap(288, 859);
        Host.Frames(3);
        Assert.True(Drawn("\"Materiale non esiste\""));
        Assert.Equal("schienale1", Material("schienale"));
    }

    [Fact]
    public void MoveHidesTheModelUntilTheNextTapOnTheFloor()
    {
        Placed();
        Host.Tap(960, 108);
        Host.Frames(5);
        Assert.Equal(5000, Model.position.y);
        Host.Tap(700, 300);
        Host.Frame();
        Assert.Equal(0, Model.position.y, 3);
    }

    [Fact]
    public void TheScreenshotIsTakenWithTheGuiOffScreen()
    {
        Placed();
        Host.Tap(1824, 75);
        // Waits at most ten frames for the capture line to be printed.
        for (int i = 0; i < 10 && !Catalogue.Printed("CaptureScreenshot"); i++) Host.Frame();
        Assert.True(Catalogue.Printed("CaptureScreenshot"));
        var shot = GUI.Drawn.Single(g => g.EndsWith(" screenshot 64x64"));
        // Splitting "DrawTexture [x,y wxh] screenshot 64x64" on commas and spaces puts y at index
        // 2. A y above 4000 lies well below the 1080-pixel screen.
        Assert.True(float.Parse(shot.Split(',', ' ')[2], System.Globalization.CultureInfo.InvariantCulture) > 4000, shot);
    }

    [Fact]
    public void AnotherProductInTheBarComesBackThroughReset()
    {
        Placed();
        // GUI y 1080 - 1050 = 30, the top of the screen.
        Host.Tap(360, 1050);
        Host.Frames(2);
        Assert.Equal("reset", Host.Scene);
        Host.Frames(5);
        Assert.Equal("ar", Host.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("che_tipologia"));
        Host.Frames(5);
        Assert.True(Drawn("\"Manca il file 3D\""));
    }

    [Fact]
    public void TheLogoGoesBackToTheMenu()
    {
        Placed();
        Host.Tap(200, 75);
        Host.Frames(4);
        Assert.Equal("menu_principale_reset", Host.Scene);
        Host.Frames(5);
        Assert.Equal("menu_principale", Host.Scene);
    }

    [Fact]
    public void WithoutGroundPlaneTheViewSaysSoAndHidesTheBarAndButtons()
    {
        Ar(0, "--no-ground-plane");
        Host.Frames(8);
        Assert.True(Drawn("\"Funzione non supportata\\nsul tuo dispositivo\""));
        Assert.False(Drawn("barra_sopra_ar") || Drawn("divano_aria.jpg"));
        // A y of 3000 puts these buttons below the 1080-pixel screen.
        Assert.True(GUI.Drawn.Where(g => g.Contains(" video ") || g.Contains(" color ")).All(g => g.Contains(",3000 ")));
    }

    [Fact]
    public void VuforiaSetsContinuousFocusAndTheCameraQuadShowsTheDeviceCameraUntilTheSceneGoes()
    {
        Ar();
        Host.Frame();
        Assert.True(Catalogue.Printed("SetFocusMode FOCUS_MODE_CONTINUOUSAUTO"));
        Assert.Equal("WebCamTexture", Catalogue.Get<Renderer>("ARCamera/quad_camera_render").sharedMaterial.mainTexture.name);
        Assert.False(Catalogue.Printed("WebCamTexture.Stop"));
        // StartScene clears the objects and builds the new scene at once, without running a frame,
        // so the stop is printed before the next assert.
        Host.StartScene("reset");
        Assert.True(Catalogue.Printed("WebCamTexture.Stop"));
    }

    [Fact]
    public void EachOfAHundredAndOnePartsGetsItsMaterial()
    {
        var parts = Enumerable.Range(0, 101).Select(i => "p" + i).ToArray();
        // Parts p0 to p100 make 101 in all, each with its own material file. The server is
        // disposed when the test ends.
        using var server = Catalogue.Serve(out string url, parts.Select(p => ("oggetti_3d_android/molti/" + p + "1.unity3d", "material " + p + "1 1 1 1 1"))
            .Append(("oggetti_3d_android/molti/modello.unity3d", "object modello\n " + string.Join("\n ", parts)))
            .Append(("elenco_prodotti/elenco_Molti.php", "#Molti\nmolti/modello\n")).ToArray());
        Program.Run("ar");
        PlayerPrefs.SetString("path", url);
        PlayerPrefs.SetString("nome_tipologia", "Molti");
        Host.Frames(6);
        // Compares in order, so every part must carry the material named after it.
        Assert.Equal(parts.Select(p => p + "1"), parts.Select(Material));
    }
}
