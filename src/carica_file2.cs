/*
 * Loads a model from a Unity AssetBundle, places it under the scene's reference object, and then
 * loads one material per named part from separate bundles chosen by the current color.
 * carica_file_mesh instantiates the model, renames its root to oggetto_3d_base, records every
 * named descendant with CountChildren, builds each part's hierarchy path with cerca_gerarchia and
 * starts carica_file_material for each part. Loaded materials are cached by bundle URL in
 * nome_materiale and materiali_oggetti, so choosing a color again reuses them. Update applies
 * keyboard and GUI transforms, reloads a part's material on request and tears everything down on
 * reset.
 */
using UnityEngine;

using System.Collections;

public class carica_file2 : MonoBehaviour
{
    int childCount;

    GameObject oggetto_3d;
    UnityEngine.Networking.UnityWebRequest www_oggetto_3d;
    int attivata_mesh = 0;
    float tempo_caricamento = 0f;
    GameObject riferimento;
    GameObject luce;

    GameObject cam;
    GUI_2d_scroll script_gui;
    float angolo_y_rotazione = 0;


    /// <summary>
    /// Parallel tables indexed in the order CountChildren visits parts: the object, its name, its
    /// parent's name and its path from the root, such as oggetto_3d_base/A/.
    /// </summary>
    GameObject[] oggetto_base = new GameObject[1000];
    public string[] nome_parent = new string[1000];
    string[] che_parent = new string[1000];
    string[] percorso_parent = new string[1000];
    int[] attivato_ww = new int[40];
    /// <summary>
    /// aumento_ogg is the last filled index of those tables, -1 when none; numero_colore is the
    /// color number appended to material bundle names.
    /// </summary>
    int aumento_ogg = -1, numero_colore = 1;
    string nome_percorso_file = "sedia husk", nome_file_mesh = string.Empty;

    string path = string.Empty;
    public string errore_carica2 = string.Empty;
    int assets_bundle_carica;
    /// <summary>
    /// Multiplied by 0.001 in Update, so the value 1000 gives a factor of 1.
    /// </summary>
    private float scala_generale_oggetti_3d = 1000;

    /// <summary>
    /// Material cache: nome_materiale holds the bundle URL of each stored material, and an empty
    /// string marks a free slot.
    /// </summary>
    Material[] materiali_oggetti = new Material[100];
    string[] nome_materiale = new string[100];
    /// <summary>
    /// 1 while a material loads, 2 after a download error, 0 once a material is applied.
    /// </summary>
    public int sto_caricando_il_materiale = 0;
    int esiste_materiale = -1;


    void Start()
    {
        cam = GameObject.Find("ARCamera"); luce = GameObject.Find("ARCamera/Directional Light");

        // Empty names mark all 100 cache slots free; carica_file_material takes the first empty
        // one.
        for (int g = 0; g <= 99; g++) { nome_materiale[g] = string.Empty; }
        script_gui = cam.GetComponent<GUI_2d_scroll>();
        string extra_path = "/";
        extra_path = "_android/";
        // Bundles are read from the stored path setting plus oggetti_3d_android/, since extra_path
        // is overwritten before use.
        path = PlayerPrefs.GetString("path") + "oggetti_3d" + extra_path;

        riferimento = GameObject.Find("PlaneManager/riferimento_3d");
        // PlayerPrefs.GetFloat returns 0 when the key is absent, which replaces 1000 and makes the
        // scale computed in Update 0.
        scala_generale_oggetti_3d = PlayerPrefs.GetFloat("scala_generale_oggetti_3d");
        Caching.ClearCache();
        Debug.Log(string.Empty + Caching.ClearCache());
    }

    void OnGUI()
    {
       
    }

