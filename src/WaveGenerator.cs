/*
 * Fills the assigned texture once at start with a grayscale wave, writing the same value to RGB
 * and alpha, then uploads it with Apply.
 */
using UnityEngine;

[System.Serializable]
public class WaveGenerator : MonoBehaviour
{
    public Texture2D tex;

    // Use this for initialization
    public void Start () 
    {
        int W = tex.width;
        int H = tex.height;
        
        float wi = 1f / W;        
        float hi = 1f / H;  
        for(int x = 0; x < W; x++)
            for(int y = 0; y < H; y++)
            {
                // Three cycles across x plus one across y, averaged to -1..1, then squared to
                // 0..1.
                float f = (Mathf.Sin(2 * Mathf.PI * 3 * x * wi + y * hi) + Mathf.Sin(2 * Mathf.PI * y * hi) ) / 2;
                f *= f;
                tex.SetPixel(x, y, new Color(f,f,f, f));
            }
        
        tex.Apply();
        
    }
}
