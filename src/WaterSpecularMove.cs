/// <summary>
/// Each frame, keeps the water highlight under the camera root at y = 0. Two frames after start, it
/// turns the highlight to the scene's sun angle about the vertical axis.
/// </summary>
[System.Serializable]
public class WaterSpecularMove : UnityEngine.MonoBehaviour
{
    public virtual System.Collections.IEnumerator Start()
    {
        yield return null;
        yield return null;
        float sunAngle = SceneBuilder.sunAngle;
        var angles = transform.eulerAngles;
        angles.y = sunAngle;
        transform.eulerAngles = angles;
    }
    public virtual void Update()
    {
        var p = CameraMovement.CameraRoot.position;
        p.y = 0;
        transform.position = p;
    }
}