    public void Update()
    {
        if (oggetto_3d != null)
        {
            script_gui.modello_caricato = 0;
            {
                script_gui.modello_caricato = 1;
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                angolo_y_rotazione = angolo_y_rotazione - 5f;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                angolo_y_rotazione = angolo_y_rotazione + 5f;
            }
            if (Input.GetKey(KeyCode.UpArrow))
            {
                script_gui.scalatura_oggetto = script_gui.scalatura_oggetto * 1.03f + 0.001f;
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                script_gui.scalatura_oggetto = script_gui.scalatura_oggetto * 0.97f;
            }
            oggetto_3d.transform.localEulerAngles = new Vector3(0, angolo_y_rotazione + script_gui.pos_ry_oggetto, 0);
            // With scalatura 1.2, a general scale of 1 and scala_generale_oggetti_3d at 500, the
            // scale is 1.2 * 1 * 500 * 0.001 = 0.6.
            float scala_st = script_gui.scalatura_oggetto * script_gui.scalatura_oggetto_generale * scala_generale_oggetti_3d* 0.001f;
            oggetto_3d.transform.localScale = new Vector3(scala_st, scala_st, scala_st);
            float pos_xt = script_gui.pos_x_oggetto;
            // The y position is the GUI panel flag times 5000, so a value of 1 lifts the model
            // 5000 units.
            float pos_yt = script_gui.attivato_pannello_spostamento * 5000;
            float pos_zt = script_gui.pos_z_oggetto;
            oggetto_3d.transform.localPosition = new Vector3(pos_xt, pos_yt, pos_zt);
            // A texture-change request reloads only the chosen part's material, using the color
            // currently selected in the GUI.
            if (script_gui.attiva_cambia_texture == 1)
            {
                script_gui.attiva_cambia_texture = 0;
                int tipo_x = script_gui.tipo_modello;
                numero_colore = script_gui.che_colore_toccato;
                StartCoroutine(carica_file_material(tipo_x, nome_parent[tipo_x],1));
            }
        }
        // Reset destroys each recorded part and the root, passing true so assets may be destroyed
        // as well, then loads the scene named reset even when no model exists.
        if(script_gui.attiva_reset == 1)
        {
            script_gui.attiva_reset = 0;
            if(oggetto_3d != null)
            {
                for(int g = 0; g <= aumento_ogg; g++)
                {
                    if(oggetto_base[g] != null) { DestroyImmediate(oggetto_base[g],true); }
                }

                for (int g = 0; g <= 29; g++)
                {
                    if (nome_materiale[g] != string.Empty && materiali_oggetti[g] != null)
                    {
                    }

                }
                DestroyImmediate(oggetto_3d,true);
            }

            Application.LoadLevel("reset");
        }
    }

