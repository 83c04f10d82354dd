/*
 * Sets up a sea scene's lighting, sky and clouds, then starts the mission. Awake sends the player
 * to the shipyard when ship data is not ready; otherwise it shows the loading fade with a hint.
 * Start picks one Ambient preset, usually from the hour. It pushes that preset's colors into
 * render settings, hull and rigging materials, the sun and global shader values, and builds
 * short-lived clouds. It then asks the cubemap object to render, and two frames later removes the
 * sky dome and starts a single- or multiplayer mission. GenerateClouds reads ambientType and the
 * sun direction, so it must run after Start sets both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneBuilder : MonoBehaviour
{
    public Font loadingFont;
    public GameObject cubemap;
    public GameObject skyDome;
    public GameObject sunHalo;
    public Transform sunLight;
    /// <summary>
    /// A value of zero or more is used as given; a negative value makes Start choose one from the
    /// hour. It indexes ambient, so it must stay below that array's length.
    /// </summary>
    public int ambientType = -1;
    /// <summary>
    /// Holds the horizontal sun angle last chosen by Start.
    /// </summary>
    public static float sunAngle;

    public Ambient[] ambient;

    public Vector2 cloudsGroups = new Vector2(10, 20); // 10 - 20 группы облаков
    public Vector2 cloudsNum = new Vector2(10, 20); //10 - 20 облаков в группе
    public Vector3 cloudsGroupPos = new Vector3(50, 10, 50);
    public Vector3 cloudsGroupSize = new Vector3(33, 5, 22);
    public Vector2 cloudsSize = new Vector2(5, 22);
    public GameObject cloudsPrefab;
    public GameObject cirrusPrefab;
    GameObject scene;
    public GameObject Map_UI;
    public Renderer specular;

    public virtual void Awake()
    {
        Time.timeScale = 1;
        if (!ShipData.IsReady())
            Application.LoadLevel("shipyard");
        else
        {
            MUI_Fade.In(3);
            // The text uses the hint value held before this call, and the next line computes the
            // one for a later load, kept in 0..30 by the modulo.
            MUI_Fade.SetText(Trl.Get("tHint" + MUI_Fade.hint));
            MUI_Fade.SetFont(loadingFont);
            MUI_Fade.hint = (Player.area + Player.day + Player.hour) % 31;
        }
    }

    public virtual IEnumerator Start()
    {
        if (!ShipData.IsReady())
            yield break; // Вдруг не успело загрузить до этого
        Player.Init();
        // Switching the map UI on and back off lets its components run their activation callbacks
        // while it stays hidden.
        Map_UI.SetActive(true);
        Map_UI.SetActive(false);
        if (ambientType < 0)
        {
            int hour = Player.hour;
            if (MultiplayerGame.instance)
                hour = MultiplayerGame.instance.GetGameConfig().hour;

            // For hours 23..4 this gives 3, 20..22 gives 4, 16..19 gives 1, 5..9 gives 2, and
            // 10..15 gives 0; for example, hour 21 gives preset 4.
            if (hour > 22 || hour < 5) ambientType = 3;
            else if (hour > 19) ambientType = 4;
            else if (hour > 15) ambientType = 1;
            else if (hour < 10) ambientType = 2;
            else ambientType = 0;
        }
        // This check runs after the hour mapping, so preset 2 falls back to 0 in open world even
        // when ambientType was set by hand.
        if (Player.openWorld && ambientType == 2) ambientType = 0;

        Ambient a = ambient[ambientType];
        RenderSettings.ambientLight = a.colorAmbient;
        RenderSettings.fog = false;
        specular.material.SetInt("_power", a.specularPower);
        specular.material.SetFloat("_wave", a.specularWave);

        Color colorW = a.colorWater;
        colorW.a = 1;
        int i = 0;
        // Loads Hull_0, Hull_1 and so on until a name is missing, so materials after a gap in the
        // numbering stay untinted.
        Material mat = Resources.Load("Materials/Hull_" + i) as Material;
        while (mat != null)
        {
            mat.SetColor("_Color", colorW);
            i++;
            mat = Resources.Load("Materials/Hull_" + i) as Material;
        }
        i = 0;
        mat = Resources.Load("Materials/Wood_rig_" + i) as Material;
        while (mat != null)
        {
            mat.SetColor("_Color", colorW);
            i++;
            mat = Resources.Load("Materials/Wood_rig_" + i) as Material;
        }

        // Open world wins; otherwise area below 100 uses the base angle, 100..199 the town angle,
        // and 200 or more the default one.
        if (Player.openWorld) sunAngle = a.sunAngleHOW;
        else if (Player.area < 100) sunAngle = a.sunAngleHBase;
        else if (Player.area < 200) sunAngle = a.sunAngleHTown;
        else sunAngle = a.sunAngleH;
        // The halo is reset to the origin, aimed by the vertical and horizontal angles, pushed 400
        // units out along that direction, then turned to face the cubemap object.
        sunHalo.transform.position = Vector3.zero;
        sunHalo.transform.eulerAngles = new Vector3(-a.sunAngleV, sunAngle, 0);
        sunHalo.transform.position += sunHalo.transform.forward * 400;
        sunHalo.transform.LookAt(cubemap.transform);
        ((Light)sunLight.GetComponent(typeof(Light))).color = a.colorLight;
        // Copying the halo's rotation makes the light shine from where the halo sits; Weather and
        // _SunDir read that same direction.
        sunLight.transform.rotation = sunHalo.transform.rotation;
        Weather.sunDir = sunLight.transform.forward;

        Quality.colorWater = a.colorWater;
        Quality.colorWaterNoSurface = a.colorWaterNoSurf;

        // _Latern is 1 only for preset 3, the hour range 23..4.
        if (ambientType == 3)
            Shader.SetGlobalFloat("_Latern", 1);
        else
            Shader.SetGlobalFloat("_Latern", 0);

        Shader.SetGlobalColor("_ColorSun", a.colorLight);
        Shader.SetGlobalColor("_ColorSky", a.colorSky);
        Shader.SetGlobalColor("_ColorSkySun", a.colorSkySun);
        Shader.SetGlobalColor("_ColorWater", a.colorWater);
        Shader.SetGlobalColor("_ColorFog", a.colorHorizon);
        Shader.SetGlobalColor("_ColorFogSun", a.colorHorizonSun);
        Shader.SetGlobalFloat("_FogStart", a.fogStart);
        // With fogStart 100 and fogEnd 500, the length is 400, or 600 in open world.
        if (Player.openWorld)
            Shader.SetGlobalFloat("_FogLength", (a.fogEnd - a.fogStart) * 1.5f);
        else
            Shader.SetGlobalFloat("_FogLength", a.fogEnd - a.fogStart);
        Shader.SetGlobalFloat("_FogHeight", 100);
        Shader.SetGlobalVector("_SunDir", sunLight.transform.forward);
        GenerateClouds();

        cubemap.SendMessage("SetBkgColor", a.colorHorizon);
        cubemap.SendMessage("RenderCubemap", 0);
        // Two frames pass after the cubemap render request before the sky dome is destroyed.
        yield return null;
        yield return null;
        Destroy(skyDome);
        if (MultiplayerGame.instance)
            Player.StartMissionMulti();
        else
            Player.StartMission();
    }

    public virtual void GenerateClouds()
    {
        GameObject scene = new GameObject();
        // The root and every cloud and cirrus strip parented under it are destroyed about 0.01
        // seconds later, so they exist only around the cubemap render that Start requests next.
        Destroy(scene, 0.01f);
        // A float count means the loop runs ceil(groups) times, for example 12.3 gives 13 groups.
        float groups = Random.Range(cloudsGroups.x, cloudsGroups.y);
        GameObject group = null;
        for (int c = 0; c < groups; c++)
        {
            // Both height bounds are cloudsGroupPos.y, so every group sits at that height above
            // the cubemap object; only x and z vary.
            Vector3 groupPos = new Vector3(Random.Range(-cloudsGroupPos.x, cloudsGroupPos.x), Random.Range(cloudsGroupPos.y, cloudsGroupPos.y), Random.Range(-cloudsGroupPos.z, cloudsGroupPos.z));
            group = new GameObject();
            group.transform.position = cubemap.transform.position + groupPos;
            group.transform.parent = scene.transform;
            float clouds = Random.Range(cloudsNum.x, cloudsNum.y);
            for (int j = 0; j < clouds; j++)
            {
                GameObject cloud = (GameObject)Instantiate(cloudsPrefab, group.transform.position + new Vector3(Random.Range(-cloudsGroupSize.x, cloudsGroupSize.x), Random.Range(-cloudsGroupSize.y, cloudsGroupSize.y), Random.Range(-cloudsGroupSize.z, cloudsGroupSize.z)), Quaternion.identity);
                // Facing the cubemap object points each cloud's forward toward the scene center,
                // and the alpha below compares that direction with the sunlight.
                cloud.transform.LookAt(cubemap.transform);
                cloud.transform.Rotate(0, 0, Random.Range(0, 360));
                // The integer ranges give x offsets 0, 0.25, 0.5 or 0.75 and y offsets 0.25, 0.5
                // or 0.75.
                cloud.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.25f * Random.Range(0, 4), 0.25f * Random.Range(1, 4)));
                // brightness is first the cloud's height within its group, from 0 at the bottom to 1 at the top,
                // then mapped into 0.9..1.0 so higher clouds are brighter.
                float brightness = (cloud.transform.position.y + cloudsGroupSize.y - group.transform.position.y) / (cloudsGroupSize.y * 2);
                brightness = 0.9f + Mathf.Sqrt(brightness) / 10;
                // Alignment with the sunlight is remapped and squared: a dot of 1 gives alpha 1,
                // 0.75 gives 0.25, and 0.5 or less gives 0.
                float alpha = Mathf.Max(0, (Vector3.Dot(sunLight.forward, cloud.transform.forward) - 0.5f) * 2);
                alpha *= alpha;
                // The preset color is set first, then its alpha is replaced, so the preset's own
                // alpha never shows.
                cloud.GetComponent<Renderer>().material.color = ambient[ambientType].colorClouds * brightness;
                Color color = cloud.GetComponent<Renderer>().material.color;
                color.a = alpha;
                cloud.GetComponent<Renderer>().material.color = color;
                float scale = Random.Range(cloudsSize.x, cloudsSize.y);
                // With a base of 10, width and height fall in 8..13 and depth is 5.
                cloud.transform.localScale = new Vector3(scale * Random.Range(0.8f, 1.3f), scale * Random.Range(0.8f, 1.3f), 0.5f * scale);
                cloud.transform.parent = group.transform;
            }
        }
        int spread = 700;
        // Integer Random.Range excludes the maximum, so rot is 0..359 and strips is 2..6 cirrus
        // strips.
        int rot = Random.Range(0, 360);
        int strips = Random.Range(2, 7);
        for (int i = 0; i < strips; i++)
        {
            // Strips use world positions within ±700 on x and z at height 350, independent of the
            // cubemap object.
            Vector3 pos = new Vector3(Random.Range(-spread, spread), 350, Random.Range(-spread, spread));
            GameObject cirrus = (GameObject)Instantiate(cirrusPrefab, pos, Quaternion.identity);
            cirrus.transform.Rotate(-90, 0, 0);
            // All strips share rot plus up to 20 degrees, so they run roughly parallel.
            cirrus.transform.Rotate(0, 0, rot + Random.Range(0, 20f));
            cirrus.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, 0.25f * Random.Range(1, 4)));
            // The integer range gives 190..549, and the x scale is four times that.
            float scale = Random.Range(190, 550);
            cirrus.transform.localScale = new Vector3(scale * 4, scale, scale);
            // Strips attach to the last cloud group, so they are removed with the same root.
            cirrus.transform.parent = group.transform;
        }

        Destroy(cloudsPrefab);
        Destroy(cirrusPrefab);
    }
}
