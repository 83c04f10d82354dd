/// <summary>
/// Init snaps the sign to its parent's origin, lifts it 0.25 units in world space and sets its
/// world rotation to identity, leaving it under the same parent.
/// </summary>
[System.Serializable]
public class WarningSign : UnityEngine.MonoBehaviour
{
    public virtual void Init()
    {
        transform.localPosition = UnityEngine.Vector3.zero;
        var parent = transform.parent;
        transform.parent = null;
        float raisedY = transform.position.y + 0.25f;
        var pos = transform.position;
        pos.y = raisedY;
        transform.position = pos;
        transform.rotation = UnityEngine.Quaternion.identity;
        transform.parent = parent;
    }
}
