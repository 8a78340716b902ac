using UnityEngine;

public class reset : MonoBehaviour {


    private int tempo=5;


    // Use this for initialization
    void Start () {

                Caching.ClearCache();
                Resources.UnloadUnusedAssets();
  
    }



    // Update is called once per frame
    void Update () {




        // Frame countdown from 5; at 1, four frames after Start, the AR scene loads.
        tempo=tempo-1;
        if(tempo==1){

        Application.LoadLevel("ar"); 


        }

    }
}
