using UnityEngine;

public class PlaneManager : MonoBehaviour
{
	// 1 once Vuforia has started on a device with ground plane; while 0 GUI_2d_scroll covers the view.
	public int Funzione_non_supportata;
}
