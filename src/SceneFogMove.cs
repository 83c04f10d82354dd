/*
 * Keeps this object under the camera root each frame, pinned to height zero.
 */
using UnityEngine;

public class SceneFogMove : MonoBehaviour
{
    public virtual void Update()
    {
        transform.position = CameraMovement.CameraRoot.position;
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
    }
}
