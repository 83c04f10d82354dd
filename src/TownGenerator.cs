/*
 * Builds a town from prefab templates. Bank, side and wall pieces go under one copy of root
 * (rootW), and church and house blocks under another (rootB). Init seeds Unity's global Random,
 * picks a layout from Player.area and lays pieces out along x. It then centres both copies and
 * sends each MergeMeshNow. CreateHouse reads buildingRow, floorMin and floorMax, so these must be
 * set before CreateBlock runs.
 */
using UnityEngine;
using System.Collections;

public class TownGenerator : MonoBehaviour {

	public GameObject block;
	public int seed;
	public Vector2 scaleRange= new Vector2 (1.3f, 1.6f);
	float bankSize= 30;
	float streetWidth= 27;
	int floorMin;
	int floorMax= 3;
	int buildingRow;
	/// <summary>
	/// Row z positions, indexed by row: posZ for the bank and wall rows, posZh for the three
	/// building rows.
	/// </summary>
	int[] posZ= new int[ 3 ] { -32, -59, -88 };
	int[] posZh= new int[ 3 ] { -15, -50, -80 };
	GameObject rootW;
	GameObject rootB;
	public GameObject root;
	public GameObject flag;
	public GameObject[] bank;
	public GameObject[] wall;
	public GameObject[] church;
	public GameObject[] side;

	/// <summary>
	/// Shared by every RandomIndex caller, so consecutive picks differ even between different
	/// prefab lists.
	/// </summary>
	public int lastR = -1;


	public IEnumerator Start () {
		seed= Player.area;
		yield return null;

		Init();
	}

	public void InitRandom () {
		seed ++;
		Init();
	}

	/// <summary>
	/// For counts of 2 or more it redraws until the result differs from the last pick. For example,
	/// after a 1, RandomIndex(3) gives only 0 or 2. Smaller counts leave lastR untouched.
	/// </summary>
	public int RandomIndex( int count){
		if( count < 2) return Random.Range( 0 , count );
		
		int pick = lastR;
		while (pick == lastR) pick = Random.Range( 0 , count);
		lastR = pick;
		return pick;
	}
	public float RandomFloat( float max){
		return Random.Range( 0 , max);
	}
	
	public float RandomRange( float a , float b){
		return Random.Range( a , b);
	}
	
	public float RandomScale(){
		return Random.Range( scaleRange.x , scaleRange.y);
	}

