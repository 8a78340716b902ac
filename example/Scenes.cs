// The Unity player's part: there are no scene files, so each scene is built by name with the objects
// that the scripts look up.
using UnityEngine;

public static class Scenes
{
    public static void Register(string server)
    {
        Host.RegisterScene("azienda", () =>
        {
            Camera("Main Camera", Vector3.zero, Vector3.zero).AddComponent<azienda>().path = server + "produttore_associato/logo_azienda.jpg";
            Quad("Quad", null);
        });
        foreach (var name in new[] { "inizio", "menu_principale" })
            Host.RegisterScene(name, () =>
            {
                var camera = Camera("ARCamera", Vector3.zero, Vector3.zero);
                Child("base_inizio", camera);
                Child("base_assistenza", camera);
                Child("Directional Light", camera);
                // menu is added after the camera's children exist, because the stub sends Awake as
                // soon as a component is added to an object in the scene, and anything Awake looks
                // up must already be there.
                camera.AddComponent<menu>().path = server + "produttore_associato/";
            });
        Host.RegisterScene("ar", () =>
        {
            // 1.4 above the floor and 1.5 behind the origin, turned down to look at it.
            var camera = Camera("ARCamera", new Vector3(0, 1.4f, -1.5f), new Vector3(Mathf.Atan2(1.4f, 1.5f) * Mathf.Rad2Deg, 0, 0));
            // Each component gets Awake at the moment it is added, so this order is the order in
            // which their Awake methods run.
            camera.AddComponent<GUI_2d_scroll>();
            camera.AddComponent<carica_file2>();
            camera.AddComponent<carica_file>();
            camera.AddComponent<fuoco_continuo>();
            Child("Directional Light", camera);
            // At local z 20, the camera's default 60° field spans 2·20·tan 30° ≈ 23.1 units tall,
            // so this 16:9 quad (40 by 22.5) nearly fills the height.
            var render = Quad("quad_camera_render", camera.transform);
            render.transform.localPosition = new Vector3(0, 0, 20);
            render.transform.localScale = new Vector3(40, 22.5f, 1);
            render.AddComponent<CameraController>();
            // PlaneManager is a root object, so the path "PlaneManager/riferimento_3d" that
            // PlaneManager looks up in Start matches this child.
            var plane = new GameObject("PlaneManager");
            plane.AddComponent<PlaneManager>();
            Child("riferimento_3d", plane);
        });
        Host.RegisterScene("logins", () =>
            Camera("Main Camera", new Vector3(0, 0, -1.5f), Vector3.zero).AddComponent<logins_struttura>().path = server + "DataBaseTest/");
        Host.RegisterScene("reset", () => new GameObject("reset").AddComponent<reset>());
        Host.RegisterScene("menu_principale_reset", () => new GameObject("reset_menu").AddComponent<reset_menu>());
        Host.RegisterScene("youtube", () =>
        {
            var video = new GameObject("youtube");
            video.AddComponent<parte_il_video>();
            video.AddComponent<esci_you>();
        });
    }

    static GameObject Camera(string name, Vector3 position, Vector3 angles)
    {
        var camera = new GameObject(name);
        camera.transform.localPosition = position;
        camera.transform.localEulerAngles = angles;
        camera.AddComponent<Camera>();
        return camera;
    }

    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// The collider lets taps by name hit the quad. The stub's Collider treats it as the unit
    /// square at local z 0, and a null parent leaves the quad at the root.
    /// </summary>
    static GameObject Quad(string name, Transform parent)
    {
        var quad = new GameObject(name);
        quad.transform.parent = parent;
        quad.AddComponent<MeshFilter>();
        quad.AddComponent<Renderer>();
        quad.AddComponent<Collider>();
        return quad;
    }
}
