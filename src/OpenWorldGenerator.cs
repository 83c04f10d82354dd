using UnityEngine;

[System.Serializable]
public class OpenWorldGenerator : MonoBehaviour {
	////////////////////
	// ссылка на объект с генератором берега. Когда мы переходим в рандомный мир, надо создавать и активировать объект. Перед уходом - деактивировать.
	public GameObject shoreGeneratorPrefab;
	// персонаж игрока. Мы перемещаем его в случайное место, после того, как создали берег
	public Transform startPlayer;
	////////////
	// сам объект с генератором берега. Мы его деактивировали в префабе, а здесь нам надо создать эту штуку и заставить её работать.
	private GameObject shore; 
	private Vector3 shoreScenePos; // позиция по которой мы вызвали генерацию берега. Запоминаем.
	public float shoreSize = 2000.0f; // размер берега. именно Уде размер, потому что генератор работает в квадратах
	public static float mapMul = 0.1f; // на сколько уменьшен размер карт (позиции плеера). 0.1 = 10% 
	public static float mapMulUI = 0.1f; // на сколько уменьшен размер карты (позиция плеера) в строчке UI
	////////////
	// размер карты плеера, в единицах юнити. 0.3 примерно 300 метров. Эта переменная нужна для перемещения острова плеера вслед за ним.
	public float mapSize = 0.3f;
	////////////
	public static OpenWorldGenerator instance; // наш генератор. Нужен, чтобы к нему обращаться из других мест.
	////////////
	private float checkShipTime; // следующего время, когда надо проверить корабли
	////////////
	// если игрок вышел из-под берега. мы запоминаем сюда id последнего сокровища из этого мира.
	private int prevTreasureIslandId;
	public static int s_prevTreasureIslandId;
	////////////////////////////////////
	// летающий ящик и моряк
	public GameObject floatingCrate;
	public static GameObject floatingCratePrefab;
	public float gTime;
	////////////
	public GameObject survivor;
	public static GameObject survivorPrefab;
	public float suTime;
	////////////////////////////////////
	// другие корабли, которые плавают вокруг
	public float sTime; // время следующей проверки
	public Ship[] otherShipArr; // массив кораблей, которые генерировались
	//////////////////////////////////////////////////////////////////
	// прибрежный город в мире
	public GameObject town; // если есть в локации рядом, мы сюда ставим превращённый в систему точек с эффектами город из префабов		
	public GameObject hiddenTown; // если есть в локации рядом, мы сюда ставим превращённый в систему точек с эффектами город из префабов
	public static GameObject townPrefab;
	public static GameObject hiddenTownPrefab;
	public static Location townLocation; // если рядом с Player есть город, мы устанавилваем полученную локацию сюда
	// остров в мире
	public GameObject island; // если есть в локации рядом, мы сюда ставим пальмы
	public static GameObject islandPrefab;
	public static LayerMask islandLayerMask = LayerMask.GetMask("Island");
	//////////////////////////////////////////////////////////////////
	// остров сокровищ в мире
	public GameObject treasureIsland;
	public GameObject prevTreasureIsland;
	public static GameObject treasureIslandPrefab;
	//////////////////////////////////////////////////////////////////
	// затонувший корабль
	public GameObject wreck; // затонувший корабль в случайном месте
	public GameObject[] wreckPrefab;
	private Ship ship;

