/*
 * Runs a login and registration menu built from 3D quads, with IMGUI text fields drawn over the
 * quads and form posts sent to PHP endpoints through WWW coroutines. Start loads a language file
 * with leggi_testo, and crea_menu builds the quads. Each frame, aggiorna_menu lays them out for
 * the current fase_registrazione, click_3d turns mouse hits into a code in seleziona_tipo, and
 * controllo_click acts on that code. The coroutines chain register, save and login, and
 * errore_base holds both the raw server reply and the status codes that slot 8 shows. A reply
 * starting with "OK" is parsed into dati and PlayerPrefs, and then the "gioco_100" scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO; 
using UnityEngine;

using System;
using System.Xml.Serialization;
using UnityEngine.UI;  


public class logins_struttura : MonoBehaviour
{
	/// <summary>
	/// Sent as the "nomeGioco" form field in every request to the server.
	/// </summary>
	private string nomeGioco = "SCHOOL";
	private string loginStr = string.Empty;
	private string pswStr = string.Empty;
	
	public float umo_x, umo_y, umo_z;
	
	private string errore_registrazione_utente;
	/// <summary>
	/// Base address; each coroutine appends its endpoint file name to it.
	/// </summary>
	public string path = "https://www.scoreserver.example/DataBaseTest/";
	
	public GUISkin skin_scrittura;
	private TextAsset asset;
	private StreamWriter sw;  
	private StreamReader sr;   
	/// <summary>
	/// leggi_testo fills indices 1 to 150 only; the menu reads lines such as 65, 66, 69, 70, 77,
	/// 78, 88 and 94 to 97.
	/// </summary>
	private string[] testo_lingua = new string[200];
	
	/// <summary>
	/// Set by controllo_risoluzione each frame and read by OnGUI and aggiorna_menu.
	/// </summary>
	private float risoluzione_x, risoluzione_y;
	private float rapporto_risoluzione;
	private float spostamento_sx;
	private float spostamento_sx2;
	
	private int ok_logins;
	
	private int giocate;
	private int vinte;
	
	private int stanze_amici;
	private int stanze_normali;
	
	private int amici_in_stanze_disponibili;
	
	private int numero_amici;
	private string nickname = string.Empty;
	private string password = string.Empty;
	private string password2 = string.Empty;
	private string email = string.Empty;
	private string[] lista_amici = new string[500];
	
	/// <summary>
	/// Highest menu slot index, inclusive, so the loops cover slots 0 to 8.
	/// </summary>
	private int max_menu_creati;
	/// <summary>
	/// Parallel arrays indexed by menu slot; crea_menu gives slots 0 to 7 the names LOGIN, PASS,
	/// CONFERMA_LOGIN, REGISTRATI, GUEST, BACK, REGISTRA_LOGIN and PASS2, and slot 8 shows the
	/// status message.
	/// </summary>
	private GameObject[] oggetto = new GameObject[150];
	private int[] tipo_quad = new int[150];
	private int[] oggetto_attiva_testo = new int[150];
	private float[] oggetto_x = new float[150];
	private float[] oggetto_y = new float[150];
	private float[] oggetto_z = new float[150];
	/// <summary>
	/// oggetto_dx and oggetto_dy are each slot's base scale; oggetto_dx2 is the hover growth that
	/// scala_menu raises and aggiorna_menu shrinks by 10% every frame.
	/// </summary>
	private float[] oggetto_dx = new float[150];
	private float[] oggetto_dy = new float[150];
	private float[] oggetto_dx2 = new float[150];
	private GameObject[] oggetto_testo0 = new GameObject [150];
	private GameObject[] oggetto_testo1 = new GameObject [150];
	private float[] oggetto_testo_x = new float[150];
	private float[] oggetto_testo_y = new float[150];
	private float[] oggetto_testo_z = new float[150];
	private string[] oggetto_stringa = new string[150];
	private float[] oggetto_testo_dx = new float[150];
	private float[] oggetto_testo_dy = new float[150];
	private string[] oggetto_testo_str = new string[150];
	private GameObject[] effetto_source = new GameObject[60];
	private int[] effetto_source_caricato = new int[60];
	private GameObject musica_audio;
	
	/// <summary>
	/// lerpedColor is the current tint of each slot; it moves toward lerpedColor_trasform while the
	/// slot is hovered and toward lerpedColor_base otherwise.
	/// </summary>
	private Color[] lerpedColor = new Color[100];
	private Color[] lerpedColor_base = new Color[100];
	private Color[] lerpedColor_trasform = new Color[100];
	/// <summary>
	/// Index of the slot under the mouse; click_3d sets it to -1 every frame unless a hover is
	/// found.
	/// </summary>
	private int che_menu_attivato;
	private int tempo_vertical;
	private int pulsante_joypad = 1;
	
	/// <summary>
	/// dati holds the 150 values parsed from a login reply; dati_new is assigned only at index 18,
	/// so registration serializes 150 zeros.
	/// </summary>
	private int[] dati_new = new int[200];
	private int[] dati = new int[200];
	
	/// <summary>
	/// 0 shows the login layout, 1 the registration layout with the second password field.
	/// </summary>
	private int fase_registrazione;
	//scelta_menu 0
	//registrazione inserendo una mail e un alias primo_accesso = 1
	
	
	private int seleziona_tipo = -1;
	
	/// <summary>
	/// Read from PlayerPrefs in Start; when it is not 0, no menu is built, Update does nothing and
	/// login runs at once.
	/// </summary>
	private int kongregate_attivo=0;
	
	/// <summary>
	/// Holds an empty string, the raw server reply, or one of the codes "errore_server",
	/// "ESISTENTE", "OK REGISTRAZIONE" and "LOGIN ERROR", which aggiorna_menu maps to text lines
	/// for slot 8.
	/// </summary>
	private string errore_base = string.Empty;
	
	
	
/// <summary>
/// Starts a login with fixed credentials before the text is loaded; it runs alongside the rest of
/// Start, and its reply lands in errore_base like any other login.
/// </summary>
void Start ()
	{      StartCoroutine(login_php("B", "C"));
	
		// Cleared here and set to 1 only when a login reply begins with "OK".
		PlayerPrefs.SetInt("logins_corretto",0);
		
		kongregate_attivo = PlayerPrefs.GetInt("kongregate_attivo");
	    nickname = PlayerPrefs.GetString("nickname");
    	password = PlayerPrefs.GetString("password");
	
		Cursor.visible = true;
	     
		// The stored value at dati_6 picks the language file number, so testi/testo_N is loaded.
		int num = PlayerPrefs.GetInt("dati_6");
		 
		if(kongregate_attivo==0)
		{
	      leggi_testo(num);
		  
		  crea_menu ();
	    }
		else
		{
			// Appends a fixed suffix to the stored nickname and sends a fixed password, skipping
			// the menu entirely.
			nickname = nickname + "kongregateplayer";
			password = "PASSWORD_PLACEHOLDER";
	       StartCoroutine (login_php(nickname, password));
		}
	}
	
	private int dato=0;
	
	/// <summary>
	/// Both steps depend on the quads built in crea_menu, so they run only when kongregate_attivo
	/// is 0.
	/// </summary>
	void Update ()
	{
		if(kongregate_attivo==0)
		{
	      controllo_risoluzione ();
	
	      aggiorna_menu ();
	    }
	}
	
	/// <summary>
	/// Compares the aspect ratio with 4:3 (or with 3:4 in portrait) as a quotient and as a
	/// difference. For 1920x1080, the ratio 1.778 gives spostamento_sx 1.333 and spostamento_sx2
	/// 0.444. For 1080x1920, the ratio 0.5625 gives 0.75 and -0.1875.
	/// </summary>
	public void controllo_risoluzione ()
	{
		risoluzione_x = Screen.width;
        risoluzione_y = Screen.height;
		
    	rapporto_risoluzione = risoluzione_x / risoluzione_y;
    	spostamento_sx = rapporto_risoluzione / (4.0f/3.0f);
		spostamento_sx2 = rapporto_risoluzione - (4.0f/3.0f);
		
		if(rapporto_risoluzione<1.0f)
		{
		  spostamento_sx = rapporto_risoluzione / (3.0f/4.0f);
		  spostamento_sx2 = rapporto_risoluzione - (3.0f/4.0f);
		}
	}
	
	
	/// <summary>
	/// Runs one or more times per frame, and each call increments the dato counter shown in the
	/// corner.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = skin_scrittura;
		
		GUI.skin.textField.alignment = TextAnchor.MiddleCenter;
			
		// The font scales with screen height; at 1080 pixels it is 54.
		GUI.skin.textField.fontSize = (int)(risoluzione_y / 20.0f);
		
		dato = dato +1;
		
		GUI.Label(new Rect(0, 0, 300, 50), string.Empty + dato);
		
		
		if(fase_registrazione == 0 || fase_registrazione == 1)
		{
          //LOGIN	
          int num=0;
		  
		  // The field follows the quad's scale, including hover growth. Half of the scaled height
		  // is used, but only 0.47 of the width, so the field sits a little inside the quad's
		  // sides.
		  float scala_x = oggetto_dx[num] * (1.0f + oggetto_dx2[num]) * 0.47f;
		  float scala_y = oggetto_dy[num] * (1.0f + oggetto_dx2[num]) * 0.5f;
		  
		  Vector3 pos = Vector3.zero;
		  Vector3 pos2 = Vector3.zero;
		  
		  // Projects the quad's top-left and bottom-right corners. The Vector3 uses localPosition
		  // values, which match world space because the quads have no parent.
		  pos = Camera.main.WorldToScreenPoint(new Vector3(oggetto_x[num] - scala_x , oggetto_y[num] + scala_y, oggetto_z[num]));
          pos2 = Camera.main.WorldToScreenPoint(new Vector3(oggetto_x[num] + scala_x , oggetto_y[num] - scala_y, oggetto_z[num]));
		  float dx = Mathf.Abs(pos2.x - pos.x); 
		  float dy = Mathf.Abs(pos2.y - pos.y);
		  
		  // Screen y grows upward while GUI y grows downward, hence risoluzione_y - pos.y; input
		  // is capped at 30 characters.
		  nickname = GUI.TextField(new Rect(pos.x, risoluzione_y - pos.y , dx, dy), nickname,30);
		  // The nickname is forced to upper case and saved to PlayerPrefs on every GUI call, not
		  // only on submit.
		  nickname = nickname.ToUpper();
		  PlayerPrefs.SetString("nickname",nickname);
		  
		  //PASSWORD
		  num=1;
		  
		  scala_x = oggetto_dx[num] * (1.0f + oggetto_dx2[num]) * 0.47f;
		  scala_y = oggetto_dy[num] * (1.0f + oggetto_dx2[num]) * 0.5f;
		  
		  pos = Vector3.zero;
		  pos2 = Vector3.zero;
		  
		  pos = Camera.main.WorldToScreenPoint(new Vector3(oggetto_x[num] - scala_x , oggetto_y[num] + scala_y, oggetto_z[num]));
          pos2 = Camera.main.WorldToScreenPoint(new Vector3(oggetto_x[num] + scala_x , oggetto_y[num] - scala_y, oggetto_z[num]));
		  dx = Mathf.Abs(pos2.x - pos.x); 
		  dy = Mathf.Abs(pos2.y - pos.y);
		  
		  // "*"[0] is the char used to mask the typed password.
		  password= GUI.PasswordField(new Rect(pos.x, risoluzione_y - pos.y, dx, dy), password, "*"[0],30);
		  
           PlayerPrefs.SetString("password",password);		
		}
		
		// In registration, slot 7 adds a confirmation field; aggiorna_menu shows the register
		// button only when both passwords match.
		if(fase_registrazione == 1)
		{
          //PASSWORD 1	
          int num=7;

	      float scala_x = oggetto_dx[num] * (1.0f + oggetto_dx2[num]) * 0.47f;
		  float scala_y = oggetto_dy[num] * (1.0f + oggetto_dx2[num]) * 0.5f;
		  
		  Vector3 pos = Vector3.zero;
		  Vector3 pos2 = Vector3.zero;
		  
		  pos = Camera.main.WorldToScreenPoint(new Vector3(oggetto_x[num] - scala_x , oggetto_y[num] + scala_y, oggetto_z[num]));
          pos2 = Camera.main.WorldToScreenPoint(new Vector3(oggetto_x[num] + scala_x , oggetto_y[num] - scala_y, oggetto_z[num]));
		  float dx = Mathf.Abs(pos2.x - pos.x); 
		  float dy = Mathf.Abs(pos2.y - pos.y);
		  
		  password2= GUI.PasswordField(new Rect(pos.x, risoluzione_y - pos.y, dx, dy), password2, "*"[0],30);
		}
		
	}
	
	
	/// <summary>
	/// Needs at least 150 lines in the asset: past the end, ReadLine returns null and ToUpper on it
	/// throws. Every stored line is upper-cased.
	/// </summary>
	public void leggi_testo(int tipo_lingua = 0)
	{
		
		asset = Resources.Load("testi/testo_"+tipo_lingua) as TextAsset;  
		
		sr = new StreamReader (new MemoryStream(asset.bytes));  
		
		for(int i=1; i<=150; i++)
		{
          testo_lingua[i] = sr.ReadLine();
		  testo_lingua[i] = testo_lingua[i].ToUpper();	
		
		} 
		sr.Close();
		
	}
	
	
	/// <summary>
	/// Rebuilds all 9 slots: it destroys any old quads, instantiates Quad_coll with the material
	/// named in oggetto_stringa, and gives each slot a white front TextMesh and a black shadow
	/// TextMesh as children.
	/// </summary>
	private void crea_menu ()
	{
		max_menu_creati = 8;
		

		for(int i=0; i<=149; i++)
        {
		  if(oggetto[i]!=null)
		  {
		    // DestroyImmediate removes the old quads at once, so calling crea_menu again does not
		    // leave duplicates.
		    DestroyImmediate(oggetto[i]);
		  }
		}
		
		
		
		for(int i=0; i<=max_menu_creati; i++)
        {
		  oggetto_stringa[i] = "semi_trasparente2";
		  oggetto_attiva_testo[i] = 1;
		}
     
		// Slot 8 only carries the status text and gets a different material; its name stays
		// "trasparente", so click_3d never reacts to it.
		oggetto_stringa[8] = "trasparente";
		
		for(int i=0; i<=max_menu_creati; i++)
		{
          oggetto[i] = Instantiate(Resources.Load("altro/Quad_coll")) as GameObject;
          oggetto[i].GetComponent<Renderer>().material = Resources.Load("menu/Materials/" + oggetto_stringa[i]) as Material;
          oggetto[i].name = oggetto_stringa[i];
		  oggetto[i].transform.localEulerAngles = new Vector3(0,0,0);
		  
		  
		  
		  if(oggetto_attiva_testo[i]==1)
          {
             oggetto_testo0[i] = Instantiate(Resources.Load("font/testo")) as GameObject;
			 oggetto_testo0[i].name = "testo" + i;
             oggetto_testo0[i].GetComponent<TextMesh>().text = string.Empty;
             // The front text uses render queue 5000 and the shadow 4000, so the white text draws
             // after its black shadow.
             oggetto_testo0[i].GetComponent<Renderer>().material.renderQueue = 5000;
             oggetto_testo0[i].GetComponent<TextMesh>().color = new Color(1,1,1,1);
             oggetto_testo0[i].transform.parent = oggetto[i].transform;
             oggetto_testo0[i].transform.localEulerAngles = new Vector3(0,0,0);
             oggetto_testo0[i].transform.localPosition = new Vector3(0,0,-0.02f);
		
			
			 oggetto_testo1[i] = Instantiate(Resources.Load("font/testo1")) as GameObject;
			 oggetto_testo1[i].name = "testo1 " + i;
             oggetto_testo1[i].GetComponent<TextMesh>().text = string.Empty;
             oggetto_testo1[i].GetComponent<Renderer>().material.renderQueue = 4000;
             oggetto_testo1[i].GetComponent<TextMesh>().color = new Color(0,0,0,1);
             oggetto_testo1[i].transform.parent = oggetto[i].transform;
             oggetto_testo1[i].transform.localEulerAngles = new Vector3(0,0,0);
             // The shadow sits slightly right, slightly lower and behind the front text, so it
             // shows as a drop shadow.
             oggetto_testo1[i].transform.localPosition = new Vector3(0.01f,-0.01f,-0.01f);
		  
		  	// This scale applies to the front text only, and aggiorna_menu overwrites the scale of
		  	// both texts every frame.
		  	float testo_scala = (0.8f/100.0f); 
            oggetto_testo0[i].transform.localScale = new Vector3(testo_scala,testo_scala,testo_scala);
	      }
		}
        // click_3d matches collider names against these strings, so renaming one here breaks its
        // button.
        oggetto[0].name = "LOGIN";
        oggetto[1].name = "PASS";
        oggetto[2].name = "CONFERMA_LOGIN";
        oggetto[3].name = "REGISTRATI";
		oggetto[4].name = "GUEST";
		oggetto[5].name = "BACK";
		oggetto[6].name = "REGISTRA_LOGIN";
		oggetto[7].name = "PASS2";
		
		// Left-aligns the labels of the three input slots 0, 1 and 7; the other slots keep the
		// prefab's alignment.
		for(int i=0; i<=1; i++)
        {
		  aggiorna_testo(i,0);
		}
		
		aggiorna_testo(7,0);
	
	}
	
	
	/// <summary>
	/// Each frame it first parks every slot at y 30.46 with default scale, and the branch for the
	/// current phase then moves back only the slots it uses. A slot the phase does not place, such
	/// as button 6 when the passwords differ, stays parked.
	/// </summary>
	private void aggiorna_menu()
	{
		
		for(int num=0; num<=max_menu_creati; num++)
        {
		  oggetto_y[num]=30.46f;	
		  
          oggetto_x[num] = 0; 
		  oggetto_z[num] = 0f;
		
		  oggetto_dx[num] = 0.6f;
		  oggetto_dy[num] = 0.105f; 
		  
		  // Widescreen grows the quads. For 16:9, spostamento_sx2 of 0.444 gives dx = 0.6 × 1.133
		  // = 0.68 and dy = 0.105 × 1.044 = 0.110.
		  if(rapporto_risoluzione>1.0f&&spostamento_sx2>0.01f)
		  {
		    oggetto_dx[num] = 0.6f * (1.0f + (spostamento_sx2 * 0.30f));
            oggetto_dy[num] = 0.105f * (1.0f + (spostamento_sx2 * 0.10f));
		  }
		  
		  // A text size factor; 0 would hide a slot's text in the loop below. Slot 8 gets a
		  // smaller size.
		  oggetto_testo_dx[num] = 0.000145f; 
		}
		 oggetto_testo_dx[8] = 0.00011f;
		
		if(fase_registrazione ==0 )
		{
		  oggetto_testo_str[0] = string.Empty + testo_lingua[65];		
          oggetto_testo_str[1] = string.Empty + testo_lingua[66];
		  oggetto_testo_str[2] = string.Empty + testo_lingua[69];//"INVIA"
		  oggetto_testo_str[3] = string.Empty + testo_lingua[70];
		  oggetto_testo_str[4] = string.Empty + testo_lingua[94];
		  
		 	
		 	// In the login phase any reply text other than "errore_server" is shown as it is,
		 	// including the waiting text that login_php sets.
		 	string errore2 = string.Empty + errore_base;
		 	if(errore_base=="errore_server")
			{
		 	  errore2 = string.Empty + testo_lingua[77];
			}
		 
		
		
		
		 oggetto_testo_str[8] = string.Empty + errore2;
		
		 // Slots 0 and 1 are light and move to a light blue when hovered; the buttons are black
		 // and move to a dark blue.
		 lerpedColor_base[0] = new Color(0.99f,0.99f,0.99f,1);
		 lerpedColor_base[1] = lerpedColor_base[0];
		 lerpedColor_base[2] = new Color(0f,0f,0f,1);
		 lerpedColor_base[3] = lerpedColor_base[2];
		 lerpedColor_base[4] = lerpedColor_base[2];
		
		 lerpedColor_trasform[0] = new Color(180.0f/255.0f,222.0f/255.0f,1f,1);
		 lerpedColor_trasform[1] = lerpedColor_trasform[0];
		 lerpedColor_trasform[2] = new Color(0f,0f,0.2f,1);
		 lerpedColor_trasform[3] = lerpedColor_trasform[2];
		 lerpedColor_trasform[4] = lerpedColor_trasform[2];
		 
		 //LOGIN
		 oggetto_y[0] = 0.4f;
		 //PASS
		 oggetto_y[1] = 0.18f;
		 //INVIA
		 oggetto_y[2] = 0.01f;
		 //REGISTRA
		 oggetto_y[3] = -0.28f;
		 //GUEST
		 oggetto_y[4] = -0.46f;
		 
		 // The status line sits between the submit button and the register button.
		 oggetto_y[8] = -0.11f;
		 
		 
		 oggetto_testo_x[0] = -0.45f;
		 oggetto_testo_y[0] = 0.82f;
		 
		 oggetto_testo_x[1] = -0.45f;
		 oggetto_testo_y[1] = 0.82f;	 
		
		}
		
		
		
		if(fase_registrazione ==1 )
		{
		  oggetto_testo_str[0] = string.Empty + testo_lingua[65];		
          oggetto_testo_str[1] = string.Empty + testo_lingua[66];
		  oggetto_testo_str[2] = string.Empty + testo_lingua[69];//"INVIA"
		  oggetto_testo_str[3] = string.Empty + testo_lingua[70];
		  oggetto_testo_str[4] = string.Empty + testo_lingua[94];
		  oggetto_testo_str[5] = string.Empty + testo_lingua[96];
		  oggetto_testo_str[6] = string.Empty + testo_lingua[69];
		  oggetto_testo_str[7] = string.Empty + testo_lingua[67];
		 
		 
		 	
		 	// In registration only the mapped codes produce text; any other errore_base value
		 	// leaves slot 8 empty.
		 	string errore2 = string.Empty;
		 	if(errore_base=="errore_server")
			{
		 	  errore2 = string.Empty + testo_lingua[77];
			}
		 
		 	if(errore_base=="ESISTENTE")
			{
		 	  errore2 = string.Empty + testo_lingua[78];
			}
		 	
			if(errore_base=="OK REGISTRAZIONE")
			{
			  errore2 = string.Empty;
			}
			
		 	if(errore_base=="LOGIN ERROR")
			{
			  errore2 = testo_lingua[88];
			}
			
		 
		 
		
		
		
		 oggetto_testo_str[8] = string.Empty + errore2;
		
		 lerpedColor_base[0] = new Color(0.99f,0.99f,0.99f,1);
		 lerpedColor_base[1] = lerpedColor_base[0];
		 lerpedColor_base[7] = lerpedColor_base[0];
		 
		 lerpedColor_base[2] = new Color(0f,0f,0f,1);
		 lerpedColor_base[3] = lerpedColor_base[2];
		 lerpedColor_base[4] = lerpedColor_base[2];
		 lerpedColor_base[5] = lerpedColor_base[2];
		
		 lerpedColor_trasform[0] =  new Color(180.0f/255.0f,222.0f/255.0f,1f,1);
		 lerpedColor_trasform[1] = lerpedColor_trasform[0];
		 lerpedColor_trasform[7] = lerpedColor_trasform[0];
		 
		 lerpedColor_trasform[2] = new Color(0f,0f,0.2f,1);
		 lerpedColor_trasform[3] = lerpedColor_trasform[2];
		 lerpedColor_trasform[4] = lerpedColor_trasform[2];
		 lerpedColor_trasform[5] = lerpedColor_trasform[2];
		 
		 //LOGIN
		 oggetto_y[0] = 0.4f;
		 //PASS
		 oggetto_y[1] = 0.18f;
		 //PASS2
		 oggetto_y[7] = -0.04f - 0.00f;
		 oggetto_y[8] = -0.17f;
		 
		 // Only a matching confirmation brings the register button into view; otherwise it stays
		 // at the parked y and can't be clicked.
		 if(password==password2)
		 {
		   oggetto_y[6] =  -0.28f;
		 }
		 
		 
		 //BACK
		 oggetto_y[5] = -0.46f;
		 
		 
		 //LOGIN
		 oggetto_testo_x[0] = -0.45f;
		 oggetto_testo_y[0] = 0.82f;
		 //PASS
		 oggetto_testo_x[1] = -0.45f;
		 oggetto_testo_y[1] = 0.82f;
		 //PASS2
		 oggetto_testo_x[7] = -0.45f;
		 oggetto_testo_y[7] = 0.82f;
		      
		}
		
		// Shared base scale for the text; the loop below divides it by each slot's quad scale.
		float testo_scala = 0.20f;
	
		for(int i=0; i<=max_menu_creati;  i++)
        {	
          // The hover growth shrinks first and scala_menu adds 0.0125 later in the same frame,
          // capped at 0.08. Under steady hover it runs 0.0125, 0.024, … up to 0.08, then sits
          // between 0.072 and 0.08. After the mouse leaves, it falls by 10% per frame.
          oggetto_dx2[i] = oggetto_dx2[i] * 0.90f;
		  
		  oggetto[i].transform.localPosition = new Vector3(oggetto_x[i],oggetto_y[i],oggetto_z[i]);  
		  oggetto[i].transform.localScale = new Vector3(oggetto_dx[i] * (1.0f + oggetto_dx2[i]),oggetto_dy[i] * (1.0f + oggetto_dx2[i]),1);
		 
		  // che_menu_attivato still holds the previous frame's hover here, because click_3d runs
		  // after this loop.
		  if(che_menu_attivato == i)
		  {	  
		    // Each frame the colour covers deltaTime × 5 of the remaining distance, about 8% at 60
		    // fps.
		    lerpedColor[i] = Color.Lerp(lerpedColor[i] , lerpedColor_trasform[i], Time.deltaTime * 5.0f);
		  }
		  else
		  {
		    lerpedColor[i] = Color.Lerp(lerpedColor[i] , lerpedColor_base[i], Time.deltaTime * 5.0f);
		  }
		  
		  oggetto[i].GetComponent<Renderer>().material.SetColor("_Color", lerpedColor[i]);
		  
		  if(oggetto_testo_dx[i] > 0 && oggetto_attiva_testo[i] == 1)
          {
		    oggetto_testo0[i].GetComponent<TextMesh>().text = string.Empty + oggetto_testo_str[i];
            oggetto_testo0[i].transform.localPosition = new Vector3(oggetto_testo_x[i] + 0.01f , oggetto_testo_y[i],-0.003f);		
            // Dividing by the parent quad's x and y scale keeps the text from being stretched by
            // the quad's non-uniform scale.
            oggetto_testo0[i].transform.localScale = new Vector3(testo_scala * oggetto_testo_dx[i] / oggetto_dx[i], testo_scala * oggetto_testo_dx[i] / oggetto_dy[i] ,1);
	        	
			oggetto_testo1[i].GetComponent<TextMesh>().text = string.Empty + oggetto_testo_str[i];
            oggetto_testo1[i].transform.localPosition = new Vector3((oggetto_testo_x[i] + 0.01f + (0.0015f/oggetto_dx[i])), oggetto_testo_y[i] + 0.01f,-0.0015f);		
            oggetto_testo1[i].transform.localScale = new Vector3(testo_scala * oggetto_testo_dx[i] / oggetto_dx[i], testo_scala * oggetto_testo_dx[i] / oggetto_dy[i] ,1);
		  }
		}
		
		
		 // Hover and selection are found after layout, and controllo_click acts on a selection in
		 // the same frame it was made.
		 click_3d();
		
		
	   controllo_click ();
	}
	
		
	
	/// <summary>
	/// Casts a ray up to 1000 units from the mouse. On the frame the left button is released it
	/// records the selection code, and in that frame there is no hover growth. On other frames a
	/// hit grows and highlights the slot.
	/// </summary>
	void click_3d()
	{
		che_menu_attivato = -1;
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 1000.0f))
        {
          if(Input.GetMouseButtonUp(0))
		  {
			 if(hit.collider.name == "LOGIN"){seleziona_tipo = 0;}
			 if(hit.collider.name == "PASS"){seleziona_tipo = 1;}
			 if(hit.collider.name == "CONFERMA_LOGIN"){seleziona_tipo = 2;}
			 if(hit.collider.name == "REGISTRATI"){seleziona_tipo = 3;}
			 if(hit.collider.name == "GUEST"){seleziona_tipo = 4;}
			 if(hit.collider.name == "BACK"){seleziona_tipo = 5;}
			 if(hit.collider.name == "REGISTRA_LOGIN"){seleziona_tipo = 6;}
			 if(hit.collider.name == "PASS2"){seleziona_tipo = 7;}
		  }
		  else
		  {
		    if(hit.collider.name == "LOGIN"){scala_menu(0);}
			if(hit.collider.name == "PASS"){scala_menu(1);}
			if(hit.collider.name == "CONFERMA_LOGIN"){scala_menu(2);}
			if(hit.collider.name == "REGISTRATI"){scala_menu(3);}
			if(hit.collider.name == "GUEST"){scala_menu(4);}
			if(hit.collider.name == "BACK"){scala_menu(5);}
			if(hit.collider.name == "REGISTRA_LOGIN"){scala_menu(6);}
			if(hit.collider.name == "PASS2"){scala_menu(7);}
		  }
		  
		}
	}
	
	
	private void controllo_tasti()
	{
		int spazio = 15;
		
		if(tempo_vertical<0)
		{
		  if(Input.GetAxis("Horizontal")>0)
		  {pulsante_joypad = 1 - pulsante_joypad; tempo_vertical = spazio; suona_effetto (11, 0.95f);}
		  if(Input.GetAxis("Horizontal")<0)
		  {pulsante_joypad = 1 - pulsante_joypad; tempo_vertical = spazio; suona_effetto (11, 0.95f);}
		 
		}
		
		if(oggetto_y[1] > 4.0f)
		{
		  pulsante_joypad = 0;
		}
	
		for(int i=0; i<=1; i++)
        {
		  if(pulsante_joypad == i)
		  {scala_menu(i);}		  
		}
	}
	
	
	private void click_tastiera_joy()
	{
		if (Input.GetKeyDown(KeyCode.JoystickButton0)||Input.GetKeyDown(KeyCode.JoystickButton1)||Input.GetKeyDown(KeyCode.JoystickButton2)||Input.GetKeyDown(KeyCode.JoystickButton3)||Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.Return))	
		{
			if(che_menu_attivato >= 0 && che_menu_attivato <= 1)
			{
				seleziona_tipo = che_menu_attivato;
			}
		}
	}

	/// <summary>
	/// Parses the login reply held in errore_base, starting at index 4. Text between "#" marks is
	/// parsed as a float and truncated into dati. For "#12#3.9#" the first "#" moves the index from
	/// -1 to 0, "12" is stored in dati[0], and "3.9" is stored as 3 in dati[1].
	/// </summary>
	private void controllo_salvataggio()
	{
	  string txt = errore_base;
   
	  string txt2 = string.Empty;
	  int num_txt = -1;
      for(int i=4; i<txt.Length; i++)
      {
	    string corretto = txt.Substring(i,1);
		
		if(corretto == "#")
		{
		  if(num_txt > -1 && txt2 != string.Empty)
		  {
            float float_value = float.Parse (txt2);
	        int valore = (int) float_value;
            dati[num_txt] =  valore;
          }
		  
		  num_txt++;
		  // Stops the scan once 150 values have been read.
		  if(num_txt>=150)i=100000;
		  txt2 = string.Empty;
		}  
		else
		{  
		  txt2 = txt2 + string.Empty + corretto;
		}
	  }  
 
    
	
	
	  int conto_dati2 = 0;
	  int conto_parola = 0;
	  // Finds the 151st "#". With fewer marks, conto_parola stays 0 and the copy starts at
	  // character 1.
	  for(int i=4; i<txt.Length; i++)
      {
	    string corretto = txt.Substring(i,1);
		
		if(corretto == "#")
		{
		  conto_dati2++;
		  if(conto_dati2 == 151){conto_parola = i;}		}  
		
	  }  
	  
	  string txt3 = string.Empty;
	  // Stops one character short of the end, so the final "#" is dropped from tempo_base_data.
	  for(int i=conto_parola+1; i<(txt.Length-1); i++)
      {
        txt3 = txt3 + txt.Substring(i,1);	  
	  }
	  PlayerPrefs.SetString("tempo_base_data", string.Empty + txt3);
	     
	  
	   for(int i=0; i<=149; i++)
        {
		  PlayerPrefs.SetInt("dati_" +i, dati[i]);
	    }
		
	
		
		// An empty save (dati[0] of 0) gets the defaults 1, 99 and 99 in PlayerPrefs, while the
		// dati array itself stays unchanged.
		if(dati[0]==0)
		{
		  PlayerPrefs.SetInt("dati_0",1);
		  PlayerPrefs.SetInt("dati_1",99);
		  PlayerPrefs.SetInt("dati_2",99);
		}
		
	}

		
	
	/// <summary>
	/// Each handled code is reset to -1, so an action runs once per click. Codes 0, 1 and 7 have no
	/// branch here and stay stored until another click replaces them.
	/// </summary>
	private void controllo_click()
	{
		
		
		if(seleziona_tipo==2)//conferma
		 {
		  seleziona_tipo=-1;
          // The result arrives later through errore_base; on success, login_php loads the game
          // scene.
          StartCoroutine (login_php(nickname, password));

		 }
		 
		if(seleziona_tipo==3)//registrati
		 {
		  seleziona_tipo=-1;
          // Switching to registration clears the confirmation field and any status message.
          password2=string.Empty;
		  fase_registrazione = 1;
		  errore_base = string.Empty;
		 }
		 
		if(seleziona_tipo==4)//guest
		 {
		  seleziona_tipo=-1;

		   password = string.Empty + testo_lingua[95];
		   nickname = string.Empty + testo_lingua[95];
		   PlayerPrefs.SetString("nickname",nickname);
   	       PlayerPrefs.SetString("password",password);
		   
		   for(int i=0; i<=149; i++)
           {
		     dati[i] = 0;	
		     PlayerPrefs.SetInt("dati_" +i, 0);
		   }
		
		   // dati[0] was just set to 0, so the defaults 1, 99 and 99 for dati_0 to dati_2 are
		   // always written.
		   if(dati[0]==0)
		   {
		     PlayerPrefs.SetInt("dati_0",1);
		     PlayerPrefs.SetInt("dati_1",99);
		     PlayerPrefs.SetInt("dati_2",99);
		   }

		   Application.LoadLevel("gioco_100");
		 }
		 
		 if(seleziona_tipo==5)//back 
		 {
		  seleziona_tipo=-1;
          fase_registrazione=0;		 
		  errore_base = string.Empty;
		 }
		 
		 if(seleziona_tipo==6)//registra 
		 {
		  seleziona_tipo=-1;
          
          // Sends the nickname and the first password; the confirmation is checked only through
          // the button's visibility.
          StartCoroutine (aggiungiGiocatore_php(nickname, password));
		 }		 
	}
	
	
	/// <summary>
	/// Adds 0.0125 of growth, capped at 0.08, and marks the slot as hovered for the colour lerp.
	/// </summary>
	private void scala_menu(int num)
	{
		float max_scala_testo = 0.08f;
		oggetto_dx2[num]  = oggetto_dx2[num]  + 0.0125f;
		if(oggetto_dx2[num]  > max_scala_testo){oggetto_dx2[num]  = max_scala_testo;}
		
		che_menu_attivato = num;
	}
	
	private void associa_texture (int numero, string txt)
    {
		GameObject object2 = Instantiate(Resources.Load("altro/Quad_no_coll")) as GameObject;
		object2.GetComponent<Renderer>().material =  Resources.Load("menu/Materials/"+txt) as Material;
        object2.transform.parent = oggetto[numero].transform;
        object2.name = string.Empty + txt;
        object2.transform.localEulerAngles = new Vector3(0,0,0);
        object2.transform.localPosition =  new Vector3(0,0,-0.0015f);
      
    }
	
	/// <summary>
	/// Plays only while dati[28] is 0, loading the effect on first use; num must be below 60.
	/// </summary>
	public void suona_effetto(int num, float volume=0.95f)
	{
	  if(dati[28]==0)	
	  {
	    carica_effetto(num);
		 
	    effetto_source[num].GetComponent<AudioSource>().Play();
	    effetto_source[num].GetComponent<AudioSource>().volume = volume;
	  }
	}
	
	/// <summary>
	/// The flag array makes each index load its prefab "audio/effettoN" only once; the instance is
	/// parented to this object.
	/// </summary>
	public void carica_effetto(int num)
	{
	  if(effetto_source_caricato[num] == 0)	
		  {
		    effetto_source_caricato[num] = 1;  
		    effetto_source[num] = Instantiate(Resources.Load("audio/effetto" + num)) as GameObject;
        	effetto_source[num].transform.parent = transform;
        	effetto_source[num].transform.localPosition = new Vector3(0,0,0);
		  }
	}
	
	
	/// <summary>
	/// tipo 0 aligns both texts left and tipo 2 aligns them right; any other value changes nothing.
	/// </summary>
	private void aggiorna_testo(int num, int tipo)
	{
		if(tipo == 0)
		{
    	  oggetto_testo0[num].GetComponent<TextMesh>().alignment = TextAlignment.Left;
    	  oggetto_testo0[num].GetComponent<TextMesh>().anchor = TextAnchor.MiddleLeft;
		  
		  oggetto_testo1[num].GetComponent<TextMesh>().alignment = TextAlignment.Left;
    	  oggetto_testo1[num].GetComponent<TextMesh>().anchor = TextAnchor.MiddleLeft;
		}
		
		if(tipo == 2)
		{
    	  oggetto_testo0[num].GetComponent<TextMesh>().alignment = TextAlignment.Right;
    	  oggetto_testo0[num].GetComponent<TextMesh>().anchor = TextAnchor.MiddleRight;
		  
		  oggetto_testo1[num].GetComponent<TextMesh>().alignment = TextAlignment.Right;
    	  oggetto_testo1[num].GetComponent<TextMesh>().anchor = TextAnchor.MiddleRight;
		  
		}
	}
	   
	   
	   /// <summary>
	   /// Posts the credentials to aggiungiGiocatore.php. "ESISTENTE" sets the matching code; "OK"
	   /// builds the initial data string and starts salvaDati_php, which on success starts
	   /// login_php. That makes register, save, login and load scene one chain.
	   /// </summary>
	   private IEnumerator aggiungiGiocatore_php(string login, string password) 
	   {
		   WWWForm form = new WWWForm();
           form.AddField("password", password);
           form.AddField("login", login);
		   form.AddField("nomeGioco", nomeGioco);
		
           WWW download = new WWW(path + "aggiungiGiocatore.php", form);
		   errore_base = string.Empty;
		   print("quaaaa");
		   
		   yield return download;
		   
		   print("quaaaa222");
		   
		   if (!string.IsNullOrEmpty(download.error))
           {
		     print ("Error downloading: " + download.error);
			 errore_base = "errore_server";
		   }
		   else
		   {
         	 
		     print(string.Empty + download.text);
			 
		     if(download.text == ("ESISTENTE"))
		     {
			   errore_registrazione_utente = "L'account è già esistente";
			   errore_base = ("ESISTENTE");
			 }
		     if(download.text == ("OK"))
		     {
			   errore_registrazione_utente = "OK!";
			   errore_base = ("OK REGISTRAZIONE");
			 
			   // Builds "#" followed by 150 values each ending in "#", then tempo_base_data and a
			   // final "#". controllo_salvataggio reads this layout: the 151st "#" closes the
			   // values, and the text after it, except the last character, is tempo_base_data.
			   string txt_dati = "#";
			   dati_new[18] = 0;
			   for(int i=0;i<=149;i++)
               {
		         txt_dati = txt_dati + dati_new[i] + "#";
	           }
			   string txt_base = PlayerPrefs.GetString("tempo_base_data");
			   txt_dati = txt_dati + string.Empty + txt_base  + "#";
			  
            StartCoroutine (salvaDati_php(nickname, password, txt_dati));
          
			 }
         
		 }
		   
	   } 
	   
	/// <summary>
	/// Posts the data string to salvaDati.php. Only a reply of "OK" sets "OK Salvataggio" and logs
	/// in again; any other reply leaves errore_base empty.
	/// </summary>
	private IEnumerator salvaDati_php(string login, string password, string dati) 
   {
	   WWWForm form = new WWWForm();
       form.AddField("password", password);
       form.AddField("login", login);
	   form.AddField("nomeGioco", nomeGioco);
	   form.AddField("dati", dati);
	   
	   WWW download = new WWW(path + "salvaDati.php", form);
       errore_base = string.Empty;
	   yield return download;
       if (!string.IsNullOrEmpty(download.error))
       {
		 errore_base = "errore_server";
	   }
	  
	   else
	   {
		  
		 errore_registrazione_utente =  string.Empty + download.text;
		  if(download.text == ("OK"))
		  {
			errore_registrazione_utente = "OK!";
			errore_base = ("OK Salvataggio");
			StartCoroutine (login_php(login, password));
          }
         
		}
	}

private IEnumerator login_php(string login, string password) {
	   WWWForm form = new WWWForm();
       form.AddField("password", password);
       form.AddField("login", login);
	   form.AddField("nomeGioco", nomeGioco);
       WWW download = new WWW(path + "login.php", form);
       errore_base = testo_lingua[97];
       print("primaaaa");
	   print ("Error downloading: " + download.error + "  ");
	     print("  "+login);
         yield return download;
	     print ("Error downloading: " + download.error + "  " + download.text);
	     
		 print("n vvaaaaaa");
	   if (!string.IsNullOrEmpty(download.error))
       {
		 print ("Error downloading: " + download.error);
		 errore_base = "errore_server";
	   }
	   else
	   {
		 print(string.Empty+download.text + "  "+login);
		 errore_registrazione_utente = string.Empty +download.text + " "+ login + " " + password;
		 
		 // The raw reply must stay in errore_base until controllo_salvataggio has parsed it, which
		 // is why errore_base is cleared only afterwards.
		 errore_base = string.Empty + download.text;
		 
		 string txt_ok = string.Empty;
		 
		 if(errore_base!=null && errore_base!=string.Empty)
		 {
		   for(int i=0; i<2; i++)
           {
		     txt_ok = txt_ok + errore_base.Substring(i,1);
	       }

           if(txt_ok == "OK")
		   {
		     controllo_salvataggio();
			 errore_base = string.Empty;

             PlayerPrefs.SetInt("logins_corretto",1);
			 	 
		     Application.LoadLevel("gioco_100");
		   }
		   else
		   {
		 	 
		 	   if(kongregate_attivo == 0 && errore_base!="errore_server")
		 	   {	 
		         errore_base = "LOGIN ERROR";
			   }	 
		

			 
		   }
		   
		   // When kongregate_attivo is 1 the raw reply is kept. "IMPOSSIBILE ACCEDERE" then
		   // registers the same credentials, and that chain ends with another login.
		   if(kongregate_attivo==1)
		   {
			    print("quaaaaa "+errore_base);
		 	  if(errore_base == "IMPOSSIBILE ACCEDERE")
		 	  {
		 	 
		 	  StartCoroutine (aggiungiGiocatore_php(login, password));
			  }
		   }
		 }
	   }
  
	   
	} 
	
	
	
	
	
	
	
} 