    /// <summary>
    /// Loads the bundle path + folder + name + .unity3d. The previous model is destroyed and the
    /// cache cleared, and the routine waits until Caching.ready. On error it sets errore_carica2
    /// and stops. On success it instantiates the named GameObject asset under riferimento, indexes
    /// its parts and starts a material load for each.
    /// </summary>
    public IEnumerator carica_file_mesh(string nome_percorso_file2, string nome_file = "")
    {
        numero_colore = script_gui.che_colore_toccato;
        if (oggetto_3d != null) { DestroyImmediate(oggetto_3d); }
        nome_percorso_file = nome_percorso_file2;
        nome_file_mesh = nome_file;

        errore_carica2 = string.Empty;

        string uri = path + nome_percorso_file2 + nome_file + ".unity3d";
        Caching.ClearCache();
        while (!Caching.ready)
        {
            Debug.Log("quaaaa");
            yield return null;
        }
        // Start a download of the given URL
        attivata_mesh = 2;


        WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(string.Empty + uri);
            errore_carica2 = "Manca il file 3D";
            www.Dispose();
        }
        else
        {
            if (www.isDone)
            {
                // Both tables are cleared because cerca_gerarchia prepends to percorso_parent and
                // searches nome_parent.
                for (int h = 0; h <= 999; h++) { percorso_parent[h] = string.Empty; nome_parent[h] = string.Empty; }
                // Retrieve the AssetBundle that contains the object
                AssetBundle bundle = www.assetBundle;
                AssetBundleRequest bundleRequest = bundle.LoadAssetAsync(nome_file_mesh, typeof(GameObject));
                yield return bundleRequest;
                // Load the object from the AssetBundle and display it

                GameObject obj = bundleRequest.asset as GameObject;

                oggetto_3d = Instantiate(obj);

                oggetto_3d.transform.parent = riferimento.transform;

                // Unload(false) frees the bundle but keeps the instantiated object and the assets
                // it uses.
                bundle.Unload(false);
                www.Dispose();
                
                attivata_mesh = 1;
                // The root must carry this name before CountChildren runs: its direct children
                // record it as their parent, and cerca_gerarchia stops there.
                oggetto_3d.name = "oggetto_3d_base";

                aumento_ogg = -1;
                int numero_oggetti_3d = CountChildren(oggetto_3d.transform);
                attivata_mesh = 10;
                // A root with child A, which has child B, gives A at index 0 with parent
                // oggetto_3d_base and B at index 1 with parent A; the paths become
                // oggetto_3d_base/ and oggetto_3d_base/A/.
                for (int r = 0; r <= aumento_ogg; r++)
                {
                    cerca_gerarchia(r, r);
                }
                for (int g = 0; g <= aumento_ogg; g++)
                {

                    // Each part is found again in the scene by its full path, such as
                    // oggetto_3d_base/A/B.
                    oggetto_base[g] = GameObject.Find(percorso_parent[g] + nome_parent[g]);

                    StartCoroutine(carica_file_material(g, nome_parent[g],0));
                }
            }
        }

    }
    /// <summary>
    /// Starts an asset bundle request for the same URL form and waits for it, keeping the request
    /// in www_oggetto_3d; attivata_mesh is 2 during the request and 1 after it.
    /// </summary>
    public IEnumerator carica_file_mesh2(string nome_percorso_file2, string nome_file = "")
    {
        nome_percorso_file = nome_percorso_file2;nome_file_mesh = nome_file;

        string uri = path + nome_percorso_file2 + nome_file + ".unity3d";
       Debug.Log(string.Empty + uri);
        www_oggetto_3d = UnityEngine.Networking.UnityWebRequest.GetAssetBundle(uri, 0);
        // Start a download of the given URL
        attivata_mesh = 2;
        yield return www_oggetto_3d.SendWebRequest();

        attivata_mesh = 1;
    }

    /// <summary>
    /// Sets esiste_materiale to the first cache slot whose stored URL equals url, or leaves it at
    /// -1; assigning 1000 to i ends the loop.
    /// </summary>
    void cerca_nome_materiale(string url)
    {
        esiste_materiale = -1;
        for (int i = 0; i <= 99; i++)
        {
            if (nome_materiale[i] == string.Empty + url)
            {
                Debug.Log(i + "  " + nome_materiale[i]);
                esiste_materiale = i; i = 1000;
            }
        }
    }
    /// <summary>
    /// The bundle URL is path + folder + part name + color + .unity3d, so part A with color 2 ends
    /// in A2.unity3d, and the asset inside is named nome_file plus the color. A cached URL reuses
    /// the stored material; otherwise the bundle is downloaded, the material goes into the first
    /// free cache slot, and it is assigned to the part.
    /// </summary>
    public IEnumerator carica_file_material(int numero, string nome_file,int fase)
    {
        // The color is copied before any yield, so a later GUI change does not alter this
        // request's URL or asset name.
        int colore = numero_colore;
        string uri = path + nome_percorso_file + nome_parent[numero] + colore + ".unity3d";
       cerca_nome_materiale(uri);
        sto_caricando_il_materiale = 1;
        if (esiste_materiale == -1)
        {
            // Start a download of the given URL

            WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("mancano i file :" + nome_parent[numero] + colore);
                Debug.Log("mancano i file :" + uri);
                sto_caricando_il_materiale = 2;
                www.Dispose();
            }
            else
            {
              if(www.isDone && www != null)
                {
                    AssetBundle bundle_material = www.assetBundle;
                    AssetBundleRequest bundleRequest_material = bundle_material.LoadAssetAsync(nome_file + colore, typeof(Material));
                    

                    yield return bundleRequest_material;
                    if (bundleRequest_material.isDone)
                    {
                        Material ok = bundleRequest_material.asset as Material;
                        bundle_material.Unload(false);
                        Caching.ClearCache();
                        sto_caricando_il_materiale = 0;

                        if (oggetto_base[numero] != null && ok != null)
                        {
                            int esiste = -1;
                            for (int g = 0; g <= 99; g++)
                            {
                                if (nome_materiale[g] == string.Empty)
                                {
                                    esiste = g;
                                    nome_materiale[esiste] = uri;
                                    g = 1000;
                                }
                            }
                            // When all 100 slots are taken, the material is still applied but not
                            // cached.
                            if (esiste > -1) { materiali_oggetti[esiste] = ok; }
                            oggetto_base[numero].GetComponent<Renderer>().material = ok;
                        }
                        www.Dispose(); www = null;

                    }
                }
                
            }
        }
        else
        {
            Debug.Log("esiete giàààà  " + esiste_materiale);
            if (esiste_materiale > -1)
            {
                if (oggetto_base[numero] != null)
                {
                    sto_caricando_il_materiale = 0;
                    oggetto_base[numero].GetComponent<Renderer>().material = materiali_oggetti[esiste_materiale];
                }
            }
        }

    }

    /// <summary>
    /// Walks the hierarchy depth-first, writing each named descendant and its parent's name at
    /// index aumento_ogg + 1; the caller sets aumento_ogg to -1 first so the tables start at index
    /// 0.
    /// </summary>
    public int CountChildren(Transform parent)
    {
        childCount = 0;
        foreach (Transform child in parent)
        {
            if (child.name != string.Empty)
            {
                aumento_ogg = aumento_ogg + 1;
                nome_parent[aumento_ogg] = string.Empty + child.name;
                che_parent[aumento_ogg] = child.transform.parent.name;
            }
            childCount++;
            childCount += CountChildren(child);
        }
        return childCount;
    }

    /// <summary>
    /// Builds percorso_parent[num] by prepending parent names while walking up through che_parent
    /// until the parent is oggetto_3d_base. Each parent name is looked up among indices 0 to 200 of
    /// nome_parent and the first match is used; if no match is found, the walk stops and the path
    /// stays partial.
    /// </summary>
    public void cerca_gerarchia(int num, int che_ricerca)
    {

        int lk = che_ricerca;
        if (che_parent[lk] == "oggetto_3d_base")
        {
            percorso_parent[num] = che_parent[lk] + "/" + percorso_parent[num];
        }
        else
        {
            for (int j = 0; j <= 200; j++)
            {
                if (nome_parent[j] == che_parent[lk])
                {
                    percorso_parent[num] = che_parent[lk] + "/" + percorso_parent[num];
                    // j = 10000 ends the search after the first match, before the walk continues
                    // from that parent's index.
                    lk = j; j = 10000;
                    cerca_gerarchia(num, lk);
                }
            }
        }

    }

}
