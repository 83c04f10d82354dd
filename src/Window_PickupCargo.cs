/// <summary>
/// When Show is called, displays a cargo icon and count for about three seconds through the single
/// static instance set in Awake. It also plays a sound if effects are enabled.
/// </summary>
[System.Serializable]
public class Window_PickupCargo : UnityEngine.MonoBehaviour
{
    public UnityEngine.Renderer icon;
    public UnityEngine.TextMesh text;
    int time;
    [System.NonSerialized]
    static Window_PickupCargo instance;
    public virtual void Awake()
    {
        instance = this;
    }
    public virtual void Start()
    {
        icon.gameObject.SetActive(false);
    }
    public virtual void Update()
    {
        if (UnityEngine.Time.time >= time)
        {
            icon.gameObject.SetActive(false);
            // Pushing the deadline 1000 seconds ahead stops the hide from repeating every frame
            // until the next Show.
            time = (int)(UnityEngine.Time.time + 1000);
        }
    }
    public static void Show(eCargo type, int count)
    {
        instance.icon.gameObject.SetActive(true);
        instance.icon.material = Cargo.GetIcon(type);
        instance.text.text = "x" + count;
        // time is an int, so the deadline is truncated: at Time.time 5.7 it becomes 8, and the
        // icon shows for 2.3 seconds.
        instance.time = (int)(UnityEngine.Time.time + 3);
        if (MUI_data.Get(eCheck.sfx))
        {
            instance.GetComponent<UnityEngine.AudioSource>().volume = MUI_data.GetFloat(eSlider.sfxVolume);
            instance.GetComponent<UnityEngine.AudioSource>().Play();
        }
    }
}
