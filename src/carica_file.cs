/*
 * Downloads a text description of a model from a server, builds Unity meshes and empty transforms
 * from it under a fresh root, then loads textures for each mesh and lets the arrow keys and the
 * shared GUI script turn, scale and place the result. leggi_data_mnz is the entry point: it
 * fetches the text, hands it to leggi_file2 to fill the per-slot arrays and obj_new, then calls
 * associa_texture, which starts one coroutine per texture name. Those coroutines share the
 * quante_texture_caricate counter, which Update compares with quante_texture to tell the GUI the
 * model is loaded. Every per-slot array is indexed by the same slot number read from the file.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Globalization;

public class carica_file : MonoBehaviour
{
    private int numero_vertici, numero_tria;

    private GameObject rif;

    private int childCount;

    string path = string.Empty;

    /// <summary>
    /// Created objects by slot, indexed like the per-slot arrays; assegna_parent searches indices 0
    /// to 100 of it by name when looking for a parent.
    /// </summary>
    GameObject[] obj_new = new GameObject[200];
    private int attiva_bump = 0, attiva_texture = 1, entrata_lettura;
    string errore = string.Empty;

    /// <summary>
    /// Per-slot material instances taken from each renderer in associa_texture; the texture
    /// coroutines write their maps into them by slot index.
    /// </summary>
    private Material[] materiale_text = new Material[100];
    string[] nome_texture = new string[100];
    string[] nome_texture_bump = new string[100];
    string[] nome_texture_ao = new string[100];
    string[] nome_texture_parallax = new string[100];
    /// <summary>
    /// A slot whose entry here is empty is skipped by associa_texture; the marker branch of
    /// leggi_file2 leaves it empty, so those slots get no textures.
    /// </summary>
    public string[] nome_oggetto_riferimento = new string[100];

    float[] forza_bump = new float[100];
    float[] forza_ao = new float[100];
    float[] forza_parallax = new float[100];

    /// <summary>
    /// RGBA components read from the file, combined into the _Color set on each slot's material.
    /// </summary>
    float[] colore_r = new float[100];
    float[] colore_g = new float[100];
    float[] colore_b = new float[100];
    float[] colore_a = new float[100];

    /// <summary>
    /// Relative folder of the last parsed model, kept so Update can reload textures from the same
    /// place when the GUI asks for a change.
    /// </summary>
    string path_relativo_associato = string.Empty;

    System.IO.StreamWriter sw;
    float angolo_y_rotazione = 0;
    GameObject riferimento;
    GameObject luce;

    GameObject cam;
    GUI_2d_scroll script_gui;
    /// <summary>
    /// quante_texture is the number of texture downloads expected and quante_texture_caricate the
    /// number finished; Update compares the two.
    /// </summary>
    int quanti_oggetti_3d,quante_texture,quante_texture_caricate;
    void Start()
    {
        // Find returns null when ARCamera is absent, and the GetComponent call below then throws.
        cam = GameObject.Find("ARCamera"); luce = GameObject.Find("ARCamera/Directional Light");
        script_gui = cam.GetComponent<GUI_2d_scroll>();
        // Base URL for every request: the stored path setting plus the oggetti_3d folder; model
        // and texture names are appended to it.
        path = PlayerPrefs.GetString("path") + "oggetti_3d/";
        Debug.Log("entrato");
        riferimento = GameObject.Find("PlaneManager/riferimento_3d");
        errore = "caricato ios";
    }

    void OnGUI()
    {
        GUI.color = new Color(1, 0, 0, 1);

    }

    /// <summary>
    /// Fetches path + folder + name + .php, and on success parses the body and starts texture
    /// loading. A download error is only logged, so the previous model stays in place. An exception
    /// thrown by leggi_file2 ends this coroutine before associa_texture runs.
    /// </summary>
    public System.Collections.IEnumerator leggi_data_mnz(string path_relativo, string nome_file)
    {
        Debug.Log(path + path_relativo + nome_file + ".php");
        WWW w = new WWW(path + path_relativo + nome_file + ".php");
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error .. " + w.error);
        }
        else
        {
            if (w.isDone)
            {
                leggi_file2(w, path_relativo);
                associa_texture(path_relativo);
            }
        }
    }

    /// <summary>
    /// With tipo_modello at -1 it covers slots 0 through quanti_oggetti_3d inclusive; with a slot
    /// number only that slot, as when Update handles a texture change. Both counters are reset
    /// first, so a reload restarts the loaded check in Update.
    /// </summary>
    void associa_texture(string path_relativo, int tipo_modello = -1)
    {
        quante_texture = 0;
        quante_texture_caricate = 0;
        int da = 0, per = quanti_oggetti_3d;
        if (tipo_modello > -1)
        {
            da = tipo_modello;
            per = tipo_modello;
        }
        // The first pass only counts non-empty texture names, so quante_texture is complete before
        // any coroutine can raise the loaded count.
        for (int g = da; g <= per; g++)
        {
            if (nome_oggetto_riferimento[g] != string.Empty)
            {
                if (nome_texture[g] != string.Empty) { quante_texture = quante_texture + 1; }
                if (nome_texture_bump[g] != string.Empty) { quante_texture = quante_texture + 1; }
                if (nome_texture_ao[g] != string.Empty) { quante_texture = quante_texture + 1; }
                if (nome_texture_parallax[g] != string.Empty) { quante_texture = quante_texture + 1; }
            }
        }
        for (int g = da; g <= per; g++)
        {
            if (nome_oggetto_riferimento[g] != string.Empty)
            {
                Debug.Log(g + " " + nome_oggetto_riferimento[g] + " " + nome_texture[g]);
                // Renderer.material returns a per-renderer instance; it is stored so the
                // coroutines that finish later modify this same material.
                materiale_text[g] = obj_new[g].GetComponent<Renderer>().material;
                obj_new[g].GetComponent<Renderer>().material.EnableKeyword("_SPECULARHIGHLIGHTS_OFF");
                obj_new[g].GetComponent<Renderer>().material.SetFloat("_SpecularHighlights",0);

                if (nome_texture[g] != string.Empty)
                {
                    StartCoroutine(leggi_texture(g, obj_new[g], path_relativo, nome_texture[g]));
                }
                if (nome_texture_bump[g] != string.Empty)
                {
                    StartCoroutine(leggi_texture_bump(g, obj_new[g], path_relativo, nome_texture_bump[g]));
                }
                if (nome_texture_ao[g] != string.Empty)
                {
                    StartCoroutine(leggi_texture_ao(g, obj_new[g], path_relativo, nome_texture_ao[g],forza_ao[g]));
                }
                if (nome_texture_parallax[g] != string.Empty)
                {
                    StartCoroutine(leggi_texture_parallax(g, obj_new[g], path_relativo, nome_texture_parallax[g],forza_parallax[g]));
                }

                // The color is applied at once, while the texture coroutines finish later.
                obj_new[g].GetComponent<Renderer>().material.SetColor("_Color", new Color(colore_r[g], colore_g[g], colore_b[g], colore_a[g]));

            }
        }
    }

    /// <summary>
    /// Header: an ignored line, the root name, then a count N; N+1 records follow for slots 0
    /// through N. A mesh record holds name, parent name, four texture names, eight material lines,
    /// three map strengths, RGBA, vertex and triangle counts, position and Euler angles, five lines
    /// per vertex, three per triangle and two trailing lines. A record that starts with the literal
    /// marker line holds a name, a parent and six transform values instead. Numbers are parsed with
    /// the invariant culture, so decimals must use a dot.
    /// </summary>
    void leggi_file2(WWW w, string path_relativo)
    {
        path_relativo_associato = path_relativo;
        // The previous root and everything parented under it are destroyed before a new model is
        // built.
        if (rif != null) { DestroyImmediate(rif); }

        rif = Instantiate(Resources.Load("altro/rif")) as GameObject;
        riferimento = GameObject.Find("PlaneManager/riferimento_3d");
        rif.transform.parent = riferimento.transform;
        errore = "caricato ios";
        StreamReader reader = new StreamReader(new MemoryStream(w.bytes));
        string a_riga = reader.ReadLine();
        // The root is named after the header plus (Clone), so a record whose parent line equals
        // that text is attached directly to the root by assegna_parent.
        string nome_nodo = reader.ReadLine(); rif.name = nome_nodo + "(Clone)";
        quanti_oggetti_3d = int.Parse(reader.ReadLine());
        // Slots 0 through N are written, so N must stay below the array size: with arrays of 100,
        // N = 99 passes and N = 100 throws.
        if (quanti_oggetti_3d >= materiale_text.Length || quanti_oggetti_3d >= nome_oggetto_riferimento.Length)
        {
            reader.Close();
            throw new InvalidDataException("Numero di oggetti non valido: " + quanti_oggetti_3d);
        }
        float f1, f2, f3, f4, f5, f6;
        for (int j = 0; j <= quanti_oggetti_3d; j++)
        {
            a_riga = reader.ReadLine();
            // Cleared for every slot, so a missing record at the end of the text leaves the slot
            // skipped by associa_texture.
            nome_oggetto_riferimento[j] = string.Empty;
            if (a_riga != null)
            {
                if (a_riga != "oggetto nullo mnz")
                {
                    string nome_oggetto = a_riga;
                    string che_parent = reader.ReadLine();
                    nome_texture[j] = reader.ReadLine();
                    nome_texture_bump[j] = reader.ReadLine();
                    nome_texture_ao[j] = reader.ReadLine();
                    nome_texture_parallax[j] = reader.ReadLine();
                    nome_oggetto_riferimento[j] = string.Empty + a_riga;
                    // These eight values are read into locals to move past their lines in the
                    // record.
                    string forza_speculare = reader.ReadLine();
                    string speculare_uso = reader.ReadLine();
                    string forza_glossiness = reader.ReadLine();
                    string glossiness_uso = reader.ReadLine();
                    string forza_smooth = reader.ReadLine();
                    string smooth_uso = reader.ReadLine();
                    string forza_fresnel = reader.ReadLine();
                    string fresnel_uso = reader.ReadLine();
                    forza_bump[j] = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    forza_ao[j] = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    forza_parallax[j] = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    colore_r[j] = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    colore_g[j] = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    colore_b[j] = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    colore_a[j] = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);

                    numero_vertici = int.Parse(reader.ReadLine());
                    numero_tria = int.Parse(reader.ReadLine());
                    // Both counts are bounded by the download size before arrays are allocated: a
                    // 3000-byte body allows at most 3000 vertices and 1000 triangles, and negative
                    // values are rejected.
                    if (numero_vertici < 0 || numero_vertici > w.bytes.Length || numero_tria < 0 || numero_tria > w.bytes.Length / 3)
                    {
                        reader.Close();
                        throw new InvalidDataException("Numero di vertici o triangoli non valido: " + numero_vertici + " " + numero_tria);
                    }
                    f1 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    f2 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    f3 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);

                    f4 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    f5 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    f6 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    {
                        // Each mesh slot starts as a copy of the cubo prefab whose mesh is then
                        // replaced.
                        obj_new[j] = Instantiate(Resources.Load("cubo")) as GameObject;
                        obj_new[j].name = string.Empty + nome_oggetto;
                        // Parenting happens before the local position and angles are set, so those
                        // values are relative to the parent that was found.
                        assegna_parent(j, che_parent);
                        obj_new[j].transform.localPosition = new Vector3(f1, f2, f3);
                        obj_new[j].transform.localEulerAngles = new Vector3(f4, f5, f6);
                        // MeshFilter.mesh gives this object its own mesh instance, so clearing it
                        // leaves the prefab's mesh untouched.
                        Mesh mesh = obj_new[j].GetComponent<MeshFilter>().mesh;
                        mesh.Clear();
                        Vector3[] vertices0 = new Vector3[numero_vertici + 1];
                        Vector2[] uv0 = new Vector2[numero_vertici + 1];
                        int[] triangles0 = new int[numero_tria * 3];

                        // Each vertex takes five lines: x, y, z, then u and v.
                        for (int v = 0; v < numero_vertici; v++)
                        {
                            float f7 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                            float f8 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                            float f9 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                            float f10 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                            float f11 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                            vertices0[v] = new Vector3(f7, f8, f9);
                            uv0[v] = new Vector2(f10, f11);
                        }
                        for (int t = 0; t < numero_tria; t++)
                        {
                            triangles0[t * 3] = int.Parse(reader.ReadLine());
                            triangles0[t * 3 + 1] = int.Parse(reader.ReadLine());
                            triangles0[t * 3 + 2] = int.Parse(reader.ReadLine());
                            // Every index of the triangle just read must lie from 0 to
                            // vertices0.Length - 1; with 4 vertices the array length is 5, so
                            // indices 0 to 4 pass and 5 throws.
                            for (int k = t * 3; k <= t * 3 + 2; k++)
                            {
                                if (triangles0[k] < 0 || triangles0[k] >= vertices0.Length)
                                {
                                    reader.Close();
                                    throw new InvalidDataException("Indice di vertice non valido: " + triangles0[k]);
                                }
                            }
                        }
                        // Two lines after the triangle list are skipped to reach the next record.
                        reader.ReadLine(); reader.ReadLine();
                        // Vertices are assigned before triangles because Unity rejects triangle
                        // indices beyond the current vertex count; normals are recomputed once the
                        // triangles are set.
                        mesh.vertices = vertices0;
                        mesh.uv = uv0;
                        mesh.triangles = triangles0;
                        mesh.RecalculateNormals();
                    }
                }
                else
                {
                    // A marker record creates an empty copy of the rif prefab that serves as a
                    // transform in the hierarchy; its reference name stays empty, so it gets no
                    // textures.
                    obj_new[j] = Instantiate(Resources.Load("altro/rif")) as GameObject;
                    string nome_oggetto = reader.ReadLine();
                    obj_new[j].name = string.Empty + nome_oggetto;
                    string che_parent = reader.ReadLine();
                    assegna_parent(j, che_parent);

                    
                    f1 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    f2 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    f3 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    f4 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    f5 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    f6 = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    obj_new[j].transform.localPosition = new Vector3(f1, f2, f3);
                    obj_new[j].transform.localEulerAngles = new Vector3(f4, f5, f6);
                }

            }
        }

        reader.Close();
        // The root is put back at the world origin after the build; Update then sets its local
        // placement each frame.
        rif.transform.position = new Vector3(0, 0, 0);

    }
    /// <summary>
    /// While a model exists, each frame reports loading progress to the GUI script, applies
    /// keyboard and GUI rotation, scale and position to the root, and handles texture-change
    /// requests.
    /// </summary>
    void Update()
    {
        if (rif != null)
        {
            script_gui.modello_caricato = 0;
            // Failed downloads also raise the loaded count, so the flag turns to 1 once every
            // started request has finished, whatever the result.
            if(quante_texture_caricate >= quante_texture)
            {
                script_gui.modello_caricato = 1;
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                // Holding an arrow turns the model 5 degrees per frame, so the turning speed
                // depends on the frame rate.
                angolo_y_rotazione = angolo_y_rotazione - 5;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                angolo_y_rotazione = angolo_y_rotazione + 5;
            }
            if (Input.GetKey(KeyCode.UpArrow))
            {
                // Up multiplies by 1.03 and adds 0.001, so a scale of zero can still grow; from 1
                // it goes to 1.031, while Down takes 1 to 0.97.
                script_gui.scalatura_oggetto = script_gui.scalatura_oggetto * 1.03f + 0.001f;
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                script_gui.scalatura_oggetto = script_gui.scalatura_oggetto * 0.97f;
            }
            rif.transform.localEulerAngles = new Vector3(0, angolo_y_rotazione + script_gui.pos_ry_oggetto, 0);
            // The final scale is the product of the per-object and general scales from the GUI
            // script; the y position stays at 0.
            float scala_st = script_gui.scalatura_oggetto * script_gui.scalatura_oggetto_generale;
            rif.transform.localScale = new Vector3(scala_st, scala_st, scala_st);
            float pos_xt = script_gui.pos_x_oggetto;
            float pos_yt = 0;
            float pos_zt = script_gui.pos_z_oggetto;
            rif.transform.localPosition = new Vector3(pos_xt, pos_yt, pos_zt);
            // The request flag is cleared before reloading, so each request causes one reload of
            // the chosen slot's textures.
            if(script_gui.attiva_cambia_texture == 1)
            {
                script_gui.attiva_cambia_texture = 0;
                associa_texture(path_relativo_associato,script_gui.tipo_modello);
            }
        }
    }

    /// <summary>
    /// Replaces every occurrence of colore1 in a texture name with colore plus the color number
    /// chosen in the GUI; with 3 selected, colore1 becomes colore3, and names without it stay
    /// unchanged.
    /// </summary>
    private string analisi_nome(string nome_texture2)
    {
        int t0 = script_gui.che_colore_toccato;
        return nome_texture2.Replace("colore1", "colore" + t0);
    }
    /// <summary>
    /// Downloads path + folder + name + .jpg as the main texture. The loaded count rises whether or
    /// not the download worked; only images wider than 16 pixels go into _MainTex of the slot's
    /// material, which then becomes the renderer's shared material.
    /// </summary>
    IEnumerator leggi_texture(int num, GameObject ogg, string path_relativo, string nome_texture)
    {

        nome_texture = analisi_nome(nome_texture);

        string txt = path + path_relativo + nome_texture + ".jpg";
        Debug.Log(num + "  " + txt);
        WWW www = new WWW(txt);
        yield return www;
        if (www.isDone)
        {
            quante_texture_caricate = quante_texture_caricate + 1;
            if (www.texture != null && www.texture.width > 16)
            {
                materiale_text[num].SetTexture("_MainTex", www.texture);
                if (ogg != null)
                {
                    ogg.GetComponent<Renderer>().sharedMaterial = materiale_text[num];


                }
            }
        }
    }
    /// <summary>
    /// Downloads the bump image and raises the loaded count that Update checks.
    /// </summary>
    IEnumerator leggi_texture_bump(int num, GameObject ogg, string path_relativo, string nome_texture)
    {
        nome_texture = analisi_nome(nome_texture);
        string txt = path + path_relativo + nome_texture + ".jpg";
        WWW www = new WWW(txt);
        yield return www;
        if (www.isDone)
        {
            quante_texture_caricate = quante_texture_caricate + 1;
            if (www.texture != null && www.texture.width > 16)
            {
            }
        }
    }
    /// <summary>
    /// Follows the same download and count rule as leggi_texture, and sets the occlusion map and
    /// its strength from the value read for the slot.
    /// </summary>
    IEnumerator leggi_texture_ao(int num, GameObject ogg, string path_relativo, string nome_texture,float forza_ao)
    {
        nome_texture = analisi_nome(nome_texture);
        string txt = path + path_relativo + nome_texture + ".jpg";
        WWW www = new WWW(txt);
        yield return www;
        if (www.isDone)
        {
            quante_texture_caricate = quante_texture_caricate + 1;
            if (www.texture != null && www.texture.width > 16)
            {
                materiale_text[num].SetTexture("_OcclusionMap", www.texture);
                if (ogg != null)
                {
                    materiale_text[num].SetFloat("_OcclusionStrength", forza_ao);
                }
            }
        }
    }
    /// <summary>
    /// Sets the parallax map and its strength the same way, using the value read for the slot.
    /// </summary>
    IEnumerator leggi_texture_parallax(int num, GameObject ogg, string path_relativo, string nome_texture,float forza_parallax)
    {
        nome_texture = analisi_nome(nome_texture);
        string txt = path + path_relativo + nome_texture + ".jpg";
        WWW www = new WWW(txt);
        yield return www;
        if (www.isDone)
        {
            quante_texture_caricate = quante_texture_caricate + 1;
            if (www.texture != null && www.texture.width > 16)
            {
                materiale_text[num].SetTexture("_ParallaxMap", www.texture);
                if (ogg != null)
                {
                    materiale_text[num].SetFloat("_Parallax", forza_parallax);
                }

                }
        }
    }

    /// <summary>
    /// Attaches slot ogg to the root when the parent name equals the root's name, otherwise to an
    /// object in slots 0 to 100 with that name. If several match, the last one wins; if none match,
    /// the object keeps the placement Instantiate gave it. A parent must therefore be created
    /// earlier in the file to be found.
    /// </summary>
    void assegna_parent(int ogg, string che_parent_uso)
    {
        if (rif.name == che_parent_uso)
        {
            obj_new[ogg].transform.parent = rif.transform;
        }
        else
        {
            for (int ji = 0; ji <= 100; ji++)
            {
                if (obj_new[ji] != null)
                {
                    if (obj_new[ji].name == che_parent_uso)
                    {
                        obj_new[ogg].transform.parent = obj_new[ji].transform;
                    }
                }
            }
        }
    }
}
