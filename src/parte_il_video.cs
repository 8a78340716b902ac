using UnityEngine;

public class parte_il_video : MonoBehaviour {

    private string link_video = string.Empty;
    private int tempo = 5;  // tempo di attesa…

    // Use this for initialization
    void Start () {

       // Missing key yields an empty string, passed unchanged to the player.
       link_video= PlayerPrefs.GetString("youtube");
        Debug.Log(string.Empty+link_video);
Handheld.PlayFullScreenMovie( link_video
    ,Color.black
   , FullScreenMovieControlMode.Full);
      
    }

    // Update is called once per frame
    void Update () {

        // Counts frames, not seconds: starting at 5, the scene loads on the fourth Update, after
        // the movie call returns.
        tempo=tempo-1;
        if(tempo==1){

        Application.LoadLevel("menu_principale"); 


        }

    }
}
