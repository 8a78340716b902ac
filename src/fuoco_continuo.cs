/*
 * Registers a Vuforia start callback that switches the device camera to continuous autofocus.
 */
using UnityEngine;
using Vuforia;

public class fuoco_continuo : MonoBehaviour
{
    void Start()
    {
        VuforiaARController.Instance.RegisterVuforiaStartedCallback(OnVuforiaStarted);
    }

    void OnVuforiaStarted()
    {
        CameraDevice.Instance.SetFocusMode(
            CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }
}
