/// <summary>
/// Each time the window is enabled, a fresh passenger offer replaces any current one and its text
/// is shown. DontTake empties the passenger slot.
/// </summary>
[System.Serializable]
public class Window_Passenger : UnityEngine.MonoBehaviour
{
    public UnityEngine.TextMesh text;
    public virtual void OnEnable()
    {
        Player.passenger.Generate();
        text.text = Player.passenger.GetText();
        text.gameObject.SendMessage("TextChanged");
    }
    public virtual void DontTake()
    {
        Player.passenger.Clear();
    }
}
