/*
 * Builds and drives a Unity 3D menu scene: a side panel of quads with text labels, a vertically
 * scrolling list filled from text downloaded over HTTP, a title bar above the list, and an in-app
 * web view. Start creates the fixed objects and launches two downloads. The category download
 * later builds the list and the bar. Update then runs a fixed sequence each frame: side-menu
 * layout, list layout, bar, touch scrolling, raycast clicks, web view control and the error
 * banner. Click handlers only set fields (link_web, pagina_web_attiva, partenza_web, countdowns);
 * later steps in the same or a later frame act on them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using UnityEngine.XR;
using System.Linq;
using System.Globalization;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;


/// <summary>
/// All objects are laid out in this object's local space. Hidden objects are not disabled: they are
/// parked far away, at x or y 100, or at y 30 for the error banner. Their colliders then stay out
/// of the raycasts.
/// </summary>
public class menu : MonoBehaviour
{
	/// <summary>
	/// px/py is the point the first touch's ray hit; pxo/pyo is the previous frame's point, or
	/// -1000 when no finger is down. spostamento_y is the per-frame scroll speed. click_possibile
	/// is set to 1 by a drag and drops by 1 on each frame without a touch.
	/// </summary>
	private float xm, ym, px, py, pxo, pyo, click_possibile, spostamento_y;
	public float umo_x, umo_y;
	/// <summary>
	/// spostamento_sx2 is the aspect ratio minus 4/3, so it is 0 at 4:3 and about 0.444 at 16:9.
	/// Most horizontal offsets scale with it.
	/// </summary>
	float risoluzione_x, risoluzione_y, rapporto_risoluzione, spostamento_sx, spostamento_sx2;

	/// <summary>
	/// lingua picks the Resources text asset "testi/" + lingua; at its default of 0 that is
	/// testi/0.
	/// </summary>
	int lingua, attivazione;
	Color colore_bianco;
	/// <summary>
	/// fase_menu 0 shows the list, 1 shows the contacts panel, and 4 is the starting state.
	/// tipologia_lista 0 is the category list and 1 is the product list of category
	/// tipologia_numero.
	/// </summary>
	int fase_menu, numero_elenco_generale, numero_elenco_tipologia, tipologia_lista, tipologia_numero;

	float riposiziona_x;
	/// <summary>
	/// Only slot 0 drives scrolling; slots 0 to 3 are reset each frame.
	/// </summary>
	float[] touch_x = new float[15];
	float[] touch_y = new float[15];
	float[] touch_rx = new float[15];
	float[] touch_ry = new float[15];
	float[] touch_xo = new float[15];
	float[] touch_yo = new float[15];
	/// <summary>
	/// ogg slots: 0 is the panel background, 1 to 4 and 15 are text buttons, 5 to 7 are social
	/// icons, 8 to 10 are contact icons, 11 is the logo, and 12 to 14 are separator lines.
	/// </summary>
	GameObject[] ogg = new GameObject[20];
	float[] ogg_x = new float[20];
	float[] ogg_y = new float[20];
	float[] ogg_y2 = new float[20];
	float[] ogg_z = new float[20];
	float[] ogg_dx = new float[20];
	float[] ogg_dy = new float[20];
	float scala_logo = 4.5f;
	float[] pos_x = new float[10];
	float[] pos_x2 = new float[10];
	GameObject[] testo_3d = new GameObject[20];
	/// <summary>
	/// toccato_ogg holds this frame's hover flags: ogg indices for menu items, 20 for the back
	/// button, 100 + row for list rows. toccato_ogg2 marks selected rows and persists until
	/// resetta_txt clears it.
	/// </summary>
	int[] toccato_ogg = new int[250];
	int[] toccato_ogg2 = new int[250];
	/// <summary>
	/// Uses the same indexing as toccato_ogg and keeps each item's current color between frames.
	/// </summary>
	Color[] colore_lerp = new Color[250];
	string[] testo_lingua = new string[300];

	/// <summary>
	/// Base URL for every download; Start also stores it in PlayerPrefs under "path".
	/// </summary>
	public string path = "https://www.galbevia.example/produttore_associato/";
	string[] elenco_generale = new string[500];
	string[] elenco_generale_path_texture = new string[500];
	/// <summary>
	/// Cached per-row image materials, indexed by row number in whichever list loaded them.
	/// </summary>
	Material[] elenco_generale_texture = new Material[300];
	int[] elenco_generale_texture_caricata = new int[300];

	string[] elenco_tipologia = new string[500];
	string[] elenco_tipologia_path_texture = new string[500];

	GameObject[] oggetto_lista_verticale = new GameObject[300];
	float[] oggetto_lista_verticale_x = new float[300];
	float[] oggetto_lista_verticale_y = new float[300];
	float[] oggetto_lista_verticale_z = new float[300];
	float[] oggetto_lista_verticale_dx = new float[300];
	float[] oggetto_lista_verticale_dy = new float[300];
	float[] oggetto_lista_verticale_dx_testo = new float[300];

	GameObject[] oggetto_lista_verticale_testo = new GameObject[300];
	GameObject[] oggetto_lista_verticale_testo2 = new GameObject[300];
	GameObject[] oggetto_lista_verticale_grafica = new GameObject[300];
	float[] oggetto_lista_verticale_grafica_dx = new float[300];
	float[] oggetto_lista_verticale_grafica_dy = new float[300];
	string[] oggetto_lista_verticale_str = new string[300];
	string[] oggetto_lista_verticale_image_str = new string[300];

	string[] oggetto_lista_verticale_sotto_categorie_image_str = new string[300];
	/// <summary>
	/// Ten feature slots per product row. resetta_txt clears the first 3000, which covers 300 rows.
	/// </summary>
	string[] oggetto_lista_verticale_caratteristiche_str = new string[5000];

	/// <summary>
	/// Indexed by tipologia_lista, so the category list and the product list each keep their own
	/// scroll offset.
	/// </summary>
	float[] creazione_lista_verticale_scroll = new float[20];
	int creazione_lista_verticale_oggetti = -1;

	/// <summary>
	/// Stays -1 until crea_barra_sopra first runs; until then aggiorna_barra does nothing.
	/// </summary>
	int creato_barra_sopra = -1;
	/// <summary>
	/// Index of the last list row, not a count. -1 means an empty list, and the row loops use
	/// &lt;=.
	/// </summary>
	int numero_oggetti_lista = -1;

	/// <summary>
	/// Slot 0 is the bar, 1 the back button, 2 the title text and 3 the back label; 1 to 3 are
	/// children of 0.
	/// </summary>
	GameObject[] barra_sopra = new GameObject[6];


	float tempo_colore = 0.2f;

	/// <summary>
	/// Filled with empty strings, so the != string.Empty checks in the link handlers are false
	/// before info_base2.php arrives. The handlers read fixed line indices from it.
	/// </summary>
	string[] info_base = Enumerable.Repeat(string.Empty, 20).ToArray();
	string[] info_negozi = new string[500];
	string link_web = string.Empty;
	string currentUrl = string.Empty;
	/// <summary>
	/// Default scale, replaced by a "#valore_scala" line in info_base2.php.
	/// </summary>
	float scala_generale_oggetti_3d = 2000;
	GameObject base_inizio, base_assistenza;
	UniWebView _webView;
	/// <summary>
	/// partenza_web 0 means a load is pending and 10 means already loaded. pagina_web_attiva 1
	/// keeps the web view shown, 0 asks controllo_pagina_web to tear it down, and -1 means it is
	/// gone.
	/// </summary>
	int partenza_web = 0;
	int pagina_web_attiva = 0;
	string _errorMessage = null;

	/// <summary>
	/// 0 means no error, 1 a failed info or category download, 2 a failed product list download.
	/// </summary>
	int errore_connessione;
	GameObject errore_mesh;
	GameObject errore_mesh_testo;
	string errore_mesh_testo_txt = string.Empty;

	/// <summary>
	/// Countdowns in frames: a selection sets one to 5, and the action fires when it reaches 1.
	/// </summary>
	int toccato_per_ar = 0;
	int toccato_per_ar_tempo = 0;
	int toccato_per_categorie = 0;
	int toccato_per_categorie_tempo = 0;

    // Start is called before the first frame update
		void Start()
	{
		
		// The web view is created here but, because pagina_web_attiva starts at 0,
		// controllo_pagina_web destroys it on the first frame. It is recreated when a link is set.
		_webView = gameObject.AddComponent<UniWebView>();
			_webView.OnMessageReceived += OnReceivedMessage;
			_webView.OnPageFinished += OnPageFinished;
			_webView.OnShouldClose += OnWebViewShouldClose;
			_webView.SetBackButtonEnabled(false);
			_webView.OnKeyCodeReceived += Check_back;

		
		// Update sets this again every frame as well.
		XRSettings.enabled = false;
		PlayerPrefs.SetString("path", path);
		// The texts are read synchronously here, while the two downloads run concurrently. The
		// list and bar only appear once the category download ends.
		leggi_testi();
		StartCoroutine(leggi_info_base());
		crea_menu();
		StartCoroutine(leggi_categorie_generale());
		fase_menu = 4;


    // The error banner is made once; gestione_errore moves and scales it every frame. Its render
    // queues (11000, 12000) are above every menu queue, so it draws on top.
    errore_mesh = Instantiate(Resources.Load("altro/errore_connessione")) as GameObject;
    errore_mesh.transform.parent = this.transform;
    errore_mesh.transform.localEulerAngles = new Vector3(0, 0, 0);
    errore_mesh_testo = Instantiate(Resources.Load("font/testo_3d_errore")) as GameObject;
    errore_mesh_testo.transform.parent = errore_mesh.transform;
    errore_mesh_testo.GetComponent<TextMesh>().color = Color.black;
    errore_mesh_testo.transform.localPosition = new Vector3(0, -0.3f, -0.1f);
    errore_mesh_testo.transform.localEulerAngles = new Vector3(0, 0, 0);
    float zz = 0.0005f;
    errore_mesh_testo.transform.localScale = new Vector3(zz, zz, zz);
    errore_mesh_testo.GetComponent<TextMesh>().text = "Errore di connessione";
    errore_mesh.GetComponent<Renderer>().material.renderQueue = 11000;
    errore_mesh_testo.GetComponent<Renderer>().material.renderQueue = 12000;


}

/// <summary>
/// Runs after each category download. It first destroys any earlier bar so that repeated back
/// presses do not stack copies. creato_barra_sopra is set at once, so aggiorna_barra starts laying
/// the bar out from the next frame.
/// </summary>
void crea_barra_sopra()
	{
		creato_barra_sopra = 1;
		for (int i = 0; i <= 3; i++)
		{
			if (barra_sopra[i] != null)
			{
				DestroyImmediate(barra_sopra[i], true);
			}
		}

		for (int i = 0; i <= 1; i++)
		{
			barra_sopra[i] = Instantiate(Resources.Load("altro/Quad")) as GameObject;
			barra_sopra[i].transform.localPosition = new Vector3(0, 100, 0);
		}
		barra_sopra[2] = Instantiate(Resources.Load("font/testo_3d barra")) as GameObject;
		barra_sopra[3] = Instantiate(Resources.Load("font/testo_3d barra_sx")) as GameObject;

		barra_sopra[0].name = "barra sopra";
		barra_sopra[1].name = "barra sopra indietro";

		barra_sopra[0].transform.parent = this.transform;
		// The back button and both texts are children of the bar, so aggiorna_barra divides their
		// scales by the bar's own 1.8 × 0.09 scale.
		barra_sopra[1].transform.parent = barra_sopra[0].transform;
		barra_sopra[2].transform.parent = barra_sopra[0].transform;
		barra_sopra[3].transform.parent = barra_sopra[0].transform;
		barra_sopra[0].GetComponent<Renderer>().material = Resources.Load("altro/Materials/bianco_barra") as Material;
		// All parts are parked at y 100 until aggiorna_barra places them.
		for (int i = 0; i <= 3; i++)
		{
			barra_sopra[i].transform.localPosition = new Vector3(0, 100, 0);
		}

		barra_sopra[1].GetComponent<Renderer>().material = Resources.Load("altro/Materials/indietro") as Material;

		for (int i = 0; i <= 3; i++)
		{
			barra_sopra[i].transform.localEulerAngles = Vector3.zero;
		}
	}

	/// <summary>
	/// Both bases must exist under ARCamera, because aggiorna_menu moves them every frame without a
	/// null check.
	/// </summary>
	void crea_menu()
	{
		base_inizio = GameObject.Find("ARCamera/base_inizio");
		base_assistenza = GameObject.Find("ARCamera/base_assistenza");
		// The background uses the Quad_no_coll prefab, so raycasts pass through it to the buttons.
		ogg[0] = Instantiate(Resources.Load("altro/Quad_no_coll")) as GameObject;
		ogg[0].name = "barra_controllo";
		ogg[0].transform.parent = this.transform;
		for (int i = 1; i <= 15; i++)
		{
			ogg[i] = Instantiate(Resources.Load("altro/Quad")) as GameObject;
			ogg[i].transform.parent = this.transform;
			// Only the text buttons 1 to 4 and 15, and the contact icons 8 to 10, get a text
			// child.
			if ((i >= 1 && i <= 4) || (i >= 8 && i <= 10) || (i >= 15 && i <= 15))
			{
				testo_3d[i] = Instantiate(Resources.Load("font/testo_3d_sx")) as GameObject;
				testo_3d[i].name = "testo" + (i);
				testo_3d[i].transform.parent = ogg[i].transform;
				testo_3d[i].GetComponent<TextMesh>().text = string.Empty;
				testo_3d[i].GetComponent<Renderer>().material.renderQueue = 9000;
				testo_3d[i].GetComponent<TextMesh>().color = new Color(0, 0, 0, 1);
				// Placed far away and almost invisible until aggiorna_menu sets its local position
				// and scale.
				testo_3d[i].transform.position = new Vector3(200f, 30, 0);
				float zz = 0.000001f;
				testo_3d[i].transform.localScale = new Vector3(zz, zz, zz);
			}
		}

		ogg[0].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/base_sx") as Material;
		// Reading .material gives each renderer its own material copy, so the render queue change
		// does not touch the shared asset.
		ogg[0].GetComponent<Renderer>().material.renderQueue = 8000;
		for (int i = 1; i <= 4; i++)
		{
			ogg[i].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/trasparente") as Material;
			ogg[i].GetComponent<Renderer>().material.renderQueue = 8500;
			testo_3d[i].GetComponent<TextMesh>().color = new Color(1, 1, 1, 1);
		}

		ogg[5].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/facebook") as Material;
		ogg[6].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/linkedin") as Material;
		ogg[7].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/www") as Material;
		ogg[8].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/call") as Material;
		ogg[9].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/position") as Material;
		ogg[10].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/mail") as Material;
		ogg[11].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/click-realta-virtuale-logo") as Material;
		ogg[12].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/bianco") as Material;
		ogg[13].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/nero") as Material;
		ogg[14].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/nero") as Material;

		for (int i = 15; i <= 15; i++)
		{
			ogg[i].GetComponent<Renderer>().sharedMaterial = Resources.Load("menu/menu/Materials/trasparente") as Material;
			ogg[i].GetComponent<Renderer>().material.renderQueue = 8500;
			testo_3d[i].GetComponent<TextMesh>().color = new Color(1, 1, 1, 1);
		}


		// click_3d matches these names against the raycast hit, so renaming an object here breaks
		// its click.
		ogg[1].name = "avvia";
		ogg[2].name = "azienda";
		ogg[3].name = "punti vendita";
		ogg[4].name = "contatti";

		ogg[5].name = "fb";
		ogg[6].name = "in";
		ogg[7].name = "www";
		ogg[8].name = "call";
		ogg[9].name = "dove";
		ogg[10].name = "mail";
		ogg[11].name = "logo";

		ogg[15].name = "video";
	}


	// Update is called once per frame
	void Update()
	{
		XRSettings.enabled = false;

		// The layout numbers assume this field of view.
		Camera.main.fieldOfView = 60;


		// The order matters: the resolution is read before any layout, and scroll runs before
		// click_3d, so the click test sees this frame's click_possibile.
		controllo_risoluzione();
		aggiorna_menu();
		aggiorna_lista_verticale_creata();
		aggiorna_barra();
		scroll();
		click_3d();
		controllo_pagina_web();
		gestione_errore();
	}


	void gestione_errore()
	{
    // The banner sits at y 0 when there is an error and at y 30, out of view, otherwise.
    errore_mesh.transform.position = new Vector3(0.288f, errore_connessione == 0 ? 30 : 0, 1);
    errore_mesh_testo.transform.localEulerAngles = new Vector3(0, 0, 0);
    float zz = 0.9f;
    errore_mesh.transform.localScale = new Vector3(zz, zz * 0.5f, zz);
    zz = 0.00013f;
    errore_mesh_testo.transform.localScale = new Vector3(zz * 0.5f, zz, zz);
    errore_mesh_testo.transform.localPosition = new Vector3(0, -0.12f, -0.1f);
		// Both error kinds show the same heading; only errore_mesh_testo_txt differs.
		if (errore_connessione == 1)
		{
			errore_mesh_testo.GetComponent<TextMesh>().text = "Errore di connessione" + "\n" + errore_mesh_testo_txt;
		}
		if (errore_connessione == 2)
		{
			errore_mesh_testo.GetComponent<TextMesh>().text = "Errore di connessione" + "\n" + errore_mesh_testo_txt;
		}
	}


	void aggiorna_menu()
	{
		// Both bases are parked first, then at most one is brought into view for the current
		// fase_menu.
		base_inizio.transform.localPosition = new Vector3(0, 100, 5);
		base_assistenza.transform.localPosition = new Vector3(0, 100, +4.9f);
		// At 16:9, 0.444 × -0.67 is about -0.298, so base_inizio sits near x 0.012; at 4:3 it is
		// at 0.31.
		if(fase_menu == 0 || fase_menu == 4 ) base_inizio.transform.localPosition = new Vector3(0.31f + (spostamento_sx2 * -0.67f), 0, 5);
		if (fase_menu == 1) base_assistenza.transform.localPosition = new Vector3(1.88f, -0.87f, +4.9f);
		// Every item is parked at x 100 first. Items not placed below stay out of view and out of
		// raycasts; contact icons 8 to 10 are placed only when fase_menu is 1.
		for (int i = 1; i <= 15; i++)
		{
			ogg_x[i] = 100;
		}

		// The panel moves left on wider screens: at 16:9 its x is -0.435 + 0.444 × -0.52, about
		// -0.666.
		ogg_x[0] = -0.435f + (spostamento_sx2 * -0.52f);
		ogg_z[0] = 0.9f;
		ogg_dy[0] = 1.04f;
		ogg_dx[0] = 0.522f;

		for (int i = 1; i <= 5; i++)
		{
			// Row heights are 0.42, 0.30, 0.18, 0.06 and -0.06 for rows 1 to 5.
			ogg_y2[i] = (i - 1) * -0.12f + 0.42f;
		}



		for (int i = 1; i <= 4; i++)
		{
			ogg_x[i] = ogg_x[0];
			ogg_z[i] = 0.895f;
			ogg_dx[i] = 0.35f;
			ogg_dy[i] = 0.1f;
			float zz = 0.00008f;
			testo_3d[i].transform.localPosition = new Vector3(0, 0, 0.0085f);
			// Dividing by the parent quad's scale cancels it, so the glyph size stays the same
			// whatever the button size.
			testo_3d[i].transform.localScale = new Vector3(zz / ogg_dx[i], zz / ogg_dy[i], 1);
		}

		// barra con social
		for (int i = 5; i <= 7; i++)
		{
			float sp = 0.145f;
			// Three icons at ogg_x[0] - 0.145, ogg_x[0] and ogg_x[0] + 0.145, all at y -0.22.
			ogg_x[i] = ogg_x[0] - sp + sp * (i - 5);
			ogg_y[i] = 0.40f - 0.62f;
			ogg_z[i] = 0.895f;
			ogg_dx[i] = 0.1f;
			ogg_dy[i] = 0.1f;
			ogg[i].GetComponent<Renderer>().material.renderQueue = 8500;
		}

		if (fase_menu == 1)
		{
			for (int i = 8; i <= 10; i++)
			{
				float sp = 0.27f;
				ogg_x[i] = 0.26f - sp + sp * (i - 8);
				ogg_y[i] = 0.37f;
				ogg_z[i] = 0.895f;
				ogg_dx[i] = 0.2f;
				ogg_dy[i] = 0.2f;
				ogg[i].GetComponent<Renderer>().material.renderQueue = 8500;
				float zz = 0.000065f;
				testo_3d[i].transform.localPosition = new Vector3(0, (-1f) + 0.28f, 0);
				testo_3d[i].transform.localScale = new Vector3(zz / ogg_dx[i], zz / ogg_dy[i], 1);
				testo_3d[i].GetComponent<TextMesh>().text = string.Empty + testo_lingua[i + 1];
			}
		}  
		 
			ogg_x[11] = ogg_x[0];
		ogg_y[11] = -0.41f;
		ogg_z[11] = 0.895f;
		ogg_dx[11] = 0.5f;
		ogg_dy[11] = ogg_dx[11] * 0.25f;
		ogg[11].GetComponent<Renderer>().material.renderQueue = 8500;

		ogg_x[12] = ogg_x[0];
		ogg_y[12] = -0.3f;
		ogg_z[12] = 0.895f;
		ogg_dx[12] = 0.5f;
		ogg_dy[12] = 0.003f;
		ogg[12].GetComponent<Renderer>().material.renderQueue = 8500;

		// The separators sit midway between icons 8/9 and 9/10, at x 0.125 and 0.395. When
		// fase_menu is not 1, ogg_x[8..10] are 100, so the separators are parked too.
		ogg_x[13] = (ogg_x[8] + ogg_x[9]) * 0.5f;
		ogg_y[13] = ogg_y[8];
		ogg_z[13] = 0.895f;
		ogg_dx[13] = 0.003f;
		ogg_dy[13] = 0.2f;

		ogg_x[14] = (ogg_x[9] + ogg_x[10]) * 0.5f;
		ogg_y[14] = ogg_y[8];
		ogg_z[14] = 0.895f;
    ogg_dx[14] = 0.003f;
		ogg_dy[14] = 0.2f;
    for (int i = 15; i <= 15; i++)
		{
			ogg_x[i] = ogg_x[0];
      ogg_z[i] = 0.895f;
			ogg_dx[i] = 0.35f;
			ogg_dy[i] = 0.1f;
			float zz = 0.00008f;
			testo_3d[i].transform.localPosition = new Vector3(0, 0, 0.0085f);
			testo_3d[i].transform.localScale = new Vector3(zz / ogg_dx[i], zz / ogg_dy[i], 1);
		}

		ogg_y[1] = ogg_y2[1];
		ogg_y[2] = ogg_y2[2];
		ogg_y[3] = ogg_y2[3];
		ogg_y[4] = ogg_y2[5];
    ogg_y[15] = ogg_y2[4];
		// string.Empty + a null line gives an empty string, so a short language file does not
		// throw here.
		testo_3d[1].GetComponent<TextMesh>().text = string.Empty + testo_lingua[1];
		testo_3d[2].GetComponent<TextMesh>().text = string.Empty + testo_lingua[2];
		testo_3d[3].GetComponent<TextMesh>().text = string.Empty + testo_lingua[3];
		testo_3d[4].GetComponent<TextMesh>().text = string.Empty + testo_lingua[5];
    testo_3d[15].GetComponent<TextMesh>().text = string.Empty + testo_lingua[4];
    // Every position and scale set above is applied here in one pass.
    for (int i = 0; i <= 15; i++)
		{
			ogg[i].transform.localPosition = new Vector3(ogg_x[i], ogg_y[i], ogg_z[i]);
			ogg[i].transform.localScale = new Vector3(ogg_dx[i], ogg_dy[i], 1);
		}
	}
	void click_3d()
	{
		// Hover flags are rebuilt every frame, so a flag is set only on frames when the pointer is
		// over the object.
		for (int i = 1; i <= 200; i++) toccato_ogg[i] = 0;
		// The ray comes from Input.mousePosition, so hover and clicks follow the pointer.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, 1000.0f))
		{
			if (hit.collider.name == "avvia") toccato_ogg[1] = 1; ;
			if (hit.collider.name == "punti vendita") toccato_ogg[3] = 1; ;
			if (hit.collider.name == "contatti") toccato_ogg[4] = 1; ;
			if (hit.collider.name == "azienda") toccato_ogg[2] = 1;
			if (hit.collider.name == "fb") toccato_ogg[5] = 1;
			if (hit.collider.name == "in") toccato_ogg[6] = 1;
			if (hit.collider.name == "www") toccato_ogg[7] = 1;
			if (hit.collider.name == "call") toccato_ogg[8] = 1;
			if (hit.collider.name == "dove") toccato_ogg[9] = 1;
			if (hit.collider.name == "mail") toccato_ogg[10] = 1;
			if (hit.collider.name == "video") toccato_ogg[15] = 1;
			if (hit.collider.name == "barra sopra indietro") toccato_ogg[20] = 1;

			// A hit on a row's background or on its image both count as touching that row.
			for (int i = 0; i <= numero_oggetti_lista; i++)
			{
				if (hit.collider.name == "lista " + i || hit.collider.name == "lista grafica" + i) toccato_ogg[100 + i] = 1;
			}


			// Actions fire only on the frame the button is released.
			if (Input.GetMouseButtonUp(0))
			{
				// The back button is only in view in the product list, and there it reloads the
				// categories, which rebuilds the list.
				if (hit.collider.name == "barra sopra indietro")
				{
					if (tipologia_lista == 1)
					{
						StartCoroutine(leggi_categorie_generale());
					}
				}
				// A drag over 0.002 units sets click_possibile to 1, which blocks row selection on
				// that release. A tap that never moved leaves it at the negative value it reached
				// on the idle frames before.
				if (click_possibile < 0)
					for (int i = 0; i <= numero_oggetti_lista; i++)
					{
						if (toccato_ogg[100 + i] == 1)
						{
							// The action is deferred: the countdown is 4 after this frame's
							// decrement and fires on the fourth frame. Meanwhile toccato_ogg2
							// keeps the row highlighted before the list is replaced or the scene
							// changes.
							if (tipologia_lista == 0)
							{
								toccato_per_categorie = i;
								toccato_per_categorie_tempo = 5;
								toccato_ogg2[100 + i] = 1;
							}
							if (tipologia_lista == 1)
							{
								Debug.Log("toccato " + i);
								toccato_per_ar = i;
								toccato_per_ar_tempo = 5;
								toccato_ogg2[100 + i] = 1;
							}
						}
					}



				// torna_per records that a side button was handled, so contact icons are only
				// checked when no side button was hit.
				int torna_per = 0;
				if (toccato_ogg[1] == 1)
				{
					torna_per = 1;
					fase_menu = 0;
					partenza_web = 0;
					link_web = string.Empty;
					pagina_web_attiva = 0;
				}
				if (toccato_ogg[2] == 1)
				{
					torna_per = 1;
					vai_a_youtube();
				}

				// The link is info_base[4] + lat + "," + info_base[5] + "," + lon + info_base[6].
				// InvariantCulture keeps a decimal point, so 45.5 becomes "45.5" on any locale.
				// PlayerPrefs.GetFloat gives 0 for missing keys.
				if (toccato_ogg[3] == 1)
				{
					torna_per = 1;
					fase_menu = 0;
					partenza_web = 0;

					pagina_web_attiva = 1;
					float lon = PlayerPrefs.GetFloat("longitudine");
					float lat = PlayerPrefs.GetFloat("latitudine");
					link_web = info_base[4] + lat.ToString(CultureInfo.InvariantCulture) + "," + info_base[5] + "," + lon.ToString(CultureInfo.InvariantCulture) +
			info_base[6];

					Debug.Log("link_web  " + link_web);

				}
				if (toccato_ogg[4] == 1)
				{
					torna_per = 1;
					fase_menu = 1;
					partenza_web = 0;
					link_web = string.Empty;
					pagina_web_attiva = 0;
				}
				if (toccato_ogg[15] == 1)
				{
					torna_per = 1;
					vai_a_video_url();
				}

				if (fase_menu == 1 && torna_per == 0)
				{
					if (toccato_ogg[8] == 1)
					{
						torna_per = 1;
						DoCall();
					}

					if (toccato_ogg[9] == 1)
					{
						torna_per = 1;
						DoWhere();
					}

					if (toccato_ogg[10] == 1)
					{
						torna_per = 1;
						DoMail();
					}
				}
				// The social icons are always in view, so they are handled in every fase_menu.
				if (toccato_ogg[5] == 1)
				{
					vai_a_Facebook();
				}
				if (toccato_ogg[6] == 1)
				{
					vai_a_linkedin();
				}

				if (toccato_ogg[7] == 1)
				{
					vai_al_sito();
				}
			}
		}

		// Color.Lerp clamps t to 1, and Time.time passes 1 after the first second, so from then on
		// the color jumps straight to its target.
		for (int i = 1; i <= 4; i++)
		{
			colore_bianco = new Color(1, 1, 1, 1);
			if (toccato_ogg[i] == 1) colore_bianco = new Color(0.8352941f, 0.5764706f, 0.10980392f, 1);
			colore_lerp[i] = Color.Lerp(colore_lerp[i], colore_bianco, Time.time);
			testo_3d[i].GetComponent<TextMesh>().color = colore_lerp[i];
		}

		for (int i = 5; i <= 7; i++)
		{
			colore_bianco = new Color(0.5f, 0.5f, 0.5f, 1);
			if (toccato_ogg[i] == 1) colore_bianco = new Color(0.41682974f, 0.28767124f, 0.05479452f, 1);
			colore_lerp[i] = Color.Lerp(colore_lerp[i], colore_bianco, Time.time);
			ogg[i].GetComponent<Renderer>().material.SetColor("_TintColor", colore_lerp[i]);
		}

		for (int i = 15; i <= 15; i++)
		{
			colore_bianco = new Color(1, 1, 1, 1);
			if (toccato_ogg[i] == 1) colore_bianco = new Color(0.8352941f, 0.5764706f, 0.10980392f, 1);
			colore_lerp[i] = Color.Lerp(colore_lerp[i], colore_bianco, Time.time);
			testo_3d[i].GetComponent<TextMesh>().color = colore_lerp[i];
		}

		// Both counters keep falling below 1 after firing, so each action runs only once per
		// selection.
		toccato_per_categorie_tempo = toccato_per_categorie_tempo - 1;
		if (toccato_per_categorie_tempo == 1) StartCoroutine(leggi_elenco_tipologia(toccato_per_categorie));

		toccato_per_ar_tempo = toccato_per_ar_tempo - 1;
		if (toccato_per_ar_tempo == 1)
		{
			Resources.UnloadUnusedAssets();
			// The chosen row index is passed to the "ar" scene through PlayerPrefs under
			// "che_tipologia".
			PlayerPrefs.SetInt("che_tipologia", toccato_per_ar);
			Application.LoadLevel("ar");
		}
	}
	public void controllo_risoluzione()
	{
		risoluzione_x = Screen.width;
		risoluzione_y = Screen.height;
		float rapporto = risoluzione_x / risoluzione_y;
		spostamento_sx = rapporto / (4f / 3f);
		// For example, 1920 × 1080 gives 1.778 - 1.333, about 0.444.
		spostamento_sx2 = rapporto - (4f / 3f);
	}


	void OnGUI()
	{
	}
	public void leggi_testi()
	{
		// Resources.Load returns null for a missing asset, so asset.bytes would throw. A file with
		// fewer than 201 lines leaves nulls from ReadLine in the later slots.
		TextAsset asset = Resources.Load("testi/" + lingua) as TextAsset;
		var strReader = new StreamReader(new MemoryStream(asset.bytes));
		for (int i = 0; i <= 200; i++)
		{
			testo_lingua[i] = strReader.ReadLine();
		}
	}
	void link_negozi()
	{
	}

	void controllo_pagina_web()
	{
		// Runs once per link: partenza_web goes to 10, so the page is not reloaded each frame.
		if (partenza_web == 0 && link_web != string.Empty)
		{
			partenza_web = 10;


			// A view closed earlier was destroyed, so a new component and new handlers are needed.
			if (_webView == null)
			{
				_webView = gameObject.AddComponent<UniWebView>();
				_webView.OnMessageReceived += OnReceivedMessage;
				_webView.OnPageFinished += OnPageFinished;
				_webView.OnShouldClose += OnWebViewShouldClose;
				_webView.OnKeyCodeReceived += Check_back;

			}
			_webView.SetUseWideViewPort(false);
			_webView.CleanCache();
			_webView.Load(link_web, false);
      _webView.Show(false, UniWebViewTransitionEdge.None, 0.4f);
      Debug.Log(link_web);

			_errorMessage = null;
    }
		if (_webView != null)
		{

			// A handler setting pagina_web_attiva to 0 closes the view here. It then moves to -1,
			// so the teardown runs once.
			if (pagina_web_attiva == 0)
			{
				_webView.Frame = new Rect(-5, -5, 0, 0);
				link_web = string.Empty;
				_webView.Stop();
				_webView.CleanCache();
				_webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
				pagina_web_attiva = -1;
				Destroy(gameObject.GetComponent<UniWebView>());
				_webView = null;


			}
			if (pagina_web_attiva != 0 && _webView != null)
			{
				// Url stays null until a page is loaded. Once it is set, the view is resized every
				// frame to full width and 94.5% of the screen height.
				if (_webView.Url != null)
				{
					currentUrl = _webView.Url;
					_webView.Frame = new Rect(0, 0, Screen.width, Screen.height * 0.945f);
					_webView.SetBackButtonEnabled(true);
					_webView.SetShowToolbar(true, false, false, false);
					_webView.SetToolbarDoneButtonText("torna");
				}
				else
				{
					currentUrl = string.Empty;
					Debug.Log("currentUrl vuoto  " + currentUrl);
				}
			}
		}
	}

	void OnPageFinished(UniWebView webView, int success, string errorMessage)
	{
		Debug.Log("finito web view");
		// Shows the view after every page load; success and errorMessage are not checked.
		webView.Show(false, UniWebViewTransitionEdge.None, 0.4f);
	}

	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
	}

	public void ShowAlertInWebview(float time, bool first)
	{
	}

	void OnEvalJavaScriptFinished(UniWebView webView, string result)
	{
		Debug.Log("js result: " + result);
	}

	bool OnWebViewShouldClose(UniWebView webView)
	{
		// Closing is allowed only for the view this class holds in _webView.
		if (webView == _webView)
		{
			return true;
		}
		return false;
	}

	private void Check_back(UniWebView _webview, int code) { }



	void vai_al_sito()
	{
		// Clears the inline web view state so controllo_pagina_web closes any open page, then
		// opens info_base[0] outside the app.
		link_web = string.Empty;
		partenza_web = 0;
		pagina_web_attiva = 0;
		if (info_base[0] != string.Empty) { Application.OpenURL(info_base[0]); }
	}

	void vai_a_youtube()
	{
		link_web = string.Empty;
		partenza_web = 0;
		pagina_web_attiva = 0;
		PlayerPrefs.SetString("youtube", info_base[8]);
		PlayerPrefs.SetString("youtube_simple", info_base[9]);
		Application.LoadLevel("youtube");
	}

	void vai_a_video_url()
	{
		fase_menu = 0;
		partenza_web = 0;

		pagina_web_attiva = 1;
		// Opens info_base[10] in the inline web view. If that line is empty, the state is reset so
		// that no view is shown.
		if (info_base[10] != string.Empty) { link_web = info_base[10]; }
		if (info_base[10] == string.Empty)
		{
			link_web = string.Empty;
			partenza_web = 0;
			pagina_web_attiva = 0;
		}
	}

	void vai_a_Facebook()
	{
		link_web = string.Empty;
		partenza_web = 0;
		pagina_web_attiva = 0;
		if (info_base[1] != string.Empty) { Application.OpenURL(info_base[1]); }
	}

	void vai_a_linkedin()
	{
		link_web = string.Empty;
		partenza_web = 0;
		pagina_web_attiva = 0;
		if (info_base[7] != string.Empty) { Application.OpenURL(info_base[7]); }
	}

	public void DoMail()
	{
		link_web = string.Empty;
		partenza_web = 0;
		pagina_web_attiva = 0;
		if (info_base[2] != string.Empty) Application.OpenURL(info_base[2]);
	}


	public void DoCall()
	{
		link_web = string.Empty;
		partenza_web = 0;
		pagina_web_attiva = 0;
		if (info_base[3] != string.Empty) Application.OpenURL(info_base[3]);
	}

	public void DoWhere()
	{
		link_web = string.Empty;
		partenza_web = 0;
		pagina_web_attiva = 0;
		if (info_base[8] != string.Empty)
		{
			Debug.Log("info_base [6]  " + info_base[8]);
			Application.OpenURL(info_base[8]);
		}
	}

	IEnumerator leggi_info_base()
	{
		// File format: lines before one containing "&negozi" fill info_base in order, and later
		// ones fill info_negozi. Empty lines are skipped. A "#valore_scala X" line can appear
		// anywhere. More than 20 info lines would overflow info_base and throw.
		WWW w = new WWW(path + "info_base2.php");
		yield return w;
		if (w.error != null)
		{
			Debug.Log("Error ..info_base " + w.error);
			errore_connessione = 1;
			errore_mesh_testo_txt = "non trovo info base";
		}
		else
		{
			Debug.Log("letto info_base");
			if (w.isDone)
			{
				StreamReader r = new StreamReader(new MemoryStream(w.bytes));
				string line;
				int leggi_negozi = 0;
				int numero_riga = -1;
				int numero_riga_negozi = -1;
				// Example: "#valore_scala 1500.5" sets the scale to 1500.5 and saves it to
				// PlayerPrefs, and does not take an info_base slot.
				while ((line = r.ReadLine()) != null)
				{
					if (line.Contains("#valore_scala "))
					{
						line = line.Replace("#valore_scala ", string.Empty);
						// The scale is written with a decimal point, whatever the device's locale.
						scala_generale_oggetti_3d = float.Parse(line, CultureInfo.InvariantCulture);
						PlayerPrefs.SetFloat("scala_generale_oggetti_3d", scala_generale_oggetti_3d);
					}
					else if (line.Contains("&negozi"))
					{
						leggi_negozi = 1;
					}
					else if (line != string.Empty)
					{
						if (leggi_negozi == 0)
						{
							numero_riga = numero_riga + 1;
							info_base[numero_riga] = line;
							Debug.Log(numero_riga + "  " + info_base[numero_riga]);
						}
						if (leggi_negozi == 1)
						{
							numero_riga_negozi = numero_riga_negozi + 1;
							info_negozi[numero_riga_negozi] = line;
						}
					}
				}
				r.Close();
			}
		}
	}

	IEnumerator leggi_categorie_generale()
	{
		// Clears the error flag and the feature, image and highlight data before the request, so a
		// retry via the back button can clear an earlier banner.
		Caching.ClearCache();
		errore_connessione = 0;
		resetta_txt();
		WWW w = new WWW(path + "elenco_categorie/elenco_categorie.php");
		yield return w;
    if (w.error != null)
		{
			Debug.Log("Error ..categorie generale " + w.error);
			errore_connessione = 1;
			errore_mesh_testo_txt = "non trovo categorie generale";
		}
		else
		{
			Debug.Log("letto categorie generale");
			if (w.isDone)
			{
				StreamReader r = new StreamReader(new MemoryStream(w.bytes));
				// The first line of the file is read and skipped.
				string info = r.ReadLine();
				numero_elenco_generale = -1;
				string line;
				while ((line = r.ReadLine()) != null)
				{
					if (line != string.Empty)
					{
						// A "$" line names the image of the category just before it. For example,
						// "Chairs", "$chairs.jpg", "Tables" gives categories 0 and 1, with image
						// chairs.jpg for 0. A "$" line before any category would index -1 and
						// throw.
						if (line.Contains("$"))
						{
							line = line.Replace("$", string.Empty);
							oggetto_lista_verticale_image_str[numero_elenco_generale] = line;
						}
						else
						{
							numero_elenco_generale = numero_elenco_generale + 1;
							elenco_generale[numero_elenco_generale] = line;

							oggetto_lista_verticale_str[numero_elenco_generale] = line;
						}
					}
				}
				r.Close();
				// The list must be built before the bar, since aggiorna_barra reads
				// tipologia_lista, which crea_lista_verticale sets.
				crea_lista_verticale(0);
				crea_barra_sopra();
			}
		}
	}

	void resetta_txt()
	{
		// Clears 300 rows × 10 feature slots, the product image names and the selection
		// highlights, so nothing from the previous list reaches the next one.
		for (int i = 0; i <= 2999; i++)
		{
			oggetto_lista_verticale_caratteristiche_str[i] = string.Empty;
		}
		for (int i = 0; i <= 299; i++)
		{
			oggetto_lista_verticale_sotto_categorie_image_str[i] = string.Empty;
		}
		for (int i = 0; i <= 249; i++)
		{
			toccato_ogg2[i] = 0;
		}
	}

	IEnumerator leggi_elenco_tipologia(int numero = 0)
	{
		Caching.ClearCache();
		// Saves the category name for other scenes. The name is inserted verbatim into the URL
		// elenco_prodotti/elenco_<name>.php.
		PlayerPrefs.SetString("nome_tipologia", elenco_generale[numero]);
		Debug.Log("leggi_elenco_tipologia");
		resetta_txt();
		tipologia_numero = numero;
		WWW w = new WWW(path + "elenco_prodotti/elenco_" + elenco_generale[numero] + ".php");
		yield return w;
		if (w.error != null)
		{
			Debug.Log("Error ..elenco " + w.error);
			errore_connessione = 2;
			errore_mesh_testo_txt = "non trovo elenco: " + elenco_generale[numero];
		}
		else
		{
			if (w.isDone)
			{
				StreamReader r = new StreamReader(new MemoryStream(w.bytes));
				int numero_riga = -1;
				// Opens the product list scrolled to the top.
				creazione_lista_verticale_scroll[1] = 0;
				numero_elenco_tipologia = -1;
				int colore = 0;

				string line;
				while ((line = r.ReadLine()) != null)
				{
					// Any line containing "#" starts a new product titled by the line without its
					// "#" characters. Lines before the first such line are ignored.
					if (line.Contains("#"))
					{
						string info_titolo = line.Replace("#", string.Empty);
						numero_elenco_tipologia = numero_elenco_tipologia + 1;
						elenco_tipologia[numero_elenco_tipologia] = info_titolo;
						oggetto_lista_verticale_str[numero_elenco_tipologia] = info_titolo;
						colore = 0;
						numero_riga = -1;
					}
					else
					{
						if (numero_elenco_tipologia > -1)
						{
							if (line.Contains("$"))
							{
								line = line.Replace("$", string.Empty);
								oggetto_lista_verticale_sotto_categorie_image_str[numero_elenco_tipologia] = line;
                Debug.Log(numero_elenco_tipologia + "  " + line);
							}
							else
							if (line.Contains("&colore"))
							{
								colore = 1;
							}
							else if (colore == 0 && line != string.Empty && !line.Contains("$"))
							{
								numero_riga = numero_riga + 1;
								// Features are stored in blocks of ten per product, at index
								// product*10 + line. crea_lista_verticale reads only offsets 1 to
								// 9, so the first line, at offset 0 (the model path), is never
								// shown, and lines past the tenth are dropped.
								if (numero_riga < 10) oggetto_lista_verticale_caratteristiche_str[numero_riga + numero_elenco_tipologia * 10] = line;
							}
						}
					}
				}
				r.Close();
				crea_lista_verticale(1);
			}
		}
	}

	void crea_lista_verticale(int tipo = 0)
	{
		// Destroying each row also removes its image and text children. Up to 300 rows are
		// cleared.
		for (int i = 0; i < 300; i++)
		{
			if (oggetto_lista_verticale[i] != null)
			{
				DestroyImmediate(oggetto_lista_verticale[i], true);
			}
			if (oggetto_lista_verticale_grafica[i] != null)
			{
				DestroyImmediate(oggetto_lista_verticale[i], true);
			}
		}
		// Setting tipologia_lista here switches scrolling, clicks and the bar to the new list.
		tipologia_lista = tipo;
		numero_oggetti_lista = -1;
		if (tipo == 0) numero_oggetti_lista = numero_elenco_generale;
		if (tipo == 1) numero_oggetti_lista = numero_elenco_tipologia;
		for (int i = 0; i <= numero_oggetti_lista; i++)
		{
			oggetto_lista_verticale[i] = Instantiate(Resources.Load("altro/Quad")) as GameObject;
			oggetto_lista_verticale[i].transform.parent = this.gameObject.transform;
			oggetto_lista_verticale[i].name = "lista " + i;
			oggetto_lista_verticale[i].GetComponent<Renderer>().material = Resources.Load("altro/Materials/bianco") as Material;
			oggetto_lista_verticale[i].transform.localPosition = new Vector3(0, 100, 0);


			oggetto_lista_verticale_grafica[i] = Instantiate(Resources.Load("altro/Quad")) as GameObject;
			oggetto_lista_verticale_grafica[i].transform.parent = oggetto_lista_verticale[i].transform;
			oggetto_lista_verticale_grafica[i].name = "lista grafica" + i;
			oggetto_lista_verticale_grafica[i].GetComponent<Renderer>().material = Resources.Load("altro/Materials/bianco2") as Material;


			oggetto_lista_verticale_testo[i] = Instantiate(Resources.Load("font/testo_3d")) as GameObject;

			oggetto_lista_verticale_testo[i].name = "oggetto_lista_verticale_testo" + i;
			oggetto_lista_verticale_testo[i].transform.parent = oggetto_lista_verticale[i].transform;
			oggetto_lista_verticale_testo[i].transform.localEulerAngles = Vector3.zero;
			oggetto_lista_verticale_testo[i].GetComponent<TextMesh>().text = oggetto_lista_verticale_str[i];
			oggetto_lista_verticale_testo[i].GetComponent<TextMesh>().color = Color.black;

			oggetto_lista_verticale_testo2[i] = Instantiate(Resources.Load("font/testo_3d 1")) as GameObject;
			oggetto_lista_verticale_testo2[i].name = "oggetto_lista_verticale_testo 2 " + i;
			oggetto_lista_verticale_testo2[i].transform.parent = oggetto_lista_verticale[i].transform;
			oggetto_lista_verticale_testo2[i].transform.localEulerAngles = Vector3.zero;
			string info_caratteristiche = string.Empty;
			// Joins feature slots 1 to 9 of row i, one per line, and skips empty slots.
			for (int o = 1; o <= 9; o++)
			{
				if (oggetto_lista_verticale_caratteristiche_str[o + (i * 10)] != string.Empty)
				{
					info_caratteristiche = info_caratteristiche + oggetto_lista_verticale_caratteristiche_str[o + (i * 10)] + "\n";
				}
			}
			oggetto_lista_verticale_testo2[i].GetComponent<TextMesh>().text = info_caratteristiche;
			oggetto_lista_verticale_testo2[i].GetComponent<TextMesh>().color = Color.black;
      if (tipo == 0)
			{
				if (elenco_generale_texture_caricata[i] >= 0)
				{
          Debug.Log(oggetto_lista_verticale_image_str[i]);

					// Category rows download the image named on the category's "$" line from
					// elenco_categorie/.
					StartCoroutine(carica_image(i, path + "elenco_categorie/" + oggetto_lista_verticale_image_str[i]));
                }
				else if (elenco_generale_texture[i] != null)
				{
					Debug.Log("texture  " + i);
					oggetto_lista_verticale_grafica[i].GetComponent<Renderer>().sharedMaterial = elenco_generale_texture[i];
				}
			}
			if (tipo == 1)
			{
        string jpgg = string.Empty + oggetto_lista_verticale_sotto_categorie_image_str[i];
				// Without a "$" line, the product image is the title plus ".jpg"; for example
				// "Chair A" in category "Chairs" loads elenco_prodotti/Chairs/Chair A.jpg.
				if (jpgg == string.Empty) jpgg = string.Empty + oggetto_lista_verticale_str[i] + ".jpg";
				StartCoroutine(carica_image(i, path + "elenco_prodotti/" +elenco_generale[tipologia_numero] + "/" + jpgg));
			}
		}
	}

	void aggiorna_lista_verticale_creata()
	{
		riposiziona_x = 0;
		// The list is shown only when fase_menu is 0; otherwise every row shifts 100 to the right.
		if (fase_menu != 0) riposiziona_x = 100;
		float sp_y = 0.3085f;
		// With two or three rows the max clamp below drives scroll negative, and these sp_y values
		// compensate. Two rows: (1 - 2.045) × 0.35 = -0.366, plus 0.675, puts the first row at
		// about 0.309. Three rows: -0.016 + 0.325, about 0.309. Either way this matches the usual
		// 0.3085.
		if (numero_oggetti_lista == 1) sp_y = 0.675f;
		if (numero_oggetti_lista == 2) sp_y = 0.325f;
		float scroll = creazione_lista_verticale_scroll[tipologia_lista];
		if (scroll < 0)
		{
			scroll = 0;
			creazione_lista_verticale_scroll[tipologia_lista] = scroll;
		}
		// The row height is read from last frame's layout (0.35; 0 on the very first frame). With
		// 10 rows, max_y is (9 - 2.045) × 0.35, about 2.434. This clamp runs after the lower one,
		// so it wins for short lists.
		float max_y = (numero_oggetti_lista - 2.045f) * oggetto_lista_verticale_dy[0];
		if (scroll > max_y)
		{
			scroll = max_y;
			creazione_lista_verticale_scroll[tipologia_lista] = scroll;
		}
		float sp_x = 0.3f + riposiziona_x;
		for (int i = 0; i <= numero_oggetti_lista; i++)
		{
			// Rows widen with the aspect ratio: at 16:9 the width is 1 + 0.444 × 1.16, about
			// 1.515.
			oggetto_lista_verticale_dx[i] = 1f + spostamento_sx2 * 1.16f;
			oggetto_lista_verticale_dy[i] = 0.35f;
			oggetto_lista_verticale_z[i] = 1;
		}		
		for (int i = 0; i <= numero_oggetti_lista; i++)
		{
			oggetto_lista_verticale_testo[i].GetComponent<TextMesh>().color = new Color(0, 0, 0, 1);
			// Rows are 0.35 apart going down. A larger scroll moves the whole list up.
			oggetto_lista_verticale_y[i] = (-i * oggetto_lista_verticale_dy[i]) + scroll + sp_y;
			oggetto_lista_verticale[i].transform.localPosition = new Vector3(oggetto_lista_verticale_x[i] + sp_x,
				oggetto_lista_verticale_y[i], oggetto_lista_verticale_z[i]);
			oggetto_lista_verticale[i].transform.localScale = new Vector3(oggetto_lista_verticale_dx[i],
				oggetto_lista_verticale_dy[i], 0.1f);
			oggetto_lista_verticale[i].GetComponent<Renderer>().material.renderQueue = 3000;

			float sp_fo_x = -0.27f + riposiziona_x;
			if (oggetto_lista_verticale_grafica[i] != null && oggetto_lista_verticale_dx[i] != 0 && oggetto_lista_verticale_dy[i] != 0)
			{
				float dx_fo = 0.32f;
				float dy_fo = 0.32f;
				float gdx = oggetto_lista_verticale_grafica_dx[i];
				float gdy = oggetto_lista_verticale_grafica_dy[i];
				// The image is fitted to its aspect ratio. For 1024 × 512, rr is 2, giving 0.32 ×
				// 0.16; for 400 × 800, rr is 0.5, giving 0.135 × 0.27. Until a size is known (gdy
				// 0) it stays a 0.32 square.
				if (gdy > 0)
				{
					float rr = gdx / gdy;
					if (rr >= 1)
					{
						dx_fo = 0.32f;
						dy_fo = dx_fo / rr;
					}
					else
					{
						dy_fo = 0.27f;
						dx_fo = dy_fo * rr;
					}
				}
				oggetto_lista_verticale_grafica[i].transform.localPosition = new Vector3(sp_fo_x, 0,
					-0.01f);
				// Dividing by the row's scale makes the image's size independent of the stretched
				// parent.
				oggetto_lista_verticale_grafica[i].transform.localScale = new Vector3(dx_fo / oggetto_lista_verticale_dx[i], dy_fo / oggetto_lista_verticale_dy[i], 0.1f);
				oggetto_lista_verticale_grafica[i].GetComponent<Renderer>().material.renderQueue = 4000;

			}
			sp_fo_x = 0.22f;
			float dx_text = 0.00007f;
			float sp_text_y = 0;
			// Category titles use larger text. Product titles move up by 0.3, leaving room for the
			// feature lines at 0.15.
			if (tipologia_lista == 0) dx_text = 0.00009f;
			if (tipologia_lista == 1) sp_text_y = 0.3f;
			if (oggetto_lista_verticale_testo[i] != null && oggetto_lista_verticale_dx[i] != 0 && oggetto_lista_verticale_dy[i] != 0)
			{

				oggetto_lista_verticale_testo[i].transform.localPosition = new Vector3(sp_fo_x, sp_text_y,
					-0.01f);
				oggetto_lista_verticale_testo[i].transform.localScale = new Vector3(dx_text / oggetto_lista_verticale_dx[i], dx_text / oggetto_lista_verticale_dy[i], 1);
				oggetto_lista_verticale_testo[i].GetComponent<Renderer>().material.renderQueue = 5000;
				colore_bianco = new Color(0, 0, 0, 1);
				if (toccato_ogg2[100 + i] == 1) colore_bianco = new Color(0.8352941f, 0.5764706f, 0.10980392f, 1);
				// Here t is Time.time × 0.2, so after five seconds of play the color jumps
				// straight to its target.
				colore_lerp[100 + i] = Color.Lerp(colore_lerp[100 + i], colore_bianco, Time.time * tempo_colore);
				oggetto_lista_verticale_testo[i].GetComponent<TextMesh>().color = colore_lerp[100 + i];
			}
			dx_text = 0.000045f;
			if (oggetto_lista_verticale_testo2[i] != null && oggetto_lista_verticale_dx[i] != 0 && oggetto_lista_verticale_dy[i] != 0)
			{
				oggetto_lista_verticale_testo2[i].transform.localPosition = new Vector3(sp_fo_x, (0.15f),
					-0.01f);
				oggetto_lista_verticale_testo2[i].transform.localScale = new Vector3(dx_text / oggetto_lista_verticale_dx[i], dx_text / oggetto_lista_verticale_dy[i], 1);
				oggetto_lista_verticale_testo2[i].GetComponent<Renderer>().material.renderQueue = 5000;
			}
		}
	}

	void aggiorna_barra()
{
    // Adding riposiziona_x hides the bar together with the list.
    float riposiziona_per_spazio_foto = 0.27f + riposiziona_x;
    if (creato_barra_sopra == 1)
    {
        barra_sopra[0].transform.localPosition = new Vector3(riposiziona_per_spazio_foto, 0.505f, 0.950f);
        float dx = 1.8f;
        float dy = 0.09f;
        barra_sopra[0].transform.localScale = new Vector3(dx, dy, 1);
        barra_sopra[0].GetComponent<Renderer>().material.renderQueue = 6000;

        #region
        float zoom = 0.105f;
        float dy2 = zoom;
        // The back button is placed at y 10, outside the bar, in the category list, and on the bar
        // in the product list.
        float sp_y = 10f; if (tipologia_lista == 1) sp_y = 0f;
        float sp_x = -0.217f + (spostamento_sx2 * -0.305f) + riposiziona_x;

        barra_sopra[1].transform.localPosition = new Vector3(sp_x, sp_y, -0.001f);
        barra_sopra[2].transform.localPosition = new Vector3(0, 0, -0.001f);
        barra_sopra[3].transform.localPosition = new Vector3(sp_x + 0.06f, 0, -0.001f);

        // Dividing by the bar's 1.8 × 0.09 scale makes the back button a 0.105 square.
        barra_sopra[1].transform.localScale = new Vector3(zoom / dx, dy2 / dy, 1);
        barra_sopra[1].GetComponent<Renderer>().material.renderQueue = 6500;
        zoom = 0.000055f;
        barra_sopra[2].transform.localScale = new Vector3(zoom / dx, zoom / dy, 1);
        barra_sopra[2].GetComponent<Renderer>().material.renderQueue = 6500;

        zoom = 0.00004f;
        barra_sopra[3].transform.localScale = new Vector3(zoom / dx, zoom / dy, 1);
        barra_sopra[3].GetComponent<Renderer>().material.renderQueue = 6500;

        // The product list shows its category name as the title, plus a back label.
        string scr = "Seleziona Categoria";
        string scr2 = string.Empty;
        if (tipologia_lista == 1)
        {
            scr = elenco_generale[tipologia_numero];
            scr2 = "Torna indietro";
        }
        barra_sopra[2].GetComponent<TextMesh>().text = scr;
        barra_sopra[3].GetComponent<TextMesh>().text = scr2;
        #endregion
        colore_bianco = new Color(0.25f, 0.25f, 0.25f, 1);
        if (toccato_ogg[20] == 1) colore_bianco = new Color(0.41682974f, 0.28767124f, 0.05479452f, 1);
        colore_lerp[20] = Color.Lerp(colore_lerp[20], colore_bianco, Time.time);
        barra_sopra[1].GetComponent<Renderer>().material.SetColor("_TintColor", colore_lerp[20]);
    }
}

	void scroll()
	{
		xm = (int)Input.mousePosition.x;
		ym = (int)Input.mousePosition.y;
		for (int i = 0; i <= 3; i++)
		{
			touch_xo[i] = touch_x[i];
			touch_yo[i] = touch_y[i];
		}

		for (int i = 0; i <= 3; i++)
		{
			// -1000 marks an empty slot; the check below treats touch_x[0] > 0 as a finger being
			// down.
			touch_x[i] = -1000;
			touch_y[i] = -1000;
		}
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			touch_x[i] = t.position.x;
			touch_y[i] = t.position.y;
		}

		if (touch_x[0] > 0)
		{
			// The drag is measured at the point where the ray hits a collider. If the ray misses,
			// px/py keep their last values.
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(touch_x[0], touch_y[0], 0));
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 1000.0f))
			{
				px = hit.point.x;
				py = hit.point.y;
			}

			// pxo is -1000 on the first frame of a touch, so that frame only records the start
			// point and causes no jump.
			if (pxo > -1000)
			{
				// Moving the finger up gives a positive value, which raises the list. For example,
				// py 0.40 after pyo 0.38 gives 0.02.
				spostamento_y = (pyo - py) * -1;
				if (Mathf.Abs(spostamento_y) > 0.002f)
				{
					click_possibile = 1;
				}
			}
			pxo = px;
			pyo = py;
		}
		else
		{
			click_possibile = click_possibile - 1;
			// After release the speed decays by 3% a frame: 0.02 falls to about 0.01 after 23
			// frames.
			spostamento_y = spostamento_y * 0.97f;
			pxo = -1000;
			pyo = -1000;
		}
		// Only the current list's offset changes. The bounds are applied by
		// aggiorna_lista_verticale_creata on the next frame.
		creazione_lista_verticale_scroll[tipologia_lista] = creazione_lista_verticale_scroll[tipologia_lista] + spostamento_y;
	}
	IEnumerator carica_image(int num, string path2)
	{
		// The row object is captured before the wait so the check after it can tell whether the
		// list was rebuilt meanwhile.
		GameObject grafica = oggetto_lista_verticale_grafica[num];
		WWW www = new WWW(path2);
		yield return www;
		// A row destroyed meanwhile belongs to a list that was rebuilt; its image is not wanted.
		if (grafica == null) yield break;
		// The 512 × 512 default gives a square fit until a real size is known.
		oggetto_lista_verticale_grafica_dx[num] = 512;
		oggetto_lista_verticale_grafica_dy[num] = 512;
		if (www.isDone)
		{
			Texture2D tc = www.texture;
			// A texture 16 pixels wide or less is treated as a failed download. On success the
			// material is cached in elenco_generale_texture, and the image's pixel size feeds the
			// aspect fit.
			if (tc.width > 16 && www.error == null)
			{
				www.Dispose();
				www = null;
				elenco_generale_texture_caricata[num] = 1;
				elenco_generale_texture[num] = new Material(Shader.Find("Unlit/Texture"));
				elenco_generale_texture[num].SetTexture("_MainTex", tc);
				if (oggetto_lista_verticale_grafica[num] != null)

				{

					oggetto_lista_verticale_grafica[num].GetComponent<Renderer>().sharedMaterial = elenco_generale_texture[num];
				}

				oggetto_lista_verticale_grafica_dx[num] = tc.width;
				oggetto_lista_verticale_grafica_dy[num] = tc.height;
			}
			else
			{
				// Failed images show the noimage texture as a square.
				tc = Resources.Load("altro/noimage") as Texture2D;
				oggetto_lista_verticale_grafica[num].GetComponent<Renderer>().material.mainTexture = tc;
				oggetto_lista_verticale_grafica_dx[num] = 512;
				oggetto_lista_verticale_grafica_dy[num] = 512;
			}
		}
		else
		{
			Texture2D tc = Resources.Load("altro/noimage") as Texture2D;
			oggetto_lista_verticale_grafica[num].GetComponent<Renderer>().material.mainTexture = tc;
			oggetto_lista_verticale_grafica_dx[num] = 512;
			oggetto_lista_verticale_grafica_dy[num] = 512;
		}
	}
	void distruggi_tutto()
	{
		// Destroys every GameObject found in the scene, then calls Application.Unload.
		GameObject[] allObjects = FindObjectsOfType<GameObject>();
		for (int i = 0; i < allObjects.Length; i++)
		{
			Destroy(allObjects[i]);
		}
		Application.Unload();
	}
}
