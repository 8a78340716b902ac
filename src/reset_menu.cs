using UnityEngine;

public class reset_menu : MonoBehaviour {


    private int tempo=5;


    // Use this for initialization
    void Start () {

                Caching.ClearCache();
                Resources.UnloadUnusedAssets();
  
    }



    // Update is called once per frame
    void Update () {




        // Same four-frame countdown as reset, giving the unload a few frames before the menu
        // loads.
        tempo=tempo-1;
        if(tempo==1){

               Debug.Log("da ar a menu"); 
        Application.LoadLevel("menu_principale"); 
 

        }

    }
}
