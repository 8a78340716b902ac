/*
 * Shows a downloaded image on the Quad object as a fading splash, then loads the scene "inizio".
 * Start finds the Quad, starts the carica_image coroutine and spawns a 3D text object. The
 * coroutine puts the downloaded texture, or a no-connection texture, on the Quad, records its size
 * and sets partenza to 1. Update then scales and fades the Quad and shows an error line while
 * errore is 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class azienda : MonoBehaviour
{
	private GameObject ogg;
	private float tempo_fade = 0.0f;
	private int partenza=0;
	private float oggetto_lista_verticale_grafica_dx=0.0f;
	private float oggetto_lista_verticale_grafica_dy=0.0f;
	private GameObject testo_3d;
	private int errore=0;

    public string path = "https://www.logo-server.example/produttore_associato/logo_azienda.jpg";

	void Awake()
	{
		UnityEngine.XR.XRSettings.enabled = false;
	}	
    // Use this for initialization
    void Start ()
	{
		ogg = GameObject.Find("Quad");
	    StartCoroutine(carica_image(path));
        testo_3d = Instantiate(Resources.Load("font/testo_3d")) as GameObject;
    }
	
	// Update is called once per frame
	void Update ()
	{
		// XR is turned off in Awake and again on every frame.
		UnityEngine.XR.XRSettings.enabled = false;
		Camera.main.fieldOfView = 60;
		
		transform.position = new Vector3(0.0f,0.0f,-10.0f);
		// Nothing animates until the coroutine sets partenza after the download ends.
		if(partenza==1)
		{
			tempo_fade += Time.deltaTime*0.75f;
		   	// tempo_fade grows by 0.75 per second, so alpha rises to 1, falls back, and turns
		   	// negative after about 4.19 seconds, when tempo_fade passes pi.
		   	float alpha = Mathf.Sin(tempo_fade);		
			
			float dx=oggetto_lista_verticale_grafica_dx;
			float dy=oggetto_lista_verticale_grafica_dy;
			
			float sc_dx=14.4f*1.43333333333333f; 
			float sc_dy=8.1f*1.43333333333333f; 
			if(dy>0)
			{
				float limite=dx/dy;
				// The wider side gets the fixed maximum. Example: 1024x512 gives limite 2, so
				// sc_dx is about 20.64 and sc_dy about 10.32.
				if(limite>1)
				{
					sc_dx=14.4f*1.43333333333333f;
					sc_dy=sc_dx/limite;
				}
				else 
				{
					sc_dy=8.1f*1.43333333333333f;
					sc_dx=sc_dy*limite;
				}
			}

		   	ogg.transform.localScale = new Vector3(sc_dx, sc_dy, 0.1f);			
			ogg.GetComponent<Renderer>().material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f, alpha));

			string testo3="";
			if(errore==1)testo3="Errore di connessione\ncollegarsi a una Rete";
			testo_3d.GetComponent<TextMesh>().text=testo3;
			
			float e=1.0f-alpha;
			testo_3d.GetComponent<TextMesh>().color=new Color(e,e,e,1.0f);
            testo_3d.transform.position=new Vector3(0, -3, -1);
			testo_3d.transform.localEulerAngles=new Vector3(0, 0, 0);
			
			float dim=0.001f;
			testo_3d.transform.localScale=new Vector3(dim,dim,dim);
						
			
			// This branch runs once, on the first frame after the sine wave goes below zero.
			if (alpha < 0.0f) 
			{
				alpha = 0.0f;
				DestroyImmediate(ogg);	
			    SceneManager.LoadScene("inizio");		    
			}			
		}
	}	
	
IEnumerator carica_image(string path2)
{
      errore=0;
      WWW www=new WWW(path2);
      yield return www; 
      // If the download fails, the Quad keeps these 1024x512 proportions for the fallback texture.
      oggetto_lista_verticale_grafica_dx=1024;
      oggetto_lista_verticale_grafica_dy=512;
      if(www.isDone)
      {
        Texture2D tex=www.texture;
		if(tex.width>16 && www.error==null)
		{
        www.Dispose();	        
		partenza=1;
		ogg.GetComponent<Renderer>().material.mainTexture=tex;
		oggetto_lista_verticale_grafica_dx=tex.width;
		oggetto_lista_verticale_grafica_dy=tex.height;
		}
		else
		{
		partenza=1;		
		www.Dispose();
		Destroy(tex);
		tex = Resources.Load("altro/no_connection") as Texture2D;
		ogg.GetComponent<Renderer>().material.mainTexture=tex;
		errore=1;
		}
	 }
	else
	{
	 partenza=1;		
	 Texture2D tex = Resources.Load("altro/no_connection") as Texture2D;
	 ogg.GetComponent<Renderer>().material.mainTexture=tex;
	 errore=1;
	}
}

}