	/////////////////////////////////////////// при создании объекта
	public virtual void Awake()
	{
		// The id handed over before this scene loaded is taken once and cleared, so a later world
		// starts without it unless SetPrevTreasureIslandId is called again.
		prevTreasureIslandId = s_prevTreasureIslandId;
		s_prevTreasureIslandId = 0;
		//
		instance = this;
		//
		shoreGeneratorPrefab.SetActive(false);
		shore = (GameObject)GameObject.Instantiate(shoreGeneratorPrefab, new Vector3(0,-4,0), Quaternion.identity);
		shore.SetActive(true);
		// 
		Generate();
		// - - - - - - - - - - - -
		startPlayer.position = GetFreeRandomPointAround(Vector3.zero, 1300, 100);
		// - - - - - - - - - - - - - - - - -
		otherShipArr = new Ship[3];
		// Staggered first timers: castaway after 50 to 300 seconds, other ships after 20 to 150,
		// ship checks after about 2 seconds.
		suTime = Time.time + UnityEngine.Random.Range(50,300);
		sTime = Time.time + UnityEngine.Random.Range(20,150);
		checkShipTime = Time.time+2.31f;
	}
	//
	public static void SetPrevTreasureIslandId( int id )
	{
		s_prevTreasureIslandId = id;
	}
    //
    public virtual void OnEnable()
    {
		// OnEnable also runs before Awake on first activation, when shore is still null; the check
		// keeps Generate from running without a shore.
		if(shore) Generate();
	}
	//////////////////////////////////////// сделать МИР ///////////////////////
		public virtual void Generate()
		{
			// Remembering the offset lets Update detect when the camera world has shifted and
			// regenerate only then.
			shoreScenePos = CameraMovement.worldOffset;
			// ###############
			Vector2 playerArea = OpenWorld.PositionFromLocation(Player.area);
			// посчитаем положение начала координат для мира локации Прибежище 
			// координаты начала - это координаты левого нижнего угла старта игры. А у нас в преобразованной карте сравнение с правым верхним углом.
			// поэтому нам надо вычислить разницу угловых координат
			float oldLeftAngleCorner = 660f/2048; // где координата по X-оси, которая была обычной координатой для углов игры. правда, мы её в преобразовнную 
			// карту перенесли в соотвествии с потклонением
			float oldUpAngleCorner = 1364f/2048; // где координата по Y-оси, которая була обычной координатой для углов игры
			// правый верхний угол 
			float newLeftAngleCorner = 1994f/2048; // где координата по X-оси, которая была обычнйо координатой для углов игры
			float newUpAngleCorner = 418f/2048f; //, где координата по Y-оси, которая была обычнйо координатой для углов игры
			// теперь надо сравнить в игровых единицах координаты старых углов (которые раньше были равны разнице координат, сarea, которая равнялась началу координат, стоящие на них объекты
			// то есть сдвинуть работающую карту так, чтобы соответствующие старым углам координат, координаты были на одном месте
			// оба угла стоят на своих местах у нас. координаты изменилась только.
			float mulX = (newLeftAngleCorner - oldLeftAngleCorner) / (Map.GetLocationPos(139) - Map.GetLocationPos(190)).x;
			float mulY = (newUpAngleCorner - oldUpAngleCorner) / (Map.GetLocationPos(139)-Map.GetLocationPos(190)).y;
			// теперь, чтобы не уходить в бесконечные расчёты - просто просчитаем среднее
			mapMul = (mulX + mulY) / 2.0f;
			// UI scale maps scene units to player-map units: mapSize over the shore's size in map
			// units; with mapSize 0.3, shoreSize 2000 and mapMul 0.1 it is 0.3 / 200 = 0.0015.
			mapMulUI = mapSize / (shoreSize*mapMul);
			// итак, со старой картой покончили, центр левый нижний угод. можно менять.
			// разница координат прибежища от нижнего левого угла общей карты мира (не генерируемой) уже есть (playerArea)
			// **************
			Vector2 map = playerArea*mapMul + new Vector2(oldLeftAngleCorner, oldUpAngleCorner);
			// корректировка центра сдвигом в уменьшенных координатах перемещений от движения в локации
			map -= new Vector2(shoreScenePos.x, shoreScenePos.z) * mapSize / shoreSize;
			// -------------------
			// смешение края для детализированной прорисовки от мира к миру
			Vector2 rOffset = -( new Vector2( ( (shoreScenePos.x+shoreSize*100) % shoreSize), ((shoreScenePos.z+shoreSize*100) % shoreSize) ) ) / (1.0f*shoreSize);
			shore.transform.position = new Vector3(0,-4,0);
			// Settings are sent before GenerateGround, which reads them; changing this order would
			// build ground with stale center, scale or size.
			shore.SendMessage("SetCenter", map);
			shore.SendMessage("SetScaleXZ", mapSize); // выставим для корректного второго 
			shore.SendMessage("SetSize", shoreSize);
 			shore.SendMessage("SetROffset", rOffset);
			shore.SendMessage("GenerateGround");
			// размещение Прибежища на карте, если рядом есть остров Прибежище
			GenerateTown();
			// размещение соседнего острова на карте, если он есть
			GenerateIslandLocation();
			// ## новая затея 18.10 - генерация острова сокровищ, для которого игрок взял карту сокровищ
			GenerateTreasureIsland();
			// ## новая затея 18.10 - генерация удвленного крайовертного пальмового пляжа в случайном месте
			shore.SendMessage("GeneratePalms");
			// - - - - - - - - - - - - - - - -
			Mission_UI.EnableMap();
		}
	///////////////////////////////////  функции /////////////////////////////////
	// получить смешение для точки игрока на карте
	public static Vector3 GetPlayerMapOffset()
	{
		// Returns zero when no generator exists, so callers need not check the instance.
		if(instance) return new Vector3( instance.shoreScenePos.x, instance.shoreScenePos.z, 0.0f ) * mapMulUI;
		else return Vector3.zero;
	}
	
