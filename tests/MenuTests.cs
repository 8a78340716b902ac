/*
 * Drives the main menu against the catalogue server. Categories and products fill the "lista N"
 * rows with text and images, and the top bar leads back. A product opens the AR scene, and the
 * other buttons open a movie, a web view or addresses, which are checked through the log.
 * Categories() is the common start for the list tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static string Text(string path) => Catalogue.Get<TextMesh>(path).text;
    /// <summary>
    /// Name of the texture on a row's image renderer.
    /// </summary>
    static string Image(int row) => Catalogue.Get<Renderer>("ARCamera/lista " + row + "/lista grafica" + row).sharedMaterial.mainTexture.name;
    static float RowY(int row) => GameObject.Find("ARCamera/lista " + row).transform.position.y;

    /// <summary>
    /// The first three frames let the menu start, and after the tap three more let the category
    /// list arrive.
    /// </summary>
    static void Categories() => Catalogue.Run("menu_principale", "frames:3", "tap:avvia", "frames:3");

    [Fact]
    public void AvviaListsTheCategoriesWithTheirImagesAndADragScrollsThem()
    {
        Categories();
        Assert.Equal("Divani", Text("ARCamera/lista 0/oggetto_lista_verticale_testo0"));
        Assert.Equal("Sedie", Text("ARCamera/lista 2/oggetto_lista_verticale_testo2"));
        Assert.Equal("divani.jpg", Image(0));
        // Sedie has no image of its own, so its row shows the texture named noimage.
        Assert.Equal("noimage", Image(2));
        float before = RowY(0);
        // This is a vertical drag of 400, from y 300 to 700, and five frames later row 0 must
        // stand more than 0.1 higher.
        Host.Drag(1200, 300, 1200, 700);
        Host.Frames(5);
        Assert.True(RowY(0) > before + 0.1f);
    }

    [Fact]
    public void ACategoryShowsItsProductsAndTheBarLeadsBack()
    {
        Categories();
        Host.Tap("lista 0");
        // Six frames let the product list and its images load.
        Host.Frames(6);
        Assert.Equal("Divano Aria", Text("ARCamera/lista 0/oggetto_lista_verticale_testo0"));
        // Each description line is followed by a newline.
        Assert.Equal("Divano a tre posti\nTessuto sfoderabile\n", Text("ARCamera/lista 0/oggetto_lista_verticale_testo 2 0"));
        Assert.Equal("divano_aria.jpg", Image(0));
        Assert.Equal("Divani", Text("ARCamera/barra sopra/testo_3d barra(Clone)"));
        Assert.Equal("Torna indietro", Text("ARCamera/barra sopra/testo_3d barra_sx(Clone)"));
        // Tap returns whether a button was hit, so a missing back button fails here.
        Assert.True(Host.Tap("barra sopra indietro"));
        Host.Frames(2);
        Assert.Equal("Tavoli", Text("ARCamera/lista 1/oggetto_lista_verticale_testo1"));
        Assert.Equal("Seleziona Categoria", Text("ARCamera/barra sopra/testo_3d barra(Clone)"));
    }

    [Fact]
    public void AListOfFiftyOneProductsShowsEveryImageAndKeepsEachProductsLinesToItself()
    {
        // A product starts with '#' and its name, then a path line, then description lines or an
        // image line starting with '$'. The first product has 11 description lines and no image,
        // and each of the other 50 has one image, for 51 rows in all.
        string list = "#Divano Lungo\ndivani/lungo\n" + string.Concat(Enumerable.Range(1, 11).Select(k => "riga " + k + "\n"))
            + string.Concat(Enumerable.Range(1, 50).Select(k => "#Divano " + k + "\ndivani/d" + k + "\n$divano_aria.jpg\n"));
        // The null text copies the image from the sample catalogue, so every image line points to
        // a real file. The using statement disposes the server at the end.
        using var server = Catalogue.Serve(out string url, ("produttore_associato/elenco_categorie/elenco_categorie.php", "elenco categorie\nDivani\n"),
            ("produttore_associato/elenco_prodotti/elenco_Divani.php", list), ("produttore_associato/elenco_prodotti/Divani/divano_aria.jpg", null));
        Program.Run("--server", url, "menu_principale", "frames:3", "tap:avvia", "frames:3", "tap:lista 0", "frames:6");
        // Only the first nine of the eleven lines are shown.
        Assert.Equal(string.Concat(Enumerable.Range(1, 9).Select(k => "riga " + k + "\n")), Text("ARCamera/lista 0/oggetto_lista_verticale_testo 2 0"));
        // None of row 0's lines spill into row 1.
        Assert.Equal("", Text("ARCamera/lista 1/oggetto_lista_verticale_testo 2 1"));
        // Row 50, the last product, still gets its image.
        Assert.Equal("divano_aria.jpg", Image(50));
    }

    [Fact]
    public void AProductHandsItselfToTheArView()
    {
        Categories();
        Host.Tap("lista 0");
        Host.Frames(6);
        Host.Tap("lista 1");
        Host.Frames(4);
        // The second product of Divani hands over to the AR scene, with che_tipologia and
        // nome_tipologia set in PlayerPrefs.
        Assert.Equal("ar", Host.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("che_tipologia"));
        Assert.Equal("Divani", PlayerPrefs.GetString("nome_tipologia"));
    }

    [Fact]
    public void AziendaPlaysTheCompanyVideoAndComesBack()
    {
        Catalogue.Run("menu_principale", "frames:3", "tap:azienda", "frames:1");
        Assert.Equal("youtube", Host.Scene);
        // The movie request reaches the log as a PlayFullScreenMovie line followed by its address.
        Assert.True(Catalogue.Printed("PlayFullScreenMovie http://127.0.0.1:8080/produttore_associato/video/azienda.mp4"));
        Host.Frames(4);
        Assert.Equal("menu_principale", Host.Scene);
        // Started on its own, the youtube scene also returns to the menu on a screen tap.
        Host.StartScene("youtube");
        Host.Tap(10, 10);
        Assert.Equal("menu_principale", Host.Scene);
    }

    [Fact]
    public void TheStoresAndTheVideoPageOpenInTheWebViewAndAvviaTakesItDown()
    {
        Catalogue.Run("menu_principale", "frames:3", "tap:punti vendita", "frames:1");
        var view = GameObject.Find("ARCamera").GetComponent<UniWebView>();
        Assert.Equal("http://127.0.0.1:8080/produttore_associato/negozi/mappa.html?centro=0,raggio=50,0&vista=elenco", view.Url);
        Assert.True(view.Shown);
        Host.Tap("video");
        Assert.Equal("http://127.0.0.1:8080/produttore_associato/video/index.html", view.Url);
        Host.Tap("avvia");
        // Unity's == reports true for a destroyed component, so the web view is gone, and its last
        // log line is the hide.
        Assert.True(view == null);
        Assert.Equal("UniWebView hide", Host.Log.Last(l => l.StartsWith("UniWebView")));
    }

    [Fact]
    public void ContattiShowsTheCallWhereAndMailButtonsAndEachOpensItsAddress()
    {
        Catalogue.Run("menu_principale", "frames:3", "tap:contatti", "frames:1");
        // Labels testo8 to testo10 sit under call, dove and mail in that order, and i - 8 picks
        // the parent.
        Assert.Equal(new[] { "Chiama", "Dove siamo", "Scrivici" }, new[] { 8, 9, 10 }.Select(i => Text("ARCamera/" + new[] { "call", "dove", "mail" }[i - 8] + "/testo" + i)));
        foreach (var button in new[] { "call", "dove", "mail", "fb", "in", "www" }) Assert.True(Host.Tap(button), button);
        // The six OpenURL lines must appear in tap order, and Substring(8) drops the
        // eight-character "OpenURL " prefix.
        Assert.Equal(new[] { "tel:+390000000000", "http://127.0.0.1:8080/produttore_associato/video/azienda.mp4", "mailto:info@azienda.example",
            "https://facebook.example/azienda", "https://linkedin.example/azienda", "https://www.azienda.example/" },
            Host.Log.Where(l => l.StartsWith("OpenURL ")).Select(l => l.Substring(8)));
    }

    [Fact]
    public void ConnectionErrorsComeOnThePanel()
    {
        Program.Run("--server", Catalogue.Down, "menu_principale", "frames:3");
        // With no server the panel sits at y 0 and shows the category error text.
        Assert.Equal("Errore di connessione\nnon trovo categorie generale", Text("ARCamera/errore_connessione(Clone)/testo_3d_errore(Clone)"));
        Assert.Equal(0, GameObject.Find("ARCamera/errore_connessione(Clone)").transform.position.y);
        Categories();
        // A successful load leaves the panel at y 30.
        Assert.Equal(30, GameObject.Find("ARCamera/errore_connessione(Clone)").transform.position.y);
        Host.Tap("lista 2");
        Host.Frames(6);
        // Opening Sedie fails to find its product list, so the panel returns to y 0 and names the
        // category.
        Assert.Equal("Errore di connessione\nnon trovo elenco: Sedie", Text("ARCamera/errore_connessione(Clone)/testo_3d_errore(Clone)"));
        Assert.Equal(0, GameObject.Find("ARCamera/errore_connessione(Clone)").transform.position.y);
    }
}
