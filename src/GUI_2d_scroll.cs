/*
 * Runs the touch-driven GUI of an AR product viewer: a horizontal strip of product thumbnails
 * across the top, a row of AR buttons near the bottom, and optional info and colour panels. Update
 * snapshots touches into current and previous-frame arrays and turns them into strip scrolling,
 * one-finger rotation and two-finger pinch scale and rotation, kept in public fields. OnGUI lays
 * out, draws and hit-tests every element against those same arrays, converting between GUI
 * coordinates (origin top-left) and touch coordinates (origin bottom-left). Start launches
 * leggi_elenco_tipologia, which downloads and parses the product list into parallel arrays indexed
 * by product, starts thumbnail downloads and then calls carica_oggetto_3d, which hands the
 * selected model's path to carica_file2. Other state goes out through public flags and
 * PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using System.Text;
using System;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Networking;
using Vuforia;

public class GUI_2d_scroll : MonoBehaviour
{

	/// <summary>
	/// Assigned to GUI.skin on every OnGUI pass; its label font size is overwritten each time with
	/// one sixteenth of the screen height.
	/// </summary>
	public GUISkin skin_scrittura;
	private Texture texture_base_scroll;

	/// <summary>
	/// Horizontal offset of the thumbnail strip, kept at or below zero; spostamento_scroll is its
	/// per-frame velocity.
	/// </summary>
	private float pos_x_scroll;
	private float spostamento_scroll;

	/// <summary>
	/// Current touch positions per finger, -1000 when that finger is absent, so every "&gt; 0" test
	/// fails for it; the "o" arrays hold the previous frame's values.
	/// </summary>
	private float[] touch_x= new float[15];
	private float[] touch_y= new float[15];
	private float[] touch_xo= new float[15];
	private float[] touch_yo= new float[15];

	private float risoluzione_x;
	private float risoluzione_y;
	float divisione_x;
	float divisione_y;
	float altezza_base;

	/// <summary>
	/// Number of thumbnail cells across the strip: aspect ratio times five, truncated; at 1920x1080
	/// it is (int)8.88 = 8 cells of 240 px.
	/// </summary>
	int rapporto_divisione;

	Texture[] texture_ar=new Texture[500];
	/// <summary>
	/// Countdown set to 5 when an AR button is released and decremented on each OnGUI call; the
	/// button's action runs when it reaches 1.
	/// </summary>
	int toccato_ar;


	Texture[] texture_gui_scroll=new Texture[500];
	float[] scala_gui_scroll=new float[500];
	/// <summary>
	/// Index of the thumbnail under the finger in the current pass, or -1.
	/// </summary>
	int toccato_gui_scroll=-1;


	string[] elenco_generale=new string[500];
	string[] elenco_tipologia=new string[500];

	/// <summary>
	/// Parallel per-product arrays indexed by product position in the list; the features array uses
	/// 10 slots per product, the colours array 20 slots per coloured part.
	/// </summary>
	string[] oggetto_lista_verticale_str=new string[500];
	string[] oggetto_lista_verticale_sotto_categorie_image_str=new string[300];
	string[] oggetto_lista_verticale_caratteristiche_str= new string[5000];
	string[] oggetto_lista_verticale_numero_colori= new string[500];
	string[] oggetto_lista_verticale_colori= new string[5000];
	float[] oggetto_lista_verticale_grafica_dx=new float[300];
	float[] oggetto_lista_verticale_grafica_dy=new float[300];
	float[] scala_oggetto_base =new float[300];

	/// <summary>
	/// carica_file2 on the same GameObject; it loads the mesh and exposes errore_carica2,
	/// sto_caricando_il_materiale and nome_parent, read here.
	/// </summary>
	carica_file2 script_carica;
	/// <summary>
	/// Index of the selected product, restored from and saved to the PlayerPrefs key
	/// "che_tipologia".
	/// </summary>
	int attivato_oggetto;
	string errore=string.Empty;
	/// <summary>
	/// Cooldown decremented on each OnGUI call; a thumbnail tap is accepted only once it is
	/// negative.
	/// </summary>
	int entrata_lettura;


	/// <summary>
	/// Index of the last parsed product, -1 until the list arrives; the product count is this plus
	/// one.
	/// </summary>
	int numero_elenco_tipologia=-1;

	string nome_tipologia_oggetti=string.Empty;

	/// <summary>
	/// Layout of the AR buttons by slot, recomputed on every OnGUI pass.
	/// </summary>
	float[] gui_ar_x = new float[300];
	float[] gui_ar_y = new float[300];
	float[] gui_ar_dx = new float[300];
	float[] gui_ar_dy = new float[300];
	float[] gui_ar_scale = new float[300];

	int quale_toccato=-1;

	public int attivato_pannello_colori;
	public int attivato_pannello_spostamento;
	string[] colore_txt=new string[30];
	Texture[] texture_colore=new Texture[30];
	int[] texture_colore_caricata=new int[30];

	public float scalatura_oggetto=1;
	public float scalatura_oggetto_generale=1;
	public float pos_x_oggetto;
	public float pos_z_oggetto;
	public float pos_ry_oggetto;
	float differenza_angolo;

	/// <summary>
	/// Set to 1 once a thumbnail (or its fallback) is ready; the strip draws only those items.
	/// </summary>
	int[] caricata_texture=new int[300];
	string path=string.Empty;

	/// <summary>
	/// A swatch tap counts only when its number differs from toccato_colore_old; setting old to 50
	/// makes the next tap count.
	/// </summary>
	int toccato_colore=1;
	int toccato_colore_old=1;
	public int che_colore_toccato=1;

	public int attiva_cambia_texture;
	public int modello_caricato;

	/// <summary>
	/// Loading-dots phase, cycling 0 to 4 and advancing once per second through
	/// modello_caricato_time.
	/// </summary>
	int modello_caricato_fase;
	float modello_caricato_time=1;

	/// <summary>
	/// Index of the coloured part chosen in the colour panel, -1 for none; tipo_modello records
	/// which nome_parent slot matched.
	/// </summary>
	int che_selezione_mesh=-1;
	public int tipo_modello;

	string stringa_percorso_speciale=string.Empty;

	public int premuto_foto;
	public int attiva_reset;
	int premuto_info;
	string nome_file_uso_info=string.Empty;
	int aumento_informazioni=-1;
	string[] informazioni_txt=new string[30];


	/// <summary>
	/// Index of the last 20-slot colour block filled for the selected product, -1 when it has none.
	/// </summary>
	int numero_oggetti_che_hanno_proprieta_colore;
	/// <summary>
	/// Vertical offset added to most elements; 4000 pushes them below the screen while the
	/// screenshot action is pending.
	/// </summary>
	int disattivare_gui;

	PlaneManager script_PlaneManager;
	int attivazione_funziona_non_supportata;

	/// <summary>
	/// GameObject.Find returns null if no object is named "PlaneManager", and the GetComponent call
	/// on it then throws.
	/// </summary>
	void Start()
	{

		script_carica = GetComponent<carica_file2>();

		GameObject objecto_script_plane = GameObject.Find ("PlaneManager");
		script_PlaneManager = objecto_script_plane.GetComponent<PlaneManager> ();

		path=PlayerPrefs.GetString("path");

		stringa_percorso_speciale="oggetti_3d/";


		// This second assignment is the one in effect, so colour textures are fetched under
		// oggetti_3d_android/.
		stringa_percorso_speciale="oggetti_3d_android/";

		attivato_oggetto= PlayerPrefs.GetInt("che_tipologia");
		nome_tipologia_oggetti=PlayerPrefs.GetString("nome_tipologia");
		Debug.Log(  attivato_oggetto+"  "+nome_tipologia_oggetti );

		// The list arrives asynchronously; until then numero_elenco_tipologia stays -1 and the
		// strip draws nothing.
		StartCoroutine(leggi_elenco_tipologia());

		texture_base_scroll=Resources.Load("altro/barra_sopra_ar") as Texture;



		// Slots 0-7 match the AR button slots laid out in crea_scroll; 10 is the swatch circle, 11
		// the message background, 12 the full-screen fade.
		texture_ar[0]=Resources.Load("menu/icone app/backp") as Texture;
		texture_ar[1]=Resources.Load("menu/icone app/logo_ar") as Texture;
		texture_ar[2]=Resources.Load("menu/icone app/video") as Texture;
		texture_ar[3]=Resources.Load("menu/icone app/screenshot") as Texture;
		texture_ar[4]=Resources.Load("menu/icone app/move") as Texture;
		texture_ar[5]=Resources.Load("menu/icone app/color") as Texture;
		texture_ar[6]=Resources.Load("menu/icone app/retailer") as Texture;
		texture_ar[7]=Resources.Load("menu/icone app/price") as Texture;

		texture_ar[10]=Resources.Load("altro/cerchio") as Texture;
		texture_ar[11]=Resources.Load("menu/icone app/toast") as Texture;
		texture_ar[12]=Resources.Load("menu/menu/fade3") as Texture;

	}
	// Update is called once per frame
	void Update ()
	{
		controllo_mouse();
	}
	/// <summary>
	/// Recomputes layout units from the screen size, snapshots touches, then applies strip
	/// scrolling, one-finger rotation and pinch, in that order.
	/// </summary>
	void controllo_mouse()
	{
		risoluzione_x= Screen.width;
		risoluzione_y=Screen.height;

		rapporto_divisione= (int) ((risoluzione_x/risoluzione_y)*5);
		divisione_x=risoluzione_x/rapporto_divisione;
		// The strip is one tenth of the screen height tall; altezza_base adds 5% for its
		// background.
		divisione_y=risoluzione_y/10;

		altezza_base=divisione_y * 1.05f;


		// Current values move into the previous-frame arrays before new touches are read, so each
		// gesture compares two consecutive frames; only slots 0-3 are reset.
		for (int i=0;i<=3;i++) {touch_xo[i]=touch_x[i];}
		for (int i=0;i<=3;i++) {touch_yo[i]=touch_y[i];}
		for (int i=0;i<=3;i++) {touch_x[i]=-1000;}
		for (int i=0;i<=3;i++) {touch_y[i]=-1000;}
		for (int i = 0; i < Input.touchCount; ++i) {			
			Touch touch = Input.GetTouch (i);
			touch_x[i]=touch.position.x;
			touch_y[i]=touch.position.y;
		}




		// Only a drag inside the top band (touch y above height minus the strip height, since
		// touch y grows upward) moves the strip; the touch_xo check avoids a jump from the -1000
		// placeholder.
		if (Input.GetMouseButton (0)) {
			if (touch_y [0] > (risoluzione_y - divisione_y)) {
				if (touch_xo [0] > 0) {
					spostamento_scroll = touch_x [0] - touch_xo [0];

				}
			}
		} else {
			// After release the strip glides, keeping 95% of its speed each frame.
			spostamento_scroll = spostamento_scroll * 0.95f;
		
		}
	

		pos_x_scroll=pos_x_scroll+spostamento_scroll;
		if (pos_x_scroll>0) {
			pos_x_scroll=0;
		}

		// When all items fit (item count at most the cell count) the strip is locked at zero.
		if (numero_elenco_tipologia<rapporto_divisione) {
			pos_x_scroll=0;
		} else {
			// Clamps the scroll so the last item ends at the right edge; with 12 items and 8 cells
			// of 240 px the limit is -240*(12-8) = -960.
			float minore_di=-divisione_x*(numero_elenco_tipologia+1-rapporto_divisione);
			if (pos_x_scroll<minore_di) {
				pos_x_scroll=minore_di;
			}
		}



		// With a single finger, horizontal drag rotates the model at 0.25 degrees per pixel, e.g.
		// 40 px to the right gives -10; this also runs during strip drags.
		if (touch_y[1]<0) {
			if (touch_x[0]>0) {
					if (touch_xo[0]>0) {
					float touch_dif=touch_x[0]-touch_xo[0];
					pos_ry_oggetto=pos_ry_oggetto-touch_dif*0.25f;
				}
			}
			if (touch_y[0]>0) {
				if (touch_yo[0]>0) {
					float touch_dif=touch_y[0]-touch_yo[0];
				}
			}
		}




		// Pinch needs both fingers present now and in the previous frame.
		if ((touch_x [0] > 0) && (touch_xo [0] > 0) && (touch_y [1] > 0) && (touch_yo [1] > 0)) {
			float delta_touch_xx;
			float delta_touch_yy;
			// calcoliamo le differenze
			delta_touch_xx = (touch_x [0] - touch_x [1]);
			delta_touch_yy = (touch_y [0] - touch_y [1]);
			// calcoliamo la distanza tra i due punti del touch
			float current_distance2 = Mathf.Sqrt (delta_touch_xx * delta_touch_xx + delta_touch_yy * delta_touch_yy);
			delta_touch_xx = (touch_xo [0] - touch_xo [1]);
			delta_touch_yy = (touch_yo [0] - touch_yo [1]);
			float current_distance_old2 = Mathf.Sqrt (delta_touch_xx * delta_touch_xx + delta_touch_yy * delta_touch_yy);


			// The angle of finger 0 around the midpoint of the two fingers, measured by Atan2(dx,
			// dy) from the vertical axis, is taken for both frames.
			float angolo1_x = (touch_x [0] + touch_x [1]) / 2;
			
			float angolo1_y = (touch_y [0] + touch_y [1]) / 2;
			delta_touch_xx = (touch_x [0] - angolo1_x);
			delta_touch_yy = (touch_y [0] - angolo1_y);
			float angolo1 = Mathf.Atan2 (delta_touch_xx,delta_touch_yy)*Mathf.Rad2Deg;

			angolo1_x = (touch_xo [0] + touch_xo [1]) / 2;

			angolo1_y = (touch_yo [0] + touch_yo [1]) / 2;
			delta_touch_xx = (touch_xo [0] - angolo1_x);
			delta_touch_yy = (touch_yo [0] - angolo1_y);
			float angolo1o = Mathf.Atan2 (delta_touch_xx,delta_touch_yy)*Mathf.Rad2Deg;


				// determiniamo la differenza  valore positivo negativo
				float hypotenuse_diff = current_distance2 - current_distance_old2;

				// Rotation follows the frame-to-frame change of that angle, wrapped by
				// AngleDifference.
				AngleDifference(angolo1,angolo1o);
				pos_ry_oggetto=pos_ry_oggetto+differenza_angolo;


				// Scale changes by 0.001 per pixel of finger-distance change, e.g. 300 to 400 px
				// apart adds 0.1, and never drops below 0.1.
				scalatura_oggetto=scalatura_oggetto+hypotenuse_diff*0.001f ;
				if (scalatura_oggetto<0.1f) {scalatura_oggetto=0.1f;}


		}


	}
	/// <summary>
	/// Result is left in differenza_angolo, not returned; the caller adds it to the model's rotation.
	/// </summary>
	void AngleDifference( float angle1, float angle2)
	{
		// Wraps the signed difference into (-360, 360) through differenza_angolo; truncating division
		// keeps the sign of the input, e.g. -370 gives -10.
		modulo((angle2-angle1),360);
		// Adding 540 makes the value positive so the second modulo lands in [0, 360), and
		// subtracting 180 gives [-180, 180); e.g. 170 and -170 give -340, then 200, 200, and 20.
		float n=differenza_angolo+540;
		modulo(n,360);

		differenza_angolo=differenza_angolo-180;

	}
	/// <summary>
	/// Truncating quotient, so the remainder keeps the sign of va; the result is written to
	/// differenza_angolo.
	/// </summary>
	void modulo(float va,float tipo)
	{
		int quoziente=(int) (va/tipo);
		differenza_angolo=(va-quoziente*tipo);


	}








	/// <summary>
	/// Unity may call this several times per frame, so every per-call counter and decay in
	/// crea_scroll advances that many times.
	/// </summary>
	void OnGUI()
	{
		crea_scroll();
	}
	/// <summary>
	/// Draws status messages, the thumbnail strip, the AR buttons, and the info and colour panels,
	/// hit-testing each against the touch arrays filled in controllo_mouse.
	/// </summary>
	void crea_scroll()
	{
		entrata_lettura=entrata_lettura-1;
		GUI.skin=skin_scrittura;
		float dim_txt=risoluzione_y/16;
		GUI.skin.label.fontSize=(int) dim_txt;

		float x_messaggio=risoluzione_x*0.45f;
		float y_messaggio=0.7f;

		if (modello_caricato==0) {

			// The dots advance once per second of elapsed Time.deltaTime.
			modello_caricato_time=modello_caricato_time-Time.deltaTime;
			if (modello_caricato_time<0) {
				modello_caricato_time=1;
				modello_caricato_fase=modello_caricato_fase+1;
				if (modello_caricato_fase>4) {modello_caricato_fase=0;}
			}
			string dd=string.Empty;
			if (modello_caricato_fase==1) {dd=".";}
			if (modello_caricato_fase==2) {dd="..";}
			if (modello_caricato_fase==3) {dd="...";}
			if (modello_caricato_fase==4) {dd="....";}


			GUI.DrawTexture(new Rect(risoluzione_x*0.5f-x_messaggio*0.5f,risoluzione_y*0.7f-x_messaggio*0.055f,x_messaggio,x_messaggio*0.25f),texture_ar[11], ScaleMode.ScaleAndCrop, true);

			GUI.Label(new Rect(0,risoluzione_y*0.7f,risoluzione_x,dim_txt*1.5f),"Modello in caricamento"+dd);
			// The error and material messages move up to 60% height so they don't overlap the
			// loading message.
			y_messaggio=0.6f;

		}
		if (script_carica.errore_carica2!=string.Empty) {
			
			GUI.DrawTexture(new Rect(risoluzione_x*0.5f-x_messaggio*0.5f,risoluzione_y*y_messaggio-x_messaggio*0.055f,x_messaggio,x_messaggio*0.25f),texture_ar[11], ScaleMode.ScaleAndCrop, true);

			GUI.Label(new Rect(0,risoluzione_y*y_messaggio,risoluzione_x,dim_txt*1.5f),""+script_carica.errore_carica2);
		
		}
		// sto_caricando_il_materiale: 1 shows the material-loading message, 2 the material-missing
		// one.
		if (script_carica.sto_caricando_il_materiale==1) {

			GUI.DrawTexture(new Rect(risoluzione_x*0.5f-x_messaggio*0.5f,risoluzione_y*y_messaggio-x_messaggio*0.055f,x_messaggio,x_messaggio*0.25f),texture_ar[11], ScaleMode.ScaleAndCrop, true);

			GUI.Label(new Rect(0,risoluzione_y*y_messaggio,risoluzione_x,dim_txt*1.5f),"Materiale in caricamento" );

		}
		if (script_carica.sto_caricando_il_materiale==2) {

			GUI.DrawTexture(new Rect(risoluzione_x*0.5f-x_messaggio*0.5f,risoluzione_y*y_messaggio-x_messaggio*0.055f,x_messaggio,x_messaggio*0.25f),texture_ar[11], ScaleMode.ScaleAndCrop, true);

			GUI.Label(new Rect(0,risoluzione_y*y_messaggio,risoluzione_x,dim_txt*1.5f),"Materiale non esiste" );

		}
		
		disattivare_gui=0;
		// While the screenshot button's countdown is running, the strip and most buttons are drawn
		// 4000 px down, out of view.
		if (toccato_ar>-1) {
			if (quale_toccato==3) {
				disattivare_gui=4000;
			}
		}

		// This flag is reset and set again further down in this method, so here it holds the value
		// from the previous OnGUI call.
		if (attivazione_funziona_non_supportata==0) {


			GUI.DrawTexture (new Rect (0, disattivare_gui, risoluzione_x, altezza_base), texture_base_scroll, ScaleMode.ScaleAndCrop, true);
			toccato_gui_scroll = -1;

			int vecchio_attivato_oggetto = attivato_oggetto;
			for (int i = 0; i <= numero_elenco_tipologia; i++) {


				// Press feedback: a pressed thumbnail gets 0.05 (5% larger), which decays by 0.9
				// on each call.
				scala_gui_scroll [i] = scala_gui_scroll [i] * 0.9f;


				float posx = pos_x_scroll + (i * divisione_x);

				// Thumbnail height equals the strip height and width follows the image's aspect
				// ratio.
				float aspect_ratio_numero = oggetto_lista_verticale_grafica_dx [i] / oggetto_lista_verticale_grafica_dy [i];
				float dx_tex = divisione_y * aspect_ratio_numero;
				float dy_tex = divisione_y;

				float elemento_x = posx + divisione_x * 0.5f;
				float elemento_y = divisione_y * 0.5f;

				// The touch must be in the top band and within the thumbnail's unscaled width.
				if (touch_y [0] > risoluzione_y - divisione_y) {
					if (touch_x [0] > elemento_x - dx_tex * 0.5f && touch_x [0] < elemento_x + dx_tex * 0.5f) {
						toccato_gui_scroll = i;
						if (Input.GetMouseButton (0)) {
							scala_gui_scroll [i] = 0.05f;
						}
						// On release, a different product is stored as selected, persisted to
						// PlayerPrefs and flagged through attiva_reset; the list is not re-read
						// here, and the 100-call cooldown blocks rapid repeat taps.
						if (Input.GetMouseButtonUp (0)) {
							if (entrata_lettura < 0) {
								if (vecchio_attivato_oggetto != i) {
									attivato_oggetto = i;
									entrata_lettura = 100;
									Resources.UnloadUnusedAssets ();

									PlayerPrefs.SetInt ("che_tipologia", attivato_oggetto);
									attiva_reset = 1;

								}

							}
						}
					}
				}



				if (caricata_texture [i] == 1) {
					
					float mm = 1 + scala_gui_scroll [i];
					float dx_tex2 = dx_tex * mm;
					float dy_tex2 = dy_tex * mm;

					// Offsets by half the growth so the scaled thumbnail stays centred on its
					// cell.
					float x_tex2 = elemento_x - (dx_tex * 0.5f) - ((dx_tex2 - dx_tex) * 0.5f);
					float y_tex2 = elemento_y - (dy_tex * 0.5f) - ((dy_tex2 - dy_tex) * 0.5f);

					GUI.DrawTexture (new Rect (x_tex2, y_tex2+disattivare_gui, dx_tex2, dy_tex2), texture_gui_scroll [i], ScaleMode.ScaleAndCrop, true);

				}
		
			}
		}


		// -------------------  inizio gui AR




		attivazione_funziona_non_supportata=0;

		// When PlaneManager reports Funzione_non_supportata as 0, a full-screen fade and message
		// cover the view, and the strip and buttons 2-6 are hidden.
		if (script_PlaneManager.Funzione_non_supportata==0) {
			attivazione_funziona_non_supportata=1;

			GUI.DrawTexture (new Rect (0, 0, risoluzione_x, risoluzione_y), texture_ar[12], ScaleMode.ScaleAndCrop, true);

			float x_messaggio_afs=risoluzione_x*0.9f*0.25f;

			GUI.Label(new Rect(0,risoluzione_y*0.5f-x_messaggio_afs*0.5f,risoluzione_x,x_messaggio_afs),"Funzione non supportata\nsul tuo dispositivo");

		}

		// Example at 1080 px height: divisione_y 108, slot 1 is 432x108 at the bottom left, slots
		// 2, 3 and 5 are 108 px squares near the right edge, slot 4 is a 172.8 px square centred
		// above them; slots 0 and 6 sit below the screen.
		gui_ar_x [1] = 0;
		gui_ar_y [1] = risoluzione_y*0.88f ;
		gui_ar_dx [1] = divisione_y*4;
		gui_ar_dy [1] = gui_ar_dx [1] * 0.25f;

		gui_ar_dx [2] = gui_ar_dx [1] * 0.25f;
		gui_ar_dy [2] = gui_ar_dx [1] * 0.25f;
		gui_ar_x [2] = (risoluzione_x*0.95f) - gui_ar_dx [2]*1.6f;
		gui_ar_y [2] = gui_ar_y [1];

		gui_ar_x [3] = (risoluzione_x*0.95f) - gui_ar_dx [2]*0.5f;
		gui_ar_y [3] = gui_ar_y [1];
		gui_ar_dx [3] = gui_ar_dx [1] * 0.25f;
		gui_ar_dy [3] = gui_ar_dx [1] * 0.25f;

		gui_ar_dx [4] = gui_ar_dx [1] * 0.4f;
		gui_ar_dy [4] = gui_ar_dx [4];
		gui_ar_x [4] = (risoluzione_x*0.5f) - gui_ar_dx [4]*0.5f;
		gui_ar_y [4] = risoluzione_y*0.82f ;

		gui_ar_dx [5] = gui_ar_dx [1] * 0.25f;
		gui_ar_dy [5] = gui_ar_dx [1] * 0.25f;
		gui_ar_x [5] = (risoluzione_x*0.95f) - gui_ar_dx [5]*2.7f ;
		gui_ar_y [5] = gui_ar_y [1];

		gui_ar_x [6] = (risoluzione_x*0.95f) - gui_ar_dx [5]*2.1f;
		gui_ar_y [6] = gui_ar_y [1]+1000;
		gui_ar_dx [6] = gui_ar_dx [1] * 0.25f;
		gui_ar_dy [6] = gui_ar_dx [1] * 0.25f;





		// The count comes from the product's "&colore" line; int.Parse throws on non-numeric text.
		int numero_colori_item=0;
		if (oggetto_lista_verticale_numero_colori[attivato_oggetto]!=null) {
			if (oggetto_lista_verticale_numero_colori [attivato_oggetto] != string.Empty) {
				numero_colori_item = int.Parse (oggetto_lista_verticale_numero_colori [attivato_oggetto]);
			}
		}
		// With no colours the colour button moves above the screen and its panel closes.
		if (numero_colori_item==0) {
			gui_ar_y [5] = -200;
			attivato_pannello_colori=0;
			che_selezione_mesh=-1;
		}

		gui_ar_dx [7] = gui_ar_dx [1];
		gui_ar_dy [7] = gui_ar_dx [1] * 0.25f;
		gui_ar_x [7] = (risoluzione_x) - gui_ar_dx [7];
		gui_ar_y [7] = gui_ar_y [1];



		gui_ar_x [0] = 0;
		gui_ar_y [0] = gui_ar_y [1] - (divisione_y*1.1f)+3000;
		gui_ar_dx [0] = divisione_y;
		gui_ar_dy [0] = divisione_y;
		toccato_ar=toccato_ar-1;

		float vecchio_disattivo_gui=0;

		// While the move panel is open, buttons 2-5 are moved to y 3000, out of view and out of
		// reach of the hit test.
		if (attivato_pannello_spostamento==1) {
			gui_ar_y [2] = 3000;
			gui_ar_y [3] = 3000;
			gui_ar_y [4] = 3000;
			gui_ar_y [5] = 3000;
		}


		if (attivazione_funziona_non_supportata==1) {
			gui_ar_y [2] = 3000;
			gui_ar_y [3] = 3000;
			gui_ar_y [4] = 3000;
			gui_ar_y [5] = 3000;
			gui_ar_y [6] = 3000;
		}


		// Press feedback: 0.035 on press, decaying by 0.8 per call; buttons 4 and 5 are also
		// enlarged while their panel is open.
		for (int i=0;i<=6;i++) {

			gui_ar_scale [i] = gui_ar_scale [i] * 0.8f;
			float scala_ar = 1 + gui_ar_scale [i];
			if (i==4) {
				if (attivato_pannello_spostamento==1) {
					scala_ar=scala_ar*1.15f;
				}
			}
			if (i == 5) {
				if (attivato_pannello_colori==1) {
					scala_ar=scala_ar*1.25f;
				}
			}
			float scala_gui_scroll_dx_ar = gui_ar_dx [i] * scala_ar;
			float scala_gui_scroll_dy_ar = gui_ar_dy [i] * scala_ar;

			float x_tex_ar = gui_ar_x [i] - ((scala_gui_scroll_dx_ar - gui_ar_dx [i]) * 0.5f);
			float y_tex_ar = gui_ar_y [i] - ((scala_gui_scroll_dy_ar - gui_ar_dy [i]) * 0.5f);

			// Button 1 ignores disattivare_gui, so it stays visible during the screenshot
			// countdown.
			if (i==1) {
				vecchio_disattivo_gui=y_tex_ar;
			} else {
				vecchio_disattivo_gui=y_tex_ar+disattivare_gui;
			}

			GUI.DrawTexture (new Rect (x_tex_ar, vecchio_disattivo_gui, scala_gui_scroll_dx_ar, scala_gui_scroll_dy_ar), texture_ar [i], ScaleMode.ScaleAndCrop, true);

			// Converts the GUI rectangle to touch space: at 1080 px height, y 950 and height 108
			// give touch y between 22 and 130.
			float minore_y=risoluzione_y-gui_ar_y [i];
			float maggiore_y=risoluzione_y-gui_ar_y [i]-gui_ar_dy [i];

			if (touch_x [0] > gui_ar_x [i]) {
				if (touch_x [0] < gui_ar_x [i] + gui_ar_dx [i]) {
					if (i < 7) {
						if (touch_y [0] < minore_y) {
							if (touch_y [0] > maggiore_y) {
								if (Input.GetMouseButton (0)) {
									gui_ar_scale [i] = 0.035f;
								}
								if (Input.GetMouseButtonUp (0)) {
									quale_toccato = i;
									toccato_ar = 5;
								}
							}
						}
					}
				}
			}

		}

		// Shows the non-empty entries among the first 11 info lines under the strip.
		if (premuto_info==1) {
			GUI.DrawTexture (new Rect (0, altezza_base*1.1f , risoluzione_x, risoluzione_y*0.35f), texture_base_scroll, ScaleMode.ScaleAndCrop, true);

			string misure="\n";
			for (int i=0;i<=10;i++) {
				if (informazioni_txt[i]!=string.Empty) {
					misure+=informazioni_txt[i]+"\n";
				}
			}
			GUI.Label(new Rect(0,altezza_base*1.1f,risoluzione_x,risoluzione_y*0.35f),misure);
		}

		// Actions run when the countdown reaches 1, a few GUI passes after the release.
		if (toccato_ar==1) 
		{
			if (quale_toccato==1) {

				// Button 1 unloads assets, clears the download cache and loads the scene
				// "menu_principale_reset".
				Resources.UnloadUnusedAssets ();
				Caching.ClearCache();
				Application.LoadLevel("menu_principale_reset");
			}
			if (quale_toccato==2) {
				Debug.Log("premuto info");
				attivato_pannello_colori=0;
				premuto_info=1-premuto_info;
			}
			if (quale_toccato==3) {
				Debug.Log("premuto shot");
					// premuto_foto is a public flag; this class only sets it, while
					// disattivare_gui hides the GUI until the countdown ends.
					premuto_foto=1;

			}
			if (quale_toccato==4) {
				// Opening the move panel closes the colour panel; opening the colour panel closes
				// the info panel.
				attivato_pannello_spostamento=1-attivato_pannello_spostamento;
				if (attivato_pannello_spostamento==1) {attivato_pannello_colori=0;}
			}
			if (quale_toccato==5) {

				attivato_pannello_colori=1-attivato_pannello_colori;
				premuto_info=0;
			}
		}

		// colori dei mash
		if (attivato_pannello_colori==0) {
			che_selezione_mesh=-1;
		}
		// The first pass only counts the part's non-empty colour entries to size the window, two
		// swatches per row; five entries give three rows and a height of 0.3 of the screen width.
		if (che_selezione_mesh>-1) {
			float dxx=risoluzione_x*0.2f;
			float yy=altezza_base*1.1f;

			int conta=-1;
			int conta2=0;
			float colori_per_riga=2;
			float yy_spaziatura=1/colori_per_riga;
			float xx=0;


			for (int mm=1;mm<=19;mm++) {
				// Slot 0 of each 20-slot block is the part name, so swatches read slots 1 to 19.
				string item_colori=oggetto_lista_verticale_colori [mm+(che_selezione_mesh*20)];
				if(item_colori!=string.Empty)
				{
					conta=conta+1;
					if (conta>colori_per_riga-1) {
						conta=0;
						conta2=conta2+1;
					}

				}
			}



			float altezza_finestra_dx=(conta2+1)*dxx*yy_spaziatura;
			GUI.DrawTexture (new Rect (xx, yy+disattivare_gui, dxx, altezza_finestra_dx), texture_base_scroll, ScaleMode.ScaleAndCrop, true);



			conta=-1;
			conta2=0;

			for (int mm=1;mm<=19;mm++) {
				string item_colori=oggetto_lista_verticale_colori [mm+(che_selezione_mesh*20)];
				if(item_colori!=string.Empty)
				{
					conta=conta+1;
					if (conta>colori_per_riga-1) {
						conta=0;
						conta2=conta2+1;
					}

					// Each cell is half the panel width; the swatch fills 90% of it with a 5%
					// margin.
					analisi_testo_colore (mm,(dxx*yy_spaziatura*0.05f)+(conta*dxx*yy_spaziatura),(dxx*yy_spaziatura*0.05f)+yy+(conta2*dxx*yy_spaziatura),dxx*yy_spaziatura*0.9f);
				}
			}
		}



		//  colori= da qui in poi
		if (attivato_pannello_colori==1) {
			float dxx=risoluzione_x*0.2f;
			float yy=altezza_base*1.1f;
			float xx=risoluzione_x-dxx;

			GUI.skin.label.fontSize=(int) dim_txt;
			float dim_riga_label=dim_txt*1.5f;

			// Counts part names equal to any of the first 11 nome_parent entries of the loaded
			// model; a name equal to several entries counts once per match.
			int quanti_oggetti=0;

			for (int i=0;i<=numero_oggetti_che_hanno_proprieta_colore;i++) {
				for (int j=0;j<=10;j++) {
					if (oggetto_lista_verticale_colori[i*20]==script_carica.nome_parent[j] ) {
						quanti_oggetti=quanti_oggetti+1;
					}

				}
			}
			float altezza_finestra_dx=dim_riga_label*quanti_oggetti;
			GUI.DrawTexture (new Rect (xx, yy+disattivare_gui, dxx, altezza_finestra_dx), texture_base_scroll, ScaleMode.ScaleAndCrop, true);

			for (int i=0;i<=numero_oggetti_che_hanno_proprieta_colore;i++) {
				for (int j=0;j<=10;j++) {

					if (oggetto_lista_verticale_colori[i*20]==script_carica.nome_parent[j] ) {

						float xx_colore=1;
						GUI.color= new Color(xx_colore, xx_colore, xx_colore, 1f) ;
						if (che_selezione_mesh==i) {

							GUI.color= new Color(213f/255f, 147f/255f, 28f/255f, 1f) ;
						}

						// The row position uses block index i, not the running match count.
						GUI.Label(new Rect(xx,yy+i*dim_riga_label+disattivare_gui,dxx,dim_riga_label),""+oggetto_lista_verticale_colori[i*20]);

						if (touch_x [0] > xx) {
							if (touch_x [0] < xx + dxx) {
								if (touch_y [0] < risoluzione_y-(yy+i*dim_riga_label)) {
									if (touch_y [0] > risoluzione_y-(yy+i*dim_riga_label+dim_riga_label)) {

										if (Input.GetMouseButtonUp (0)) {
											// Selecting a part records the matching nome_parent
											// slot, forces the next swatch tap to count, and
											// clears the texture flags so that part's swatch
											// textures are fetched again.
											che_selezione_mesh=i;
											tipo_modello=j;
											toccato_colore_old=50;
											for (int jj=0;jj<=20;jj++) {
												texture_colore_caricata [jj] = 0;
											}

										}
									}

								}



							}



						}
					}

				}
			}
			// Restores white so later GUI calls aren't tinted.
			GUI.color= new Color(1, 1, 1, 1f) ;
		}


	}

	// -------------------  fine gui AR

	void analisi_testo_colore(int num,float xx,float yy,float dx)
	{
		
		// Handles one colour entry: "rgb r,g,b" draws a tinted circle, an entry containing
		// "texture" downloads and draws that image; a tap on a new swatch records it and calls
		// carica_oggetto_3d(1).
		string item_colori=oggetto_lista_verticale_colori [num+(che_selezione_mesh*20)];
		int entra_colore=0;





			// Example: "rgb 255, 128, 0" becomes "255,128,0", splits at commas into 255, 128 and
			// 0, and gives the colour (1, 0.502, 0).
			if (item_colori.Contains ("rgb ")) {
				item_colori = item_colori.Replace ("rgb ", string.Empty);
				item_colori = item_colori.Replace (" ", string.Empty);

				colore_txt [0] = string.Empty;
				colore_txt [1] = string.Empty;
				colore_txt [2] = string.Empty;

				int conta = 0;
				for (int i = 0; i < item_colori.Length; i++) {
					string s = item_colori.Substring (i, 1);
					if (s == ",") {
						conta = conta + 1;
					} else if (conta < colore_txt.Length) {
						colore_txt [conta] = colore_txt [conta] + s;
					}
				}
				// All three components must be present before the swatch is drawn.
				if (colore_txt [0] != string.Empty) {
					if (colore_txt [1] != string.Empty) {
						if (colore_txt [2] != string.Empty) {
							entra_colore = 1;
						}
					}
				}

			}
			if (entra_colore == 1) {


				float xx_colore = float.Parse (colore_txt [0]) / 255;
				float yy_colore = float.Parse (colore_txt [1]) / 255;
				float zz_colore = float.Parse (colore_txt [2]) / 255;

				GUI.color = new Color (xx_colore, yy_colore, zz_colore, 1f);



				if (touch_x [0] > xx) {
					if (touch_x [0] < xx + dx) {
						if (touch_y [0] < risoluzione_y - yy) {
							if (touch_y [0] > risoluzione_y -(yy+dx)) {
								Debug.Log ("dentrooo " + num);
								if (Input.GetMouseButtonUp (0)) {
									toccato_colore = num;
									if (toccato_colore!=toccato_colore_old) {
										che_colore_toccato=toccato_colore;
										// Sets the cooldown to 10; thumbnail taps are ignored
										// until it turns negative.
										entrata_lettura = 10;
										carica_oggetto_3d(1);
										toccato_colore_old=toccato_colore;
									}
								}
							}
						}
					}



				}
				GUI.DrawTexture (new Rect (xx, yy+disattivare_gui, dx, dx), texture_ar[10], ScaleMode.ScaleAndCrop, true);
			}
			if (item_colori.Contains ("texture")) {
				// Flag 0 starts the download, the coroutine sets 1 at once so later GUI passes
				// don't start another, and 2 marks the texture ready to draw.
				if (texture_colore_caricata [num] == 0) {
					StartCoroutine (carica_image_texture_colore (num, path + stringa_percorso_speciale + item_colori));
				}
				if (texture_colore_caricata [num] == 2) {
				

					GUI.color= new Color(1, 1, 1, 1f) ;
					if (touch_x [0] > xx) {
						if (touch_x [0] < xx + dx) {
							if (touch_y [0] < risoluzione_y-yy) {
								if (touch_y [0] > risoluzione_y-(yy+dx)) {
									if (Input.GetMouseButtonUp (0)) {
										toccato_colore = num;
										if (toccato_colore!=toccato_colore_old) {
											
											che_colore_toccato=toccato_colore;
											entrata_lettura = 10;		
											carica_oggetto_3d(1);
											toccato_colore_old=toccato_colore;
										}

									}
								}
							}
						}



					}

					GUI.DrawTexture (new Rect (xx, yy+disattivare_gui, dx, dx), texture_colore[num], ScaleMode.ScaleAndCrop, true);
				}
			}

	}



	/// <summary>
	/// Mode 0 fully loads the selected product; mode 1 only resets the position and raises
	/// attiva_cambia_texture. Both modes clear pos_x_oggetto and pos_z_oggetto.
	/// </summary>
	void carica_oggetto_3d(int tipo=0) 
	{
		pos_x_oggetto=0;
		pos_z_oggetto=0;
		if (tipo==0) {
			scalatura_oggetto=1;
			che_colore_toccato=1;
			pos_ry_oggetto=0;

		

			for (int j=0;j<=20;j++) {
				texture_colore_caricata [j] = 0;
			}
		}

		errore = errore + "carica file";

		// Slot 0 of the product's 10 feature slots holds its model path.
		string file_path = oggetto_lista_verticale_caratteristiche_str[0 + (attivato_oggetto * 10)];

		int separatore = -1;


		string percorso_file = string.Empty;
		string nome_file = string.Empty;

		// Finds the last '/', then splits the path around it: "a/b/chair" becomes "a/b/" and
		// "chair"; without a '/' nothing is loaded.
		for (int i = 0; i < file_path.Length; i++) {
			string s = file_path.Substring (i,1);
			if (s == "/") {
				separatore=i;
			}


		}

		if (separatore > -1) {
			for (int j = 0; j <= separatore; j++) {
				string s = file_path.Substring (j,1);
				percorso_file = percorso_file + s;
			}
			for (int j = separatore+1; j < file_path.Length; j++) {
				string s = file_path.Substring (j,1);
				nome_file = nome_file + s;
			}

			if (tipo == 0) {
				che_colore_toccato=1;

				// Mode 0 takes the product's base scale, opens the move panel, fetches the info
				// text for this file name and starts the mesh load in carica_file2.
				scalatura_oggetto_generale=scala_oggetto_base[attivato_oggetto];

				attivato_pannello_spostamento=1;

				nome_file_uso_info=nome_file;
				StartCoroutine(leggi_elenco_info_misure());

				StartCoroutine (script_carica.carica_file_mesh (percorso_file, nome_file));
			}
			if (tipo==1) {
			attiva_cambia_texture=1;

			}





		}

	}

	/// <summary>
	/// Downloads a thumbnail; on error or a width of 16 px or less it uses Resources
	/// "altro/noimage" at 512x512, and either way marks the slot ready.
	/// </summary>
	IEnumerator carica_image(int num,string path2)
	{

		WWW www = new WWW(path2);
		yield return www;
		oggetto_lista_verticale_grafica_dx [num] = 512;
		oggetto_lista_verticale_grafica_dy [num] = 512;


		if (www.isDone == true) {


			Texture2D texture01 = www.texture;
			if (texture01.width > 16 && www.error == null) {
				texture_gui_scroll [num] = texture01;
				oggetto_lista_verticale_grafica_dx [num] = texture01.width;
				oggetto_lista_verticale_grafica_dy [num] = texture01.height;
				caricata_texture[num] = 1;
			} else {
				texture_gui_scroll [num] = Resources.Load ("altro/noimage") as Texture;
				caricata_texture[num] = 1;

				oggetto_lista_verticale_grafica_dx [num] = 512;
				oggetto_lista_verticale_grafica_dy [num] = 512;


			}
		}
		if (www.isDone != true) {
			texture_gui_scroll [num] = Resources.Load ("altro/noimage") as Texture;
			caricata_texture[num] = 1;

			oggetto_lista_verticale_grafica_dx [num] = 512;
			oggetto_lista_verticale_grafica_dy [num] = 512;

		}

	}
	IEnumerator carica_image_texture_colore(int num,string path2)
	{
		// Marked in progress before the first yield, so analisi_testo_colore, which runs on each
		// GUI pass, starts only one download per swatch.
		texture_colore_caricata [num] = 1;
		WWW www = new WWW(path2);
		yield return www;

		if (www.isDone == true) {


			Texture2D texture01 = www.texture;
			if (texture01.width > 16 && www.error == null) {
				texture_colore [num] = texture01;
				texture_colore_caricata [num] = 2;
			} else {
				texture_colore [num] = Resources.Load ("altro/noimage") as Texture;
				texture_colore_caricata [num] = 2;



			}
		}
		if (www.isDone != true) {
			texture_colore [num] = Resources.Load ("altro/noimage") as Texture;
			texture_colore_caricata [num] = 2;

		}

	}
	/// <summary>
	/// Collects the lines that follow a header containing "#" plus the model file name, up to the
	/// next line with "#", keeping at most 30; Contains also matches headers that only begin with
	/// that name.
	/// </summary>
	IEnumerator leggi_elenco_info_misure(  )
	{

		for (int i=0;i<=29;i++) {
			informazioni_txt[i]=string.Empty;

		}

		aumento_informazioni=-1;
		WWW w = new WWW(path + "elenco_prodotti/elenco_informazioni.php");

		yield return w;
		if (w.error != null) {
			Debug.Log("Error ..elenco info" + w.error);
		} else {
			if (w.isDone == true) {
				MemoryStream ms = new MemoryStream (w.bytes);
				StreamReader sr = new StreamReader (ms);

				int trovato_tipologia = 0;
				string sLine = "";
				while ((sLine = sr.ReadLine()) != null) {

					if (sLine.Contains ("#"+nome_file_uso_info)) {
						trovato_tipologia = 1;

					} else {
						if (sLine.Contains ("#")) {
							trovato_tipologia = 0;
						}
						if (trovato_tipologia==1 && aumento_informazioni + 1 < informazioni_txt.Length) {
							aumento_informazioni=aumento_informazioni+1;
							informazioni_txt[aumento_informazioni]=sLine;
						}
					}

				}
				sr.Close();
			}

		}
	}
	/// <summary>
	/// Parses the list: "#title" starts a product, "$file" starts its thumbnail download,
	/// "&amp;colore N" stores its colour count and, for the selected product only, opens a new
	/// colour block; other lines fill the open colour block or else the product's feature slots.
	/// </summary>
	IEnumerator leggi_elenco_tipologia(  int tipo=0)
	{

		attivato_pannello_spostamento=0;
		attivato_pannello_colori=0;
		// Clears feature and colour slots before parsing, so leftover values from a previous list
		// are not reused.
		resetta_txt ();


		for (int i=0;i<=20;i++) {
			texture_colore_caricata [i] = 0;
		}

		WWW w = new WWW(path + "elenco_prodotti/elenco_" + nome_tipologia_oggetti + ".php");

		yield return w;
		if (w.error != null) {
			Debug.Log("Error ..elenco " + w.error);
		} else {
			if (w.isDone == true) {
				MemoryStream ms = new MemoryStream (w.bytes);
				StreamReader sr = new StreamReader (ms);



				int contanumeroverticale = -1;
				int contanumeroverticale_colore = -1;
				int trovato_colore=-1;
				numero_elenco_tipologia = -1;
				che_selezione_mesh = -1;
				numero_oggetti_che_hanno_proprieta_colore=-1;

				string sLine = "";
				while ((sLine = sr.ReadLine()) != null) {


					
					if (sLine.Contains ("#")) {
						// Parsing stops at 300 products, the size of the per-product arrays.
						if (numero_elenco_tipologia + 1 >= scala_oggetto_base.Length) {
							break;
						}
						string info_titolo = sLine.Replace ("#",string.Empty);
						numero_elenco_tipologia = numero_elenco_tipologia + 1;

						scala_oggetto_base[numero_elenco_tipologia]=1;


						elenco_tipologia [numero_elenco_tipologia] = info_titolo;
						oggetto_lista_verticale_str [numero_elenco_tipologia] = info_titolo;

						contanumeroverticale_colore = -1;
						trovato_colore = -1;
						contanumeroverticale=-1;

					}

					else {
						if (numero_elenco_tipologia > -1) {

							if (sLine.Contains ("$")) {
								sLine = sLine.Replace ("$", string.Empty);

								oggetto_lista_verticale_sotto_categorie_image_str [numero_elenco_tipologia] = sLine;
								StartCoroutine (carica_image (numero_elenco_tipologia, path+"elenco_prodotti/" + nome_tipologia_oggetti + "/"+sLine));
							}

							else {
								if (sLine.Contains ("&colore")) {
									string linne2=sLine;
									linne2=linne2.Replace("&colore",string.Empty);
									linne2=linne2.Replace(" ",string.Empty);
										oggetto_lista_verticale_numero_colori [numero_elenco_tipologia]=linne2;
									// Colour blocks are kept only for the selected product; for
									// others trovato_colore stays -1, so their colour lines land
									// in feature slots.
									if (attivato_oggetto==numero_elenco_tipologia) {
										if ((numero_oggetti_che_hanno_proprieta_colore + 2) * 20 <= oggetto_lista_verticale_colori.Length) {
											numero_oggetti_che_hanno_proprieta_colore=numero_oggetti_che_hanno_proprieta_colore+1;
										}
										contanumeroverticale_colore=-1;
										trovato_colore=1;
									}
								}

								else {
								if (trovato_colore==-1) {
									// Features take 10 slots per product, so slot 0 of product n
									// is index n*10; carica_oggetto_3d reads that slot as the
									// model path. Lines past the tenth are dropped.
									if (sLine != "" && contanumeroverticale < 9 && contanumeroverticale + 1 + (numero_elenco_tipologia * 10) < oggetto_lista_verticale_caratteristiche_str.Length) {
										contanumeroverticale = contanumeroverticale + 1;
										oggetto_lista_verticale_caratteristiche_str [contanumeroverticale + (numero_elenco_tipologia * 10)] = sLine;
									}
								}
								if (trovato_colore>-1) {
									// The first line of a block (slot 0) is the part name matched
									// against nome_parent; the following lines are its colour
									// entries.
									if (sLine != "" && contanumeroverticale_colore + 1 + (numero_oggetti_che_hanno_proprieta_colore*20) < oggetto_lista_verticale_colori.Length) {
										contanumeroverticale_colore=contanumeroverticale_colore+1;
										oggetto_lista_verticale_colori [contanumeroverticale_colore+(numero_oggetti_che_hanno_proprieta_colore*20)] = sLine;
									}
								}
									}
							}
						}
					}

				}

				sr.Close();
				// Loading starts only after the whole list is parsed, because it needs the
				// selected product's feature slot 0.
				carica_oggetto_3d();
			}

		}
	}
	/// <summary>
	/// Sets indices 0-2999 of both arrays to string.Empty, enough for 10 feature slots for each of
	/// 300 products.
	/// </summary>
	void resetta_txt()
	{
		for (int i =0; i <= 2999; i++) {
			
			oggetto_lista_verticale_caratteristiche_str [i] =string.Empty;
			oggetto_lista_verticale_colori [i] =string.Empty;


		}
	}

}