	public virtual void Update()
	{
		// Vector3 inequality is approximate, so tiny float drift in the offset does not trigger a
		// rebuild.
		if(CameraMovement.worldOffset != shoreScenePos)
		{
			Generate();
			GenerateWreck(); // # временная генерация затонувшего корабля или сам остров
		}
		////////////////////////////////////// другие корабли
		if (sTime < Time.time) {
           // Slot 0 is refreshed every cycle; slots 1 and 2 only with 40 % and 15 % chance.
           sTime = Time.time + 99.3f;

           OtherShip(0);
           if (UnityEngine.Random.Range(0, 100) < 40)
           	OtherShip(1);
           if (UnityEngine.Random.Range(0, 100) < 15)
           	OtherShip(2);
	    }
		////////////////////////////////////////// летающий ящик
	    Ship ship;
		if (gTime < Time.time) {
           gTime = Time.time + 44.2f;
           if (!floatingCratePrefab)
           		floatingCratePrefab = (GameObject)Resources.Load("FloatingCrate");
           if (!floatingCrate)
           		floatingCrate = (GameObject)GameObject.Instantiate(floatingCratePrefab, new Vector3(5000, 0, 0), Quaternion.identity);
           		
           ship = ShipControl.GetShip();
           if (ship) {
               // The crate is moved ahead of the ship only once it is over 1200 units away, so a
               // crate still within reach stays where it is.
               if ((floatingCrate.transform.position - ship.transform.position).magnitude <= 1200) {
               } else {
                   floatingCrate.transform.position = ship.transform.position + ship.transform.forward * 1000 + ship.transform.right * UnityEngine.Random.Range(-350, 350);
               }
           }
	    }
	    //////////////////////////////////////// летающий пловец
	    if (suTime < Time.time) {
           // The castaway returns about every 17 minutes, moved 800 units ahead if more than 1100
           // units away.
           suTime = Time.time + 1020 + 0.3f;

           if (!survivorPrefab)
           		survivorPrefab = (GameObject)Resources.Load("FloatingSailor");
           if (!survivor)
           		survivor = (GameObject)GameObject.Instantiate(survivorPrefab, new Vector3(5000, 0, 0), Quaternion.identity);
           		
           ship = ShipControl.GetShip();
           if (ship) {
               if ((survivor.transform.position - ship.transform.position).magnitude <= 1100) {
               } else {
                   survivor.transform.position = ship.transform.position + ship.transform.forward * 800 + ship.transform.right * UnityEngine.Random.Range(-300, 300);
               }
           }
      	}
      	////////////////////////////// время проверок кораблей
		if(checkShipTime < Time.time)
		{
			checkShipTime = Time.time+2.31f;
			CheckShips();
			CheckPlayerShips();
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	public virtual Vector3 GetRandomPointAround( Vector3 pos, float radius )
	{
        // Both components are at least 1, so the direction lies in the first quadrant before the
        // random sign flips pick one of four quadrants.
        Vector3 result = new Vector3( UnityEngine.Random.Range(1f,100f), 0, UnityEngine.Random.Range(1f,100f) ).normalized * radius;
        if(UnityEngine.Random.Range(0,2)>0) result.x = result.x * -1;
        if(UnityEngine.Random.Range(0,2)>0) result.z = result.z * -1;
        return pos + result;
	}
	
	public virtual Vector3 GetFreeRandomPointAround( Vector3 pos, float maxSearchRadius, float sphereRadius )
	{
		Vector3 result = pos;
		Vector3[] directions = 
		{
    		new Vector3(-1,0,0),new Vector3(1,0,0),
    		new Vector3(0,0,-1),new Vector3(0,0,1),
    		new Vector3(-1,0,1)*0.7f,new Vector3(-1,0,-1)*0.7f,
    		new Vector3(1,0,1)*0.7f,new Vector3(1,0,-1)*0.7f,
		};
		RaycastHit hitInfo;
		Vector3 offsetPos;
		// Each pass shrinks the clearance sphere by 20 % until it is 10 units or less, trading
		// clearance for the chance of finding water.
		for(float searchRadius = sphereRadius; searchRadius > 10; searchRadius = searchRadius*0.8f)
		{
			for(int r = 10; r < maxSearchRadius; r = r+50)
			{
				for(int i=0; i<directions.Length; i++)
				{
					offsetPos = pos + r*directions[i];
					// Casting down from height 900 over 955 units reaches below sea level, so any
					// collider at the point counts as occupied.
					offsetPos.y = 900;
			        if (!Physics.SphereCast(offsetPos, searchRadius, -Vector3.up, out hitInfo, 955)) {
						offsetPos.y = 0;
						return offsetPos;
					}
				}		
			}
		}
		// Vector3.zero means no free point was found; callers treat it as failure, so a genuinely
		// free origin is indistinguishable.
		return Vector3.zero;
	}
	
	////////////////
	public static bool IsPointOnIsland( Vector3 pos )
	{
		// A static initializer can run before layers are usable and yield 0, so the mask is
		// resolved again on demand.
		if(islandLayerMask.value < 1) islandLayerMask = LayerMask.GetMask("Island");
		pos.y = 900;
        return Physics.Raycast(pos, -Vector3.up, 900, islandLayerMask);
	}
	
	////////////////
	public virtual void CheckShips()
	{
		for(int i=0; i<otherShipArr.Length; i++)
		{
			Ship otherShip = otherShipArr[i];
			if(otherShip && IsPointOnIsland(otherShip.transform.position)) Destroy(otherShip.gameObject);
		}
	}
	
	public virtual void CheckPlayerShips()
	{
		Ship[] ships = ShipControl.GetShips();
		Ship playerShip = ShipControl.GetShip();
		Location township = null;
		for(int i=0; i<ships.Length; i++)
		{
			Ship ship = ships[i];
			// Any non-player fleet ship more than 1300 units from the player is sent back to the
			// nearest town or base; at most one per check.
			if(ship && ship != playerShip && !(Vector3.Magnitude(ship.transform.position - playerShip.transform.position) <= 1300 ) )
			{
				// если townlocation нету, найдём его
				if(!township) township = Map.FindNearestAvailableTownOrBaseToPlayerPosition(); // townlocation
				// Without a port the ship is left in the world rather than lost.
				if(!township) return; // если и так не нашли, то выходим
				ship.manifest.activeShip = false;
				ship.manifest.area = township.area;
				Mission_UI.MessageBox(Trl.GetFormat("tShipReturnedToPort", ""+ship.manifest.myName), false, null);
				Destroy( ship.gameObject );
				break;
			}
		}
	}
	
	// =================================================== ДРУГИЕ-КОРАБЛИ
    public virtual void OtherShip(int index)
    {
    	Ship ship = ShipControl.GetShip();
    	if(!ship) return;
        Ship otherShip = otherShipArr[index];
        if(otherShip)
        {
        	// если этот корабль уже далеко, то пропадём в небытие, деактивируем 
         	if (otherShip.transform.position.magnitude > 1300) {
         		Destroy(otherShip.gameObject);
         	}
        }
        // иначе будем создавать новый
        else
        {
            int shipID;
            eParty party;
            eAI AI;
            // Odds: 60 % civilian, 10 % pirate, 30 % military.
            if (UnityEngine.Random.Range(0, 10) > 3) {
                // активируем гражданский
                shipID = ShipData.GetCivilShip(Player.maxMap);
                party = Party.GetRandomParty();
            }
            else {
            	if (UnityEngine.Random.Range(0, 4)==0) {
            		party = Party.GetRandomPirateParty();
            		shipID = ShipData.GetPirateShip(Player.maxMap);
            	} else {
            		party = Party.GetRandomParty();
                	shipID = ShipData.GetMilitaryShip(Player.maxMap);
                }
            }
            AI = eAI.escape;
            // Spawns about 900 units ahead of the player, searching up to 350 units around that
            // point for clear water.
            Vector3 pos = GetFreeRandomPointAround(ship.transform.position + ship.transform.forward * 900 + ship.transform.right * UnityEngine.Random.Range(-300.0f, 300.0f), 350, 40);
            if(pos == Vector3.zero) return;
            Manifest manifest = new Manifest();
            manifest.Init(eManifest.ship, shipID);
            manifest.SpawnShip(pos, 0.0f);
            otherShip = manifest.ship;
            manifest.ship.SetParty(party);
            manifest.ship.gameObject.SendMessage("SetBehaviour", AI );
            manifest.ship.SetColor(Mission.GetMilitaryColor(party));
            otherShipArr[index] = otherShip;
        }
    }
    
    /////////////////////////// прибрежный город
    // создаём Прибежище, остров-поселение, в мире на карте, если оно там есть
    public virtual void GenerateTown()
    {
    	if(!townPrefab)
    		townPrefab = (GameObject)Resources.Load("Area/OpenWorldTown");
    	if(!hiddenTownPrefab)
    		hiddenTownPrefab = (GameObject)Resources.Load("Area/OpenWorldTownHidden");
    	if(!town)
    		town = (GameObject)GameObject.Instantiate(townPrefab, Vector3.zero, Quaternion.identity);
    	if(!hiddenTown)
    		hiddenTown = (GameObject)GameObject.Instantiate(hiddenTownPrefab, Vector3.zero, Quaternion.identity);
    	// Both town variants are hidden first so a town left from the previous world does not
    	// linger when none is near.
    	if(town) town.SetActive(false);
    	if(hiddenTown) hiddenTown.SetActive(false);
    	// найдём локацию
    	Location location = Map.FindNearestLocationToPlayerPosition(25); 
    	if(!location) location = Map.GetLocation(Player.area);
    	townLocation = null;
    	if(!location || location.type != eLoc.town) return;
    	townLocation = location;
    	// - - - - - 
    	Window_OpenWorldLocations.location = location;
    	// - - - -
    	Vector3 v0 = Map.GetLocationPos(location.area);
    	Vector3 v1 = Map.GetLocationPos(Player.area);
        v0 = v0 - v1;
        // Map positions are 2D; Y becomes scene Z and height is zeroed, then dividing by the UI
        // scale turns map distance into scene units.
        v0.z = v0.y;
        v0.y = 0;
        // в это место будем ставить остров
        Vector3 v = v0 / mapMulUI;
		v = v + shoreScenePos; 
		v.y=0;
		if(location.hiddenTown)
		{
			hiddenTown.SetActive(true);
			hiddenTown.transform.position = v;
		}
		else
		{
			town.SetActive(true);
			town.transform.position = v;
		}
    }
    
    // создаём остров, рядом с игроком, в мире на карте, если такое есть
    public virtual void GenerateIslandLocation()
    {
		if(!islandPrefab) 
			islandPrefab = (GameObject)Resources.Load("Area/OpenWorldIsland");
    	// найдём локацию
    	Location location = Map.FindNearestLocationToPlayerPosition(25); 
    	if(!location) location = Map.GetLocation(Player.area);
    	// A town location is placed by GenerateTown, so no island is shown for it here.
    	if(!location || location.type == eLoc.town) 
    	{
    		if(island) island.SetActive(false);
    		return;
    	}
    	if(!island)
    		island = (GameObject)GameObject.Instantiate(islandPrefab, Vector3.zero, Quaternion.identity);
    	// - - - -
    	Vector3 v0 = Map.GetLocationPos(location.area);
    	Vector3 v1 = Map.GetLocationPos(Player.area);
        v0 = v0 - v1;
        v0.z = v0.y;
        v0.y = 0;
        // в это место будем ставить остров
        Vector3 v = v0 / mapMulUI;
		v = v + shoreScenePos; 
		v.y=0;
		island.SetActive(true);
		island.transform.position = v;
    }
    ///////////////////////////
    public virtual void GenerateTreasureIsland()
    {
    	if(!treasureIslandPrefab)
    		treasureIslandPrefab = (GameObject)Resources.Load("Area/OpenWorldTreasureIsland");
    	Location location; 
    	Vector3 v0, v1, v;
    	if(Player.HaveTreasureMap()) 
    	{
    		// найдём его
    		location = Map.FindTreasureIslandById(Player.currTreasureIslandId);
    		if(location)
    		{
    			if(!treasureIsland)
    				treasureIsland = (GameObject)GameObject.Instantiate(treasureIslandPrefab, Vector3.zero, Quaternion.identity);
    			// - - - -
    			v0 = Map.GetLocationPos(location);
    			v1 = Map.GetLocationPos(Player.area);
 		       v0 = v0 - v1;
    		    v0.z = v0.y;
    		    v0.y = 0;
    		    // в это место будем ставить остров
    		    v = v0 / mapMulUI;
				v = v + shoreScenePos; 
				v.y = 0;
				treasureIsland.SetActive(true);
				treasureIsland.transform.position = v;
    		}
    		else if(treasureIsland) treasureIsland.SetActive(false);
    	}
    	else  if(treasureIsland) treasureIsland.SetActive(false);
    	// * * * * * * * * * * * * * * * * * * * * 
    	if(prevTreasureIslandId>0)
    	{
    		// найдём его
    		location = Map.FindTreasureIslandById(prevTreasureIslandId);
    		if(location)
    		{
    			if(!prevTreasureIsland)
    				prevTreasureIsland = (GameObject)GameObject.Instantiate(treasureIslandPrefab, Vector3.zero, Quaternion.identity);
    			// - - - -
    			v0 = Map.GetLocationPos(location);
    			v1 = Map.GetLocationPos(Player.area);
 		       v0 = v0 - v1;
    		    v0.z = v0.y;
    		    v0.y = 0;
    		    // в это место будем ставить остров
    		    v = v0 / mapMulUI;
				v = v + shoreScenePos; 
				v.y = 0;
				prevTreasureIsland.SetActive(true);
				prevTreasureIsland.transform.position = v;
    		}
    		else if(prevTreasureIsland) prevTreasureIsland.SetActive(false);
    	}
    	else  if(prevTreasureIsland) prevTreasureIsland.SetActive(false);
    }
    /////////////// ОСТАНКИ КОРАБЛЯ!!!
    public virtual void GenerateWreck()
    {
    	ship = ShipControl.GetShip();
    	if(wreck  && ship)
        {
        	// A wreck farther than 2500 units is destroyed so a new one can be made nearer.
        	if((wreck.transform.position - ship.transform.position).magnitude > 2500)
         		Destroy(wreck);
        }
        if(wreck || !ship) return;
        float angle, radians;
        // Tries angles 22.5 degrees apart on alternating sides of the heading, 7 steps each way,
        // until a sideways cast hits something.
        for (angle = 22.5f; angle < 180; angle = angle + 22.5f) {
            // 0.0174532925 converts degrees to radians.
            radians = (ship.transform.eulerAngles.y + angle) * 0.0174532925f;
                    
            if(TryCreateAtAngle(radians))return;
            radians = (ship.transform.eulerAngles.y - angle) * 0.0174532925f;
            if(TryCreateAtAngle(radians))return;
        }
    }
    //
    public virtual bool TryCreateAtAngle(float radians)
    {
	    Vector3 dir = new Vector3(Mathf.Sin(radians), 0, Mathf.Cos(radians));
        Vector3 side = new Vector3(-dir.z, 0, dir.x);
        Vector3 origin = ship.transform.position + 1400 * dir;
        origin.y = -3;            
        RaycastHit hit;
        // Casts along the perpendicular at depth -3 from a point 1400 units out; the first
        // collider hit, typically the shore, becomes the wreck site.
        if (Physics.SphereCast(origin, 0.5f, side, out hit, 555)) {
            CreateWreck(hit.point);
            return true;
        }
        if (Physics.SphereCast(origin, 0.5f, -side, out hit, 555)) {
            CreateWreck(hit.point);
            return true;
        }
        return false;
	}

    public virtual void CreateWreck(Vector3 pos)
    {
        int rnd = UnityEngine.Random.Range(0, wreckPrefab.Length);
        wreck = (GameObject)GameObject.Instantiate(wreckPrefab[rnd], pos, Quaternion.identity);
        wreck.transform.Rotate(0, UnityEngine.Random.Range(0, 180), 0);
        wreck.transform.Rotate(UnityEngine.Random.Range(-25, 25), 0, 0);
        wreck.transform.Rotate(0, 0, UnityEngine.Random.Range(-90, 90));
    }
}
