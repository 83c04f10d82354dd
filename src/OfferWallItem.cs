/*
 * Serializable data holders for offer-wall entries and their cached icon textures; every string
 * field of OfferWallItem starts empty instead of null.
 */
using UnityEngine;
using System;

[Serializable]
public class OfferWallItem
{
	public string id;
	public string bundleID;
	public string installLink;
	public string name;
	public string description;
	public string iconFile;
	public int goldReward;
	public bool installedCheckReceived;
	public bool installed;
	public bool rewarded;
	public Texture iconTexture;
	public bool iconTextureDownloadFailed;
	public OfferWallItem()
	{
		id = string.Empty;
		bundleID = string.Empty;
		installLink = string.Empty;
		name = string.Empty;
		description = string.Empty;
		iconFile = string.Empty;
	}
}
[Serializable]
public class OfferTextureCache
{
	public string iconFile;
	public Texture iconTexture;
	public OfferTextureCache(string file, Texture texture)
	{
		// The empty default is overwritten right away, so a null file leaves iconFile null.
		iconFile = string.Empty;
		iconFile = file;
		iconTexture = texture;
	}
}
