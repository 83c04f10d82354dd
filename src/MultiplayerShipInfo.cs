/*
 * Describes one ship chosen for multiplayer; Copy overwrites all four fields from another
 * instance.
 */
using System;

[Serializable]
public class MultiplayerShipInfo
{
	public eShipType type;

	public int localIndex;

	public int uid;

	public string save;

	public virtual void Copy(MultiplayerShipInfo val)
	{
		type = val.type;
		localIndex = val.localIndex;
		uid = val.uid;
		save = val.save;
	}
}
