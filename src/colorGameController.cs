using UnityEngine;

// Colour mode: loops its three course tiles like timing mode and joins the judge collider to the rocket.
public class colorGameController : MonoBehaviour {
	public static colorGameController instance;

	public Transform[] loopTileMap = new Transform[3];
	public Transform loopCollider;

	void Awake(){
		instance = GetComponent<colorGameController>();
	}

	public void tileLoop(){
		// The bottom tile jumps 175 above the top one; index 2 stays the top tile.
		Vector2 setPos = new Vector2(-28.4f, loopTileMap[2].position.y + 175);
		loopTileMap[0].position = setPos;

		Transform tTile = loopTileMap[0];
		loopTileMap[0] = loopTileMap[1];
		loopTileMap[1] = loopTileMap[2];
		loopTileMap[2] = tTile;

		Vector2 collidersetPos = new Vector2(0, loopTileMap[1].position.y + 87.5f);
		loopCollider.position = collidersetPos;
	}

	public void gameStart(){
		gameManager.currentCharacter.GetComponent<fuelRocket>().judgeColliderSet();
	}
}
