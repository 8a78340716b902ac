using UnityEngine;
using Vuforia;

public class PlaneManager : MonoBehaviour
{
	// 1 once Vuforia has started on a device with ground plane; while 0 GUI_2d_scroll covers the view.
	public int Funzione_non_supportata;

	GUI_2d_scroll script_gui;
	GameObject riferimento_3d;

	void Start()
	{
		script_gui = GameObject.Find("ARCamera").GetComponent<GUI_2d_scroll>();
		riferimento_3d = GameObject.Find("PlaneManager/riferimento_3d");
		VuforiaARController.Instance.RegisterVuforiaStartedCallback(OnVuforiaStarted);
	}

	void OnVuforiaStarted()
	{
		if (TrackerManager.Instance.GetTracker<PositionalDeviceTracker>() != null)
		{
			Funzione_non_supportata = 1;
		}
	}

	void Update()
	{
		// While the move panel is on, a tap that ends on the floor places the model there, in
		// riferimento_3d's space, and closes the panel.
		if (script_gui.attivato_pannello_spostamento == 1 && Input.GetMouseButtonUp(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			Plane pavimento = new Plane(riferimento_3d.transform.up, riferimento_3d.transform.position);
			float distanza;
			if (pavimento.Raycast(ray, out distanza))
			{
				Vector3 punto = riferimento_3d.transform.InverseTransformPoint(ray.GetPoint(distanza));
				script_gui.pos_x_oggetto = punto.x;
				script_gui.pos_z_oggetto = punto.z;
				script_gui.attivato_pannello_spostamento = 0;
			}
		}
		// premuto_foto is set while GUI_2d_scroll keeps its GUI off screen for the capture.
		if (script_gui.premuto_foto == 1)
		{
			script_gui.premuto_foto = 0;
			ScreenCapture.CaptureScreenshot("screenshot.png");
		}
	}
}
