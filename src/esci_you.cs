using UnityEngine;

public class esci_you : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Releasing the primary mouse button, in any frame, loads the menu_principale scene.
        if (Input.GetMouseButtonUp(0))
        {
            Application.LoadLevel("menu_principale");
        }
    }
}