	public void Init () 
	{
		// Fixes the sequence of Random draws that the rest of the build consumes.
		Random.seed= seed;
		block.SetActive (false);

		// Removes the previous build so repeated Init calls replace the town instead of adding to
		// it.
		if (rootW)
			Object.DestroyImmediate (rootW);

		if (rootB)
			Object.DestroyImmediate (rootB);

		rootW = (GameObject)Instantiate (root);
		rootB = (GameObject)Instantiate (root);

		root.SetActive (false);
		rootW.SetActive (true);
		rootB.SetActive (true);
		
		foreach (GameObject g in bank)
			g.SetActive (false);
		
		foreach (GameObject g in wall)
			g.SetActive (false);
		
		foreach (GameObject g in side)
			g.SetActive (false);

		flag.transform.localPosition= new Vector3 (0, 25, 13);

		int blocksAlong = 0;
		int rows = 0;
		// Layout by area modulo 5: e.g. r = 3 gives 6 front pieces, 3 rows and floors 0 to 2.
		int r = Player.area % 5;
		if (r == 0) {
			blocksAlong= 3;
			rows= 2;
			floorMax= 0;
			floorMin= 0;
		} else if (r == 1) {
			blocksAlong= 5;
			rows= 2;
			floorMax= 1;
			floorMin= 0;
		} else if (r == 2) {
			blocksAlong= 4;
			rows= 3;
			floorMax= 1;
			floorMin= 0;
		} else if (r == 3) {
			blocksAlong= 6;
			rows= 3;
			floorMax= 2;
			floorMin= 0;
		} else if (r == 4) {
			blocksAlong= 8;
			rows= 3;
			floorMax= 2;
			floorMin= 1;
		}

		// Uses the count before the graphics adjustment, so the slider changes the piece count but
		// not the street width.
		streetWidth = 20 + blocksAlong;
		if (MUI_data.GetFloat( eSlider.graphics) < 0.3f) blocksAlong= Mathf.Max( 3 , blocksAlong-2 );
		if (MUI_data.GetFloat( eSlider.graphics) > 0.9f) blocksAlong++;
		float[] height= new float[4];
		height[0]= 6.5f;
		float blockLength= RandomRange( 20 , 35);
		// Example: 6 pieces span 180. With blockLength 25 and streetWidth 26, (int)(180 / 51) = 3
		// blocks, and blockLength becomes 180 / 3 - 31.2 = 28.8.
		int blocksAcross= (int)( blocksAlong * bankSize * 1f / ( blockLength+streetWidth ));
		blockLength= blocksAlong * bankSize * 1f / blocksAcross  - streetWidth*1.2f;
		Vector3 pos= transform.position;
		
		pos.x-= (bankSize/2);
		pos.y= height[0];
		pos.z= posZ[0];
		int maxBank= bank.Length;
		int maxSide= side.Length;
		GameObject piece = ( GameObject ) Instantiate( side[0] , pos , Quaternion.identity );
		piece.SetActive( true );
		piece.transform.parent= rootW.transform;
		pos.x+= (bankSize/2);
		
		for( int i=0 ; i < blocksAlong ; i ++){
			
			// The four middle pieces (indices 2 to 5 for 6 pieces) draw only from the first three
			// bank prefabs.
			if( i == blocksAlong/2 || i == blocksAlong/2 + 1 || i == blocksAlong/2 + 2 || i== blocksAlong/2-1)
				piece = ( GameObject ) Instantiate( bank[RandomIndex(3)] , pos , Quaternion.identity );
			else
				piece = ( GameObject ) Instantiate( bank[RandomIndex(maxBank)] , pos , Quaternion.identity );
			
			piece.SetActive( true );
			piece.transform.parent= rootW.transform;
			pos.x+= bankSize;
		}
		
		pos.x-= (bankSize/2);
		piece = ( GameObject ) Instantiate( side[1] , pos , Quaternion.identity );
		piece.SetActive( true );
		piece.transform.parent= rootW.transform;
		
		for( int h = 1 ; h < rows ; h++){
			
			int max= wall.Length;
			
			pos= transform.position;
			pos.z= posZ[h];
			// Each wall row sits at least as high as the row in front of it, raised to the ground
			// hit by a downward ray at its z.
			height[h]= Mathf.Max( height[h-1] , GetY( new Vector3(0 , 200 , pos.z )) );
			
			pos.y= height[h];
			
			
			pos.x-= bankSize;
			pos.x+= bankSize;
			
			for( int i=0 ; i < blocksAlong ; i ++){
				
				piece = ( GameObject ) Instantiate( wall[RandomIndex(max)] , pos , Quaternion.identity );
				piece.SetActive( true );
				piece.transform.parent= rootW.transform;
				pos.x+= bankSize;
			}
			
		}
		
		
		
		pos= transform.position;
		
		// The church never goes in the first or last block while there are at least 3; with
		// fewer it takes the last.
		int blocksFrontK = Mathf.Min( 1 +  RandomIndex( blocksAcross -2) , blocksAcross -1 );
		
		// Row 0 houses get balconies and doors, row 1 doors only, and row 2 neither.
		buildingRow= 0;
		
		for( int k= 0 ; k < blocksAcross ; k ++){
			
			pos.x= transform.position.x + k * ( blockLength + streetWidth );
			pos.y= height[0];
			pos.z= posZh[0];
			
			if( k == blocksFrontK ){
				pos= CreateChurch( pos , blockLength );
			}else{
				pos= CreateBlock( pos , blockLength, true );
			}
		}
		
		
		// The second row has one block fewer and drops the 1.2 factor, e.g. 180 / 2 - 26 = 64.
		if (blocksAcross > 1)
			blocksAcross--;

		blockLength= blocksAlong * bankSize *1f / blocksAcross  - streetWidth;
		pos= transform.position;
		pos.z= posZh[1];
		pos.y= height[1];
		
		buildingRow= 1;
		for( int k= 0 ; k < blocksAcross ; k ++){
			pos.x= transform.position.x + k * ( blockLength + streetWidth );
			pos= CreateBlock( pos , blockLength , false );
		}
		
		buildingRow= 2;
		
		if (rows > 2) {
			pos= transform.position;
			pos.z= posZh[2];
			// The back row adds a floor to both limits, and when more than one block remains it
			// also drops one more and shifts right by half a block.
			floorMax++;
			floorMin++;
			pos.y= height[2];
			
			int shift= 0;

			if (blocksAcross > 1) {
				blocksAcross--;
				shift= (int)(blockLength/2);
			}
			for( int i= 0 ; i < blocksAcross ; i ++){
				pos.x= shift + transform.position.x + i * ( blockLength + streetWidth );
				pos= CreateBlock( pos , blockLength , false);
			}
		}
		
		foreach (GameObject g in bank)
			g.transform.parent= null;
		
		foreach (GameObject g in wall)
			g.transform.parent= null;

		// Moves both copies left by half the front width (6 * 30 / 2 = 90) to centre the town.
		float x= rootW.transform.position.x - (blocksAlong*bankSize)/2f;
		Vector3 rootPos = rootW.transform.position;
		rootPos.x = x;
		rootW.transform.position = rootPos;

		x= rootB.transform.position.x - (blocksAlong*bankSize)/2f;			
		rootPos = rootB.transform.position;
		rootPos.x = x;				
		rootB.transform.position = rootPos;

		rootW.SendMessage ("MergeMeshNow");
		rootB.SendMessage ("MergeMeshNow");
		
	}
	
