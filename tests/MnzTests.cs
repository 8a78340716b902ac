/*
 * Checks model loading in the AR view. carica_file reads a text model and builds nodes with
 * meshes, materials and textures under PlaneManager/riferimento_3d, and GUI_2d_scroll marks the
 * model loaded once its textures arrive. Load serves one model on its own server and starts the
 * read by hand, so a broken model can be seen to end with an InvalidDataException in the log.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class MnzTests
{
    const string Root = "PlaneManager/riferimento_3d/poltrona(Clone)";
    static bool Drawn(string text) => GUI.Drawn.Any(g => g.Contains(text));

    static carica_file Loader() => GameObject.Find("ARCamera").GetComponent<carica_file>();

    [Fact]
    public void TheTextModelIsBuiltWithItsNodesMeshesAndTexturesAndTurnsWithTheArrows()
    {
        // The model's numbers have decimal points, read the same under a locale with a decimal comma.
        var locale = CultureInfo.CurrentCulture;
        // The finally block restores the locale even if Run throws.
        CultureInfo.CurrentCulture = new CultureInfo("it-IT");
        // Goes from the menu into the first category, takes its second product into the AR view,
        // then the mnz command loads the poltrona model.
        try { Catalogue.Run("menu_principale", "frames:3", "tap:avvia", "frames:3", "tap:lista 0", "frames:6", "tap:lista 1", "frames:12", "mnz:mnz/,poltrona", "frames:1"); }
        finally { CultureInfo.CurrentCulture = locale; }
        Assert.True(Drawn("\"Modello in caricamento\""));
        var schienale = GameObject.Find(Root + "/seduta/perno/schienale");
        Assert.Equal("perno", schienale.transform.parent.name);
        Assert.Equal(-80, schienale.transform.localEulerAngles.x);
        Assert.Equal(0.3f, schienale.transform.localPosition.y);
        var mesh = schienale.GetComponent<MeshFilter>().mesh;
        Assert.Equal(new Vector3(0.5f, 0, 0.5f), mesh.vertices[2]);
        Assert.Equal(new Vector2(1, 1), mesh.uv[2]);
        // Two triangles over four vertices make one quad, and its normal points up along y.
        Assert.Equal(new[] { 0, 2, 1, 0, 3, 2 }, mesh.triangles);
        Assert.Equal(1, mesh.normals[0].y, 4);
        Assert.Equal("RGBA(0.6, 0.3, 0.2, 1)", schienale.GetComponent<Renderer>().material.color.ToString());
        // The textures arrive two frames later, and until then the loading text stays drawn.
        Host.Frames(2);
        var seduta = Catalogue.Get<Renderer>(Root + "/seduta").sharedMaterial;
        Assert.Equal("poltrona_colore1.jpg", seduta.mainTexture.name);
        Assert.Equal("poltrona_ao.jpg", seduta.GetTexture("_OcclusionMap").name);
        Assert.Equal(new Color(0.9f, 0.8f, 0.7f, 1), seduta.color);
        Assert.Equal(1, GameObject.Find("ARCamera").GetComponent<GUI_2d_scroll>().modello_caricato);
        Assert.False(Drawn("Modello in caricamento"));
        Host.Key(KeyCode.LeftArrow, 2);
        Host.Key(KeyCode.DownArrow, 1);
        Host.Frame();
        // Two LeftArrow steps turn the model to -10 about y, and one DownArrow step scales it to
        // 0.97.
        Assert.Equal(-10, GameObject.Find(Root).transform.localEulerAngles.y);
        Assert.Equal(0.97f, GameObject.Find(Root).transform.localScale.x, 4);
    }

    [Theory]
    [InlineData("mnz 1\nrotto\n1\nseduta\nrotto(Clone)\n\n\n\n\n0\n0\n0\n0\n0\n0\n0\n0\n1\n1\n0\n1\n1\n1\n1\n1\n1\n0\n0\n0\n0\n0\n0\n0\n0\n0\n0\n0\n0\n0\n9\n", "Indice di vertice non valido: 9")]
    [InlineData("mnz 1\nrotto\n100\n", "Numero di oggetti non valido: 100")]
    public void ABrokenModelStopsWithItsErrorPrinted(string model, string error)
    {
        using var server = Load(model);
        // The error reaches the log with its exception type name instead of escaping the run.
        Assert.True(Catalogue.Printed("System.IO.InvalidDataException: " + error));
    }

    [Fact]
    public void AModelWithoutTexturesIsLoadedAtOnce()
    {
        using var server = Load("mnz 1\nnudo\n0\nseduta\nnudo(Clone)\n\n\n\n\n0\n0\n0\n0\n0\n0\n0\n0\n1\n1\n0\n1\n1\n1\n1\n0\n0\n0\n0\n0\n0\n0\n0\n\n\n");
        // With no textures the node exists right after Load, and one more frame sets
        // modello_caricato.
        Assert.NotNull(GameObject.Find("PlaneManager/riferimento_3d/nudo(Clone)/seduta"));
        Host.Frame();
        Assert.Equal(1, GameObject.Find("ARCamera").GetComponent<GUI_2d_scroll>().modello_caricato);
    }

    // The model file, served on its own, read by the AR view's carica_file.
    static ReplacementServer Load(string model)
    {
        var server = Catalogue.Serve(out string url, ("oggetti_3d/modello.php", model));
        Program.Run("ar");
        // The path pref is set to this server's url after the AR scene starts and one frame before
        // the read begins.
        PlayerPrefs.SetString("path", url);
        Host.Frame();
        Loader().StartCoroutine(Loader().leggi_data_mnz("", "modello"));
        Host.Frame();
        // The caller's using statement disposes the server after its assertions.
        return server;
    }
}
