using UnityEngine;

// A light preset of the sea scene (SceneBuilder picks one by the hour).
[System.Serializable]
public class Ambient
{
	public Color colorAmbient;
	public Color colorLight;
	public Color colorSky;
	public Color colorSkySun;
	public Color colorHorizon;
	public Color colorHorizonSun;
	public Color colorWater;
	public Color colorWaterNoSurf;
	public Color colorClouds;
	public int specularPower = 64;
	public float specularWave = 1;
	public float sunAngleV = 30;
	public float sunAngleH;
	public float sunAngleHBase;
	public float sunAngleHTown;
	public float sunAngleHOW;
	public float fogStart = 100;
	public float fogEnd = 300;
}
