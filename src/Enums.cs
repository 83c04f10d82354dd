using UnityEngine;

// Party slots: 22 entries, the index into Party's colour, flag and friend tables.
// 0 white flag, 1..5 nations, 6..12 pirate clans, 13..14 clanless pirates, 15 team0,
// 16..19 net players (remapped per match), 20 orderRed, 21 the player.
public enum eParty
{
	whiteFlag = 0,
	british = 1,
	spain = 2,
	french = 3,
	denmark = 4,
	netherland = 5,
	pirate1 = 6,
	pirate2 = 7,
	pirate3 = 8,
	pirate4 = 9,
	pirate5 = 10,
	pirate6 = 11,
	pirate7 = 12,
	pirate8 = 13,
	pirate9 = 14,
	team0 = 15,
	netPlayer1 = 16,
	netPlayer2 = 17,
	netPlayer3 = 18,
	netPlayer4 = 19,
	orderRed = 20,
	player = 21
}

// Shot first (0..3, CannonBattery's ammo order), then the 11 goods; Cargo's tables hold num entries.
// 5..11 are the civil goods whose prices change (firstPriceChangeCargo, numPriceChangeCargo).
public enum eCargo
{
	ball = 0,
	chainball = 1,
	crewball = 2,
	explball = 3,
	cannon = 4,
	barrelTrap = 5,
	wood = 6,
	cotton = 7,
	rum = 8,
	sailCloth = 9,
	metalTool = 10,
	crossbow = 11,
	tinBar = 12,
	copperBar = 13,
	oil = 14,
	num = 15
}

public enum eAmmo
{
	Ball = 0,
	Chainball = 1,
	Crewball = 2,
	Explball = 3
}

public enum eAI
{
	attack,
	escape,
	follow,
	stay,
	sailAway,
	cargo
}

public enum eShipMode
{
	sail,
	guns,
	cargo
}

// Same order as ShipDataElement's guns: 0 and 1 the sides, 2 front, 3 back.
public enum batteryDirection
{
	right = 0,
	left = 1,
	front = 2,
	back = 3
}

public enum hpType
{
	hull,
	sail,
	bow
}

// Ship classes from sloop up to total (Window_ShipTypes); a ship id is class*100 + number.
// cargo (the floating crate) comes after total.
public enum eShipType
{
	sloop = 0,
	cutter = 1,
	schooner = 2,
	lugger = 3,
	brigantine = 4,
	snow = 5,
	xebec = 6,
	brig = 7,
	corvette = 8,
	galeon = 9,
	flute = 10,
	frigate = 11,
	heavyFrigate = 12,
	fourthRate = 13,
	thirdRate = 14,
	secondRate = 15,
	firstRate = 16,
	manOfWar = 17,
	total = 18,
	cargo = 19
}

public enum eShipPurpose
{
	civil = 0,
	military = 1,
	premium = 2,
	cargo = 3
}

// BData's tables: 12 buildings, num means "none".
public enum eBuilding
{
	Warehouse = 0,
	Shipyard = 1,
	Lumbermill = 2,
	Farm = 3,
	Sailmaker = 4,
	Rummaker = 5,
	Tavern = 6,
	Shop = 7,
	Church = 8,
	Brothel = 9,
	Casino = 10,
	Forge = 11,
	num = 12
}

public enum eManifest
{
	ship = 0,
	building = 1
}

public enum eRadarColor
{
	white,
	red,
	green,
	blue
}

public enum eSlider
{
	resolution,
	graphics,
	SettingsLOD,
	fx,
	sfxVolume,
	windSound,
	helperMoveAmount,
	num
}

public enum eCheck
{
	fx,
	sfx,
	smoke,
	windSound,
	steering_accelerometer,
	num
}

// A ship's upgrade flags (Manifest.upgrade, ShipDataElement.upgrade); index into Upgrade's 32 flags.
// Mines and Oil are read from the player's flags and sit on free skill slots there.
public enum eUpgrade
{
	none = 0,
	board1 = 1,
	board2 = 2,
	cannons1 = 15,
	cannons2 = 16,
	Mines = 17,
	Oil = 18,
	crew1 = 20,
	crew2 = 21,
	falconet1 = 22,
	falconet2 = 23,
	mortar = 24,
	mortar2 = 25,
	cannonFront = 26,
	cannonBack = 27
}

// The player's skill flags (Player.upgrade), index into Upgrade's 32 flags; 0 is always owned.
public enum eUpg
{
	none = 0,
	sailTraining = 1,
	tradeTraining = 2,
	gunnery = 6,
	mortarReload = 7,
	mortarDamage = 8,
	boarding1 = 9,
	boarding2 = 10,
	builder = 14,
	mines = 17,
	oil = 18,
	repairHull = 19,
	repairSail = 20,
	mountCannon = 21,
	architect1 = 23,
	boardingFight = 24,
	architect2 = 27
}

// Treasure island cells: 0..10 landmarks with a prefab, 11 and above passable (TreasureIsland's 16-entry legend).
public enum eObstacle
{
	stone = 0,
	palm = 1,
	bigPalm = 2,
	rock = 3,
	tree = 4,
	palm2 = 5,
	palm3 = 6,
	barrel = 7,
	crate = 8,
	mast = 9,
	palm4 = 10,
	blocked = 11,
	start = 12,
	end = 13,
	mark = 14,
	free = 15
}

public enum eLoc
{
	island = 0,
	town = 1
}

public enum eMultiGameType
{
	eMultiGameTypePvP = 0,
	eMultiGameTypePvE = 1
}

public enum MultiplayerTeam
{
	TeamA = 0,
	TeamB = 1
}

public enum SailType
{
	square,
	trapez,
	gafel
}

public enum RigSegment
{
	bow,
	main,
	stern
}

public enum IAPItemType
{
	InAppPurchase,
	GoldPrice,
	FreeDailyReward,
	FreeWatchRewardVideoAd
}
