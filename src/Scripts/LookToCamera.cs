using UnityEngine;

public class LookToCamera : MonoBehaviour
{
    Transform m_camera;

	// Use this for initialization
	void Awake ()
    {
        // Needs a camera tagged MainCamera when Awake runs.
        m_camera = Camera.main.transform;

        Vector3 init = transform.localScale;
        // The x scale is flipped once here, since Update turns the local forward axis toward the
        // camera.
        init.x *= -1f;
        transform.localScale = init;
    }
	
	// Update is called once per frame
	void Update ()
    {
		transform.LookAt(m_camera.position);
	}
}