	/// <summary>
	/// Faces the church forward, right or left, places it mid-block and returns pos at the block's
	/// end.
	/// </summary>
	public Vector3 CreateChurch( Vector3 pos , float length){
		
		Quaternion q= new Quaternion();
		
		int facing= RandomIndex(3);
		if( facing == 0)q= Quaternion.LookRotation( transform.forward );
		else if( facing == 1)q= Quaternion.LookRotation( transform.right );
		else q= Quaternion.LookRotation( -transform.right );
		
		pos.x+= length/2;
		
		GameObject building = ( GameObject) Instantiate( church[RandomIndex(church.Length)] , pos , q);
		building.SetActive( true );
		building.transform.parent= rootB.transform;
		pos.x+= length/2;
		
		return pos;
	}
	
	/// <summary>
	/// Fills the length with narrow forward-facing houses (7 * scale) or wide ones turned to -right
	/// (10 * scale). A narrow house is forced when less than 10 * scale remains. The last house,
	/// which leaves 6 * scale or less, gets a different side code. Corner houses are added only
	/// when full, which low graphics disables.
	/// </summary>
	public Vector3 CreateBlock( Vector3 pos , float length , bool full){
		
		Quaternion f= Quaternion.LookRotation( transform.forward );
		Quaternion b= Quaternion.LookRotation( -transform.right );
		
		if( MUI_data.GetFloat( eSlider.graphics) < 0.3f ) full= false;
		// dom z podworkiem
		float scale= RandomScale();
		
		
		if( full )CreateHouse( pos , f , scale , 8 );
		
		pos.z+= scale*5;
		pos.x-= scale*3.5f;
		
		scale= RandomScale();
		pos.z+= scale*3.5f;
		pos.x+= scale*5;
		
		CreateHouse( pos , b , scale , 3 );
		
		pos.x+= scale*5;
		pos.x+= 0.5f;
		
		int lastWide= 0;
		
		while( length > 6){
			
			
			scale= RandomScale();
			
			
			// jakis krok mniej niz 10 dlugosci popojedynczy dom
			if( length < 10 * scale || RandomIndex(2) > 0){
				
				
				// Example: at scale 1.5 and length 28.8, a narrow step leaves 18.3, which is above
				// 9, so side 1 is used.
				length-= 7 * scale;
				
				//skalowanie 3.5m
				pos.x+= 3.5f * scale;
				
				if( length > 6 * scale )CreateHouse( pos , f , scale , 1);
				else CreateHouse( pos , f , scale , 3);
				
				
				
				//skalowanie 3.5m
				pos.x+= 3.5f * scale;
				
				
				lastWide= 0;
				
			}else{
				
				length-= 10 * scale;
				
				
				pos.x+= 5 * scale;
				
				if( length > 6 * scale ) CreateHouse( pos , b , scale , 2);
				else CreateHouse( pos , b , scale , 6);
				
				
				
				pos.x+= 5 * scale;
			
				
				lastWide= 1;
				
			}
			
		}
		
		if( lastWide > 0)pos.z-=scale*3.5f;
		else pos.z-=scale*5;
		
		scale= RandomScale();
		pos.x-= scale*3.5f;
		pos.z-=scale*5;
		
		// dodatkowa dlugi
		if( full )CreateHouse( pos , f , scale , 2 );
		
		 pos.x+= scale*5;
		
		return pos;
	}
	
	public void CreateHouse( Vector3 pos , Quaternion rot , float scale , int side){
		
		
		// The block template was deactivated in Init, so each copy is activated and configured
		// before generator.Init.
		GameObject house= ( GameObject ) Instantiate( block , pos  , Quaternion.identity );
		house.SetActive( true );
		

		HouseGenerator generator= (HouseGenerator) house.GetComponent( typeof (HouseGenerator)  );
		generator.floorMin= Mathf.Min( floorMin , 2 );
		generator.floorMax= Mathf.Min( floorMax , 4 );
		generator.side= side;
		generator.scale= scale;
		if( buildingRow == 0){
			generator.balcony= true;
			generator.doors= true;
		}
		
		if( buildingRow == 1){
			generator.balcony= false;
			generator.doors= true;
		}
		
		if( buildingRow == 2){
			generator.balcony= false;
			generator.doors= false;
		}
		
		generator.Init();
		
		
		house.transform.rotation= rot;
		house.transform.parent= rootB.transform;
	}
	
	/// <summary>
	/// Casts down from y = 200 for 355 units and returns 0 on a miss.
	/// </summary>
	public float GetY( Vector3 pos){
		
		
		pos.y= 200;
		
		RaycastHit hit;
		
		if (Physics.Raycast( pos , -Vector3.up , out hit , 355))
		{
			return hit.point.y;
		}
		return 0;
	}
	
	
	
	/// <summary>
	/// Casts along -z from (0, 6.5, 70) and returns the hit z, or 0.
	/// </summary>
	public float GetZ(){
		
		
		Vector3 pos= new Vector3( 0 , 6.5f , 70 );
		pos.z= 70;
		
		RaycastHit hit;
		
		if (Physics.Raycast( pos , new Vector3( 0 , 0 , -1 ) , out hit , 355))
		{
			return hit.point.z;
		}
		
		return 0;
	}
}
