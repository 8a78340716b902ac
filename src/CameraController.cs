using UnityEngine;

public class CameraController : MonoBehaviour 
{
	private GameObject quad_camera_render; 

	WebCamTexture webcamTexture;
		
	void Start() 
	{
		// Opens the default device camera and streams it onto this object's material.
		webcamTexture = new WebCamTexture(); 
		GetComponent<Renderer>().material.mainTexture = webcamTexture; 
		webcamTexture.Play();
	}

	void OnDestroy()
	{
		// Releases the device camera when the object or its scene goes.
		webcamTexture.Stop();
	}
}
